/*
 * xUnit tests that call the game's rule classes directly, without opening a scene. The
 * constructor, which xUnit runs before each test, resets the engine loop, sets the data path and
 * loads the default settings, which modes, number counts and speeds read from.
 */
using System;
using System.IO;
using System.Linq;
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules that the levels and menus rest on, each through the real class.
/// </summary>
public class RuleTests : PlayTest
{
    public RuleTests()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = data;
        GameInfo.Settings = JsonUtility.FromJson<GameSettings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "DefaultSettings.json")));
    }

    [Fact]
    public void RandomQuestionsHaveTheirResults()
    {
        // Two hundred questions must show exactly two operations. Each question needs operands
        // from 1 to 9, a result that matches its operation, and no negative subtraction.
        foreach (MathQuestion q in RandomQuestions.Generate(200))
        {
            Assert.InRange(q.num1, 1, 9);
            Assert.InRange(q.num2, 1, 9);
            Assert.Equal(q.operation == "+" ? q.num1 + q.num2 : q.num1 - q.num2, q.result);
            Assert.True(q.result >= 0);
        }
        Assert.Equal(2, RandomQuestions.Generate(200).Select(q => q.operation).Distinct().Count());
    }

    [Fact]
    public void ArabicFixerShapesJoinsLigaturesAndOrders()
    {
        // Each case compares the whole fixed string, so shaping, joining and order are checked at
        // once. {0} must come through unchanged so string.Format can still fill it.
        Assert.Equal("\uFE8E\uFE92\uFEA3\uFEAE\uFEE3", ArabicFixer.Fix("\u0645\u0631\u062D\u0628\u0627", false, false));
        Assert.Equal("\uFE95\uFEFB\uFEED\uFE8E\uFEA4\uFEE3 {0} \uFEF0\uFED8\uFE92\uFE97",
            ArabicFixer.Fix("\u062A\u0628\u0642\u0649 {0} \u0645\u062D\u0627\u0648\u0644\u0627\u062A", false, false));
        Assert.Equal("\u0661\u0662\u0663 \uFEE1\uFEFC\uFEB3", ArabicFixer.Fix("\u0633\u0644\u0627\u0645 123"));
        Assert.Equal("\uFEE1\uFEFC\uFEB3", ArabicFixer.Fix("\u0633\u064E\u0644\u0627\u0645", false, false));
    }

    [Fact]
    public void GameModesFollowTheDefaultSettings()
    {
        // The default settings give blocks: levels 1–3 are mode 0, 4–7 mode 1 and 8–10 mode 2,
        // then 11–15, 16–20 and 21–25 repeat the order. Level 101, with finger.maxNumbers passed,
        // gives 40 numbers.
        GameMode[] modes = Enumerable.Range(1, 25).Select(GameModes.GetGameMode).ToArray();
        Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2 }, modes.Select(m => (int)m));
        Assert.True(GameModes.IsModeStartLevel(4) && !GameModes.IsModeStartLevel(5) && GameModes.IsModeStartLevel(11));
        Assert.Equal(7, GameModes.GetNumberCount(3));
        Assert.Equal(6, GameModes.GetNumberCount(6));
        Assert.Equal(40, GameModes.GetNumberCount(101, GameInfo.Settings.finger.maxNumbers));
        Assert.Equal(1f, GameModes.GetSpeedMod(9));
        Assert.Equal(1.25f, GameModes.GetSpeedMod(15), 3);
    }

    [Fact]
    public void PowerFillsItsBarAndFiresOnlyWhenSetUp()
    {
        var go = new GameObject("Power");
        Image bar = go.AddComponent<Image>();
        SceneKit.Add<BarFill>(go, "barTexture", bar, "normalColor", Color.white, "activateColor", Color.green);
        ActivatedPower power = SceneKit.Add<ActivatedPower>(go, "barFill", go.GetComponent<BarFill>());
        // Increase is true only on the call that fills the bar: never before Setup, and with
        // Setup(3) on the third call. After two calls and half a second, the bar stands at 2/3.
        // Activation shows it full, then within a second empties it to 0 in the normal colour, and
        // the count starts over.
        Assert.False(power.Increase());

        power.Setup(3);
        Assert.False(power.Increase());
        Assert.False(power.Increase());
        EngineLoop.Step();
        GamePlayer.Execute("wait 0.5");
        Assert.Equal(2 / 3f, bar.fillAmount, 3);
        Assert.True(power.Increase());
        Assert.False(power.Increase());
        power.ActivatePower();
        GamePlayer.Execute("wait 0.5");
        Assert.Equal(1f, bar.fillAmount);
        GamePlayer.Execute("wait 1");
        Assert.Equal(0f, bar.fillAmount);
        Assert.Equal(Color.white, bar.color);
        Assert.False(power.Increase());
    }

    [Fact]
    public void LocalizedTextInBothLanguages()
    {
        // English returns the key's own text and runs left to right; Arabic runs right to left and
        // returns shaped text.
        LocalizationManager.SetCurrentLanguage(SystemLanguage.English);
        Assert.Equal("Play", LocalizationManager.GetLocalizedText("Play"));
        Assert.False(LocalizationManager.IsRTL());
        LocalizationManager.SetCurrentLanguage(SystemLanguage.Arabic);
        Assert.True(LocalizationManager.IsRTL());
        Assert.Equal("\uFE90\uFECC\uFEDF\uFE8D", LocalizationManager.GetLocalizedText("Play"));
    }
}
