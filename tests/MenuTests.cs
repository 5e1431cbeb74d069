/*
 * xUnit play tests for the menus and scenes around the levels, using the same PlayTest helpers as
 * the level tests: Start, Run with its commands, Find and Shown. Most tests read scene objects
 * after a few simulated seconds. The leaderboard test runs its own GameServer.Server on the port
 * named by NoServer, stops it and starts it again. The clouds test stores settings in PlayerPrefs,
 * so a start with no server reachable must use them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The ladder, the leaderboard, languages, store texts, Facebook, background and effects,
/// and the test scenes.
/// </summary>
public class MenuTests : PlayTest
{
    /// <summary>
    /// Reads the marker's own active flag, so the result ignores whether its section or parents are
    /// active.
    /// </summary>
    private static bool SectionShows(int level, string marker)
    {
        return Find<LadderSection>("LadderSection: " + level).transform.Find(marker).gameObject.activeSelf;
    }

    /// <summary>
    /// At level 3, section 1 is completed, 3 is current and 5 is locked, and Number Drop first
    /// shows on 3 and the gold ball on 6. Section 4 gets a side label because level 4 starts a
    /// mode; section 5 does not, matching IsModeStartLevel in RuleTests.
    /// </summary>
    [Fact]
    public void LadderMarksProgressModesPowersAndGiftsAndSwitchesLevels()
    {
        Start(level: 3);
        Run("click LadderButton", "wait 0.1");
        Assert.True(SectionShows(1, "Checkmark") && SectionShows(3, "Pointer") && SectionShows(5, "Lock"));
        Assert.True(SectionShows(3, "NumberDropMarker") && SectionShows(6, "GoldBallMarker"));
        Assert.Equal(LocalizationManager.GetLocalizedText("FingerCalculates"), Find<LadderSection>("LadderSection: 4").sideLabelText.text);
        Assert.False(SectionShows(5, "SideLabel"));
        for (int level = 1; level <= 12; level++)
        {
            Assert.Equal(GiftManager.IsLevelGift(level), SectionShows(level, "Gift"));
        }

        // The ladder closes and opens again while the explanation is still opening.
        Run("click NumberDropMarker", "click CloseLadderButton", "click LadderButton", "wait 1");
        Run("click NumberDropMarker", "wait 1");
        // The explanation must show NumberDropExplain1 filled with 5, the right answers that fill
        // Number Drop in the math level test.
        Assert.Contains(string.Format(LocalizationManager.GetLocalizedText("NumberDropExplain1"), 5), Run("show"));
        Run("click CloseExplanationButton", "wait 1");
        Assert.False(Shown("Explanation"));

        // Clicking an unlocked section starts that level at once and makes it current.
        Assert.Contains("=== START LEVEL ===", Run("click LadderSection: 2", "wait 0.1"));
        Assert.Equal(2, MainMenuManager.GetCurrentLevel());
    }

    [Fact]
    public void GiftScheduleRepeatsEveryCycle()
    {
        Application.persistentDataPath = data;
        // Gifts repeat every 358 levels. 37 of the first 358 levels are gifts, and each is a gift
        // again 358 levels later; only that direction is checked.
        int[] gifts = Enumerable.Range(1, 358).Where(GiftManager.IsLevelGift).ToArray();
        Assert.Equal(37, gifts.Length);
        Assert.All(gifts, level => Assert.True(GiftManager.IsLevelGift(level + 358)));
    }

    [Fact]
    public void LockedLevelIsReachedOnlyByABoughtSkip()
    {
        Start(level: 3);
        Run("click LadderButton", "wait 0.1");
        // Section 7 lies past the lock, so clicking it asks for levelskip, which fails in the test
        // store and keeps level 3. Completing the purchase then opens level 7, a math level.
        Assert.Contains("Purchase of levelskip failed", Run("click LadderSection: 7", "wait 0.1"));
        Assert.Equal(3, MainMenuManager.GetCurrentLevel());
        StoreController.CompletePaidPurchaseForTest("levelskip");
        Assert.Contains("Scene: MathGameLevel", Run("wait 0.1", "show"));
        Assert.Equal(7, MainMenuManager.GetCurrentLevel());
    }

    [Fact]
    public void LadderScrollsByDragAndFlingAndByFiftyLevels()
    {
        Start();
        Run("click LadderButton", "wait 0.1");
        // At the bottom of the ladder the down button is disabled. The buttons move fifty levels:
        // up from the bottom shows section 50, down returns to 1, and from level 73 down shows 50.
        Assert.False(Find<Button>("DownButton").interactable);
        Run("drag -400", "wait 2");
        Assert.False(Shown("LadderSection: 1"));
        Run("click UpButton", "wait 3");
        Assert.True(Shown("LadderSection: 50"));
        Run("click DownButton", "wait 3");
        Assert.True(Shown("LadderSection: 1"));

        MainMenuManager.instance = null;
        Start(level: 73);
        Run("click LadderButton", "wait 0.1", "click DownButton", "wait 3");
        Assert.True(Shown("LadderSection: 50"));
    }

    [Fact]
    public void LeaderboardPagesMarkTheOwnRowAndShowNoConnection()
    {
        var server = new GameServer.Server();
        // The port is the third ':'-separated part of NoServer, the part after the host.
        int port = int.Parse(NoServer.Split(':')[2]);
        server.Start(port, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "DefaultSettings.json")), 2);
        string url = "http://127.0.0.1:" + port;
        // Posts completed TrackLevel events for players p0 to p24 at levels 10 to 34. With the own
        // win there are 26 players, so Rankings gives pages = (26 + 19) / 20 = 2 for 20 rows. Page
        // one starts with 34, and the own row is on page two.
        for (int i = 0; i < 25; i++)
        {
            Application.persistentDataPath = data + i;
            new WWW(url + "/event", System.Text.Encoding.UTF8.GetBytes("{\"player\":\"p" + i + "\",\"name\":\"P" + i + "\",\"type\":\"TrackLevel\",\"data\":{\"number\":" + (i + 10) + ",\"completed\":true}}"), null);
        }
        Start(server: url);
        Run("click StartButton", "wait 0.1");
        TapInOrder();
        Run("click ScoresButton", "wait 1");
        Assert.Equal(20, Object.FindObjectsOfType<ScoreRow>().Length);
        Assert.Equal("34", Object.FindObjectsOfType<ScoreRow>()[0].score.text);
        Assert.False(Find<Button>("PrevPageButton").interactable);
        Run("click NextPageButton", "wait 1.5");
        Assert.Contains("Mark: (you)", Run("show"));
        Assert.False(Find<Button>("NextPageButton").interactable);
        Run("click PrevPageButton", "wait 1.5");
        Assert.Equal("1", Object.FindObjectsOfType<ScoreRow>()[0].rank.text);

        // With the server stopped, the board must show NoConnection and hide paging. After a
        // restart with empty settings, ReloadButton must fill 20 rows again.
        server.Stop();
        Run("click CloseScoresButton", "click ScoresButton", "wait 0.1");
        Assert.True(Shown("NoConnection") && !Shown("PageButtons"));
        server.Start(port, "{}", 2);
        Run("click ReloadButton", "wait 0.1");
        Assert.False(Shown("NoConnection"));
        Assert.Equal(20, Object.FindObjectsOfType<ScoreRow>().Length);
        server.Stop();
    }

    [Fact]
    public void LanguageButtonReloadsTheSceneInArabicMirrored()
    {
        Start();
        // The Arabic button reloads the menu. The title must be shaped into the presentation forms
        // range U+FE70 to U+FEFF and aligned upper right, and the language buttons mirrored to
        // start at 0.6 of the width. The reload must leave one MainMenuManager.
        Run("click ArabicButton", "wait 0.1");
        Assert.True(LocalizationManager.IsRTL());
        Text title = Find<Text>("SettingsTitle");
        Assert.Equal(LocalizationManager.GetLocalizedText("FingerThinks"), title.text);
        Assert.Contains(title.text, c => c >= '\uFE70' && c <= '\uFEFF');
        Assert.Equal(TextAnchor.UpperRight, title.alignment);
        Assert.Equal(0.6f, Find<RectTransform>("LanguageButtons").anchorMin.x, 3);
        Assert.Single(Object.FindObjectsOfType<MainMenuManager>());
    }

    [Fact]
    public void StoreAndSettingsLabelsShowPricesAndCoins()
    {
        // Both Start's output and a show are searched. The remove-ads label must carry $2.99 and
        // the Facebook label 200 coins.
        string shown = Start() + Run("show");
        Assert.Contains("RemoveAdsText: " + string.Format(LocalizationManager.GetLocalizedText("RemoveAds"), "$2.99"), shown);
        Assert.Contains("FbConnectText: " + string.Format(LocalizationManager.GetLocalizedText("FbConnect"), 200), shown);
    }

    [Fact]
    public void FacebookLoginShowsTheProfileAndTheInviteModal()
    {
        Start();
        // The profile must show the machine's user name and a sprite named 256x256. The invite
        // screen replaces the welcome screen and pauses the game until closed.
        Run("click LoginButton", "wait 0.1");
        Assert.Equal(Environment.UserName, Find<Text>("ProfileName").text);
        Assert.Equal("256x256", Find<Image>("ProfileImage").sprite.name);
        Run("click InviteButton");
        Assert.True(Shown("InviteScreen") && !Shown("WelcomeScreen") && MainMenuManager.IsGamePaused());
        Run("click CloseInviteButton");
        Assert.True(Shown("WelcomeScreen") && !Shown("InviteScreen"));
    }

    [Fact]
    public void CloudsScrollWithTheLadderAndHideWhenSettingsSaySo()
    {
        Start();
        // The cloud texture must scroll sideways with time and vertically with the ladder drag.
        Material clouds = Find<MeshRenderer>("Clouds").material;
        Vector2 before = clouds.mainTextureOffset;
        Run("wait 1");
        Assert.True(clouds.mainTextureOffset.x > before.x);
        Run("click LadderButton", "drag -200", "wait 0.1");
        Assert.NotEqual(before.y, clouds.mainTextureOffset.y);

        MainMenuManager.instance = null;
        // Replace depends on the exact text "cloudsEnabled": true in DefaultSettings.json. Stored
        // as version 5, these settings are used by the start against NoServer, so the clouds
        // renderer must be off.
        PlayerPrefs.SetString("serverSettings", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "DefaultSettings.json")).Replace("\"cloudsEnabled\": true", "\"cloudsEnabled\": false"));
        PlayerPrefs.SetString("serverSettingsVersion", "5");
        Start(server: NoServer);
        Assert.False(Find<MeshRenderer>("Clouds").enabled);
    }

    [Fact]
    public void LevelEffectsMoveAndTheExplosionPushesBodies()
    {
        Start();
        // The start button bounces. In a level, CloudA drifts left, the stars scroll, and the UI
        // camera is 5 / 5.625 ≈ 0.889 of the screen wide.
        float bounce = Find<RectTransform>("StartButton").anchoredPosition.y;
        Run("wait 0.1");
        Assert.NotEqual(bounce, Find<RectTransform>("StartButton").anchoredPosition.y);
        Run("click StartButton", "wait 0.1");
        Transform cloud = Find<Transform>("CloudA");
        Material stars = Find<MeshRenderer>("Stars").material;
        float x = cloud.position.x;
        Run("wait 1");
        Assert.True(cloud.position.x < x);
        Assert.True(stars.mainTextureOffset.x > 0);
        Assert.Equal(5 / 5.625f, Find<Camera>("UICamera").rect.width, 3);

        // A gravity-free body at the origin must be pushed up within 0.1 s by an explosion one
        // unit below it. The prefab's first particle system is expected at a size multiplier of
        // 1.5.
        var crate = new GameObject("Crate");
        crate.AddComponent<SphereCollider>();
        Rigidbody body = crate.AddComponent<Rigidbody>();
        body.useGravity = false;
        var explosion = Object.Instantiate(Find<GameManager>("GameManager").explosionPrefab, new Vector3(0, -1, 0), Quaternion.identity);
        Run("wait 0.1");
        Assert.True(body.velocity.y > 0);
        Assert.Equal(1.5f, explosion.GetComponentsInChildren<ParticleSystem>()[0].main.startSizeMultiplier);
    }

    [Fact]
    public void ButtonTestScenesShowColouredNumberGridsAndTheLabelFollows()
    {
        Start();
        // ButtonTest must hold 40 balls numbered 0 to 39 in the order FindObjectsOfType gives,
        // with the ends coloured differently. ButtonTestMath holds 40 labels, and ExampleLabel
        // rises over a second.
        Run("scene ButtonTest", "wait 0.1");
        GameButton[] balls = Object.FindObjectsOfType<GameButton>();
        Assert.Equal(Enumerable.Range(0, 40), balls.Select(b => (int)b.currentNumber));
        Assert.NotEqual(balls[0].colorRenderer.color, balls[39].colorRenderer.color);

        Run("scene ButtonTestMath", "wait 0.1");
        Assert.Equal(40, Object.FindObjectsOfType<NumberController>().Length);
        Assert.Equal("39", Object.FindObjectsOfType<NumberController>()[39].GetComponent<Text>().text);
        RectTransform label = Find<RectTransform>("ExampleLabel");
        float y = label.anchoredPosition.y;
        Run("wait 1");
        Assert.True(label.anchoredPosition.y > y);
    }
}
