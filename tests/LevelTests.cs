/*
 * xUnit play tests that drive the game through the PlayTest helpers. Start opens the game at a
 * chosen level, and Run feeds it commands such as click, tap, wait and show and returns the text
 * they log. The asserts read that text, scene objects, PlayerPrefs, the GameInfo counters and the
 * events collected by Server. By the default settings, levels 4, 6 and 20 are math levels, 11 is a
 * finger level, and 8 is in the mode whose scene cannot load. Tests that start the game a second
 * time first set MainMenuManager.instance to null.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Loading, the main menu, the finger and math levels, powers, completed and failed levels.
/// </summary>
public class LevelTests : PlayTest
{
    /// <summary>
    /// Calls GamePlayer.Start itself, not the Start helper, so the loading bar can be read at 0.1
    /// before any time passes. Half a second later the settings are in as version 2 and saved under
    /// serverSettingsVersion, and Main is up. The second start reloads that stored version 2, and
    /// the server has nothing newer.
    /// </summary>
    [Fact]
    public void LoadingTakesNewerServerSettingsKeepsThemAndOpensTheMenu()
    {
        Application.persistentDataPath = data;
        GamePlayer.Start(Url, data);
        Assert.Equal(0.1f, Find<Image>("LoadingBar").fillAmount);
        string first = Run("wait 0.5", "show");
        Assert.Contains("Updated settings to 2", first);
        Assert.Contains("Scene: Main", first);
        Assert.Equal("2", PlayerPrefs.GetString("serverSettingsVersion"));

        MainMenuManager.instance = null;
        string again = Start(saveProgress: false);
        Assert.Contains("Loaded settings 2", again);
        Assert.Contains("Aleady have latest settings - 2", again);
    }

    /// <summary>
    /// Sound is switched off before level 4 starts, and after a fresh start both the sound setting
    /// and level 4 come back. Level 8 is in the mode of levels 8 to 10, whose NumberAttackLevel
    /// scene fails to load, so the game must stay in Main.
    /// </summary>
    [Fact]
    public void MenuRestoresProgressStartsItsModeAndKeepsSoundOff()
    {
        Start(level: 4);
        Run("click SoundButton");
        Assert.Contains("Scene: MathGameLevel", Run("click StartButton", "wait 0.1", "show"));

        MainMenuManager.instance = null;
        Start(saveProgress: false);
        Assert.False(MainMenuManager.CanPlaySounds());
        Assert.Equal(4, MainMenuManager.GetCurrentLevel());

        MainMenuManager.instance = null;
        Start(level: 8);
        Assert.Contains("Scene 'NumberAttackLevel' couldn't be loaded", Run("click StartButton", "wait 0.1"));
        Assert.Contains("Scene: Main", Run("show"));
    }

    /// <summary>
    /// Tapping the highest number first is out of order, so that ball turns red. TapInOrder then
    /// wins the level: the win and score report must be logged, Level saved as 1, and a completed
    /// TrackLevel event received from this player's id.
    /// </summary>
    [Fact]
    public void FingerLevelTakesNumbersInOrderAndReportsTheWin()
    {
        Start();
        Run("click StartButton", "wait 0.1");
        Assert.True(Shown("TutorialText"));
        int highest = Numbers().Last();
        Run("tap " + highest);
        Assert.Equal(Color.red, Find<GameButton>("BT " + highest).colorRenderer.color);

        string played = TapInOrder();
        Assert.Contains("=== LEVEL COMPLETED ===", played);
        Assert.Contains("Score reported", played);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Contains(Server.Events, e => e.Player == PlayerPrefs.GetString("PlayerId") && e.Type == "TrackLevel" && (bool)e.Data["completed"]);
    }

    /// <summary>
    /// After a second of rising, TimeBackButton must leave the first ball lower. After ResetButton,
    /// forty seconds without taps let the balls reach the top.
    /// </summary>
    [Fact]
    public void FingerLevelFailsAtTheTopAndItsButtonsRollBackAndRestart()
    {
        Start();
        Run("click StartButton", "wait 1");
        Transform ball = Find<GameButton>("BT " + Numbers()[0]).transform;
        float y = ball.position.y;
        Run("click TimeBackButton", "wait 0.5");
        Assert.True(ball.position.y < y);
        Assert.Contains("=== START LEVEL ===", Run("click ResetButton"));
        Assert.Contains("=== LEVEL FAILED ===", Run("wait 40"));
    }

    /// <summary>
    /// The question being answered is the parent of the Highlight object.
    /// </summary>
    private static QuestionBehaviuor Current()
    {
        return Find<Transform>("Highlight").parent.GetComponent<QuestionBehaviuor>();
    }

    /// <summary>
    /// Six questions, matching GetNumberCount(6) in RuleTests. played gathers every step's output,
    /// so the final checks also cover the last second, in which the drop finishes.
    /// </summary>
    [Fact]
    public void MathLevelMovesOnWithEachAnswerAndDropsQuestionsWithItsPower()
    {
        Start(level: 6);
        Run("click StartButton", "wait 0.1");
        Assert.Equal(6, Object.FindObjectsOfType<QuestionBehaviuor>().Length);
        string played = "";
        for (int answered = 1; answered <= 5; answered++)
        {
            QuestionBehaviuor question = Current();
            played += Run("tap " + question.GetAnswer(), "wait 0.1");
            // The fifth right answer fills Number Drop, which takes the sixth question and ends the level.
            Assert.Equal(answered < 5, Current() != question);
        }
        played += Run("wait 1");
        Assert.Contains("=== LEVEL COMPLETED ===", played);
        Assert.Contains("[sound] Drop", played);
    }

    /// <summary>
    /// After twenty idle seconds no answer bubble is above y 4.6, and five seconds more bring a
    /// question to the dead line.
    /// </summary>
    [Fact]
    public void MathAnswersRecycleBelowAndAQuestionAtTheDeadLineFails()
    {
        Start(level: 4);
        Run("click StartButton", "wait 20");
        Assert.All(Object.FindObjectsOfType<AnswerBehaviuor>(), a => Assert.True(a.transform.position.y < 4.6f));
        Assert.Contains("=== LEVEL FAILED ===", Run("wait 5"));

        // The last question answered just under the dead line wins, and reaching it during the win's
        // delay fails nothing.
        MainMenuManager.instance = null;
        Start(level: 4);
        Run("click StartButton", "wait 0.1");
        float deadLine = GameObject.FindGameObjectWithTag("DeadLine").transform.position.y;
        // Answers one question fewer than the level has, leaving the last to rise.
        for (int answered = 1; answered < Object.FindObjectsOfType<QuestionBehaviuor>().Length; answered++)
        {
            Run("tap " + Current().GetAnswer());
        }
        // Waits in 0.1 s steps until the last question is within 0.05 of the dead line.
        while (Current().transform.position.y < deadLine - 0.05f)
        {
            Run("wait 0.1");
        }
        string played = Run("tap " + Current().GetAnswer(), "wait 1.5");
        Assert.Contains("=== LEVEL COMPLETED ===", played);
        Assert.DoesNotContain("=== LEVEL FAILED ===", played);
    }

    /// <summary>
    /// Level 11 shows both powers, and playing it in order must both drop numbers and explode the
    /// gold ball.
    /// </summary>
    [Fact]
    public void PowersDropNumbersAndTheGoldBallExplodes()
    {
        Start(level: 11);
        Run("click StartButton", "wait 0.1");
        Assert.True(Shown("NumberDropPower") && Shown("GoldBallPower"));
        string played = TapInOrder();
        Assert.Contains("[sound] Drop", played);
        Assert.Contains("[sound] Explode", played);
        Assert.Contains("=== LEVEL COMPLETED ===", played);
    }

    [Fact]
    public void FiredGoldValueDoesNotFireAgainOnALaterAnswer()
    {
        Start(level: 20);
        Run("click StartButton", "wait 0.1");
        int gold;
        string played;
        // Answers until a tap plays the explosion, so gold ends as the value that fired. When the
        // run reports nothing to tap, it waits half a second and retries with the current
        // question.
        do
        {
            gold = Current().GetAnswer();
            played = Run("tap " + gold, "wait 0.1");
            if (played.StartsWith("Nothing to tap"))
            {
                played += Run("wait 0.5");
            }
            Assert.DoesNotContain("=== LEVEL FAILED ===", played);
        }
        while (!played.Contains("[sound] Explode"));

        // The next question asks for the fired value again, and one bubble on screen shows it.
        QuestionBehaviuor next = Current();
        // The next question becomes gold + 0, and a bubble within 4 units of the centre shows
        // gold. With gold 7, the tap answers 7 + 0 = 7, which must be correct without a second
        // explosion.
        next.SetQuestion(new MathQuestion(gold, "+", 0), Color.white);
        next.ToggleQuestion(true);
        Object.FindObjectsOfType<AnswerBehaviuor>().First(a => Mathf.Abs(a.transform.position.y) < 4).SetAnswer(gold);
        played = Run("tap " + gold, "wait 0.1");
        Assert.Contains("[sound] Correct", played);
        Assert.DoesNotContain("[sound] Explode", played);
    }

    [Fact]
    public void ARowOfBallsReachingTheTopTogetherFailsTheLevelOnce()
    {
        Start(level: 11);
        string played = Run("click StartButton", "wait 16");
        // Sixteen idle seconds let a row of balls reach the top together. The log, LevelsFailed
        // and the failed TrackLevel events must each count this once.
        Assert.Single(played.Split('\n'), line => line == "=== LEVEL FAILED ===");
        Assert.Equal(1, GameInfo.LevelsFailed);
        Assert.Single(Server.Events, e => e.Player == PlayerPrefs.GetString("PlayerId") && e.Type == "TrackLevel" && !(bool)e.Data["completed"]);
    }

    private int Ads(string place)
    {
        // Counts this player's TrackAd events for one place, such as VIDEO or REWARDEDVIDEO.
        return Server.Events.Count(e => e.Player == PlayerPrefs.GetString("PlayerId") && e.Type == "TrackAd" && (string)e.Data["place"] == place);
    }

    [Fact]
    public void NextLevelShowsAnAdAfterEnoughWinsUnlessNoAdsWasBought()
    {
        // With LevelsCompleted preset to 3, a win and NextLevelButton send one VIDEO ad. Once
        // Product_noads is 1, the same steps at 5 send none, so the count stays 1.
        Start();
        GameInfo.LevelsCompleted = 3;
        Run("click StartButton", "wait 0.1");
        TapInOrder();
        Run("click NextLevelButton", "wait 0.1");
        Assert.Equal(1, Ads("VIDEO"));
        Assert.Equal("2", Find<Text>("LevelNumber").text);

        PlayerPrefs.SetInt("Product_noads", 1);
        GameInfo.LevelsCompleted = 5;
        TapInOrder();
        Run("click NextLevelButton", "wait 0.1");
        Assert.Equal(1, Ads("VIDEO"));
        Assert.Equal("3", Find<Text>("LevelNumber").text);
    }

    [Fact]
    public void FailedLevelGoesOnWithAVideoOrABoughtChance()
    {
        // The chance purchase fails in the test store. The video instead sends a REWARDEDVIDEO ad
        // and resumes play until the next failure. Completing tryagain100 afterwards leaves 99
        // uses and the game unpaused.
        Start();
        FailFingerLevel();
        Assert.Contains("$1.99", Find<Text>("BuyChancesButton").text);
        Assert.Contains("Purchase of tryagain100 failed", Run("click BuyChancesButton"));
        Run("click VideoButton", "wait 0.1");
        Assert.Equal(1, Ads("REWARDEDVIDEO"));
        Assert.False(MainMenuManager.IsGamePaused());
        Assert.Contains("=== LEVEL FAILED ===", Run("wait 40"));

        StoreController.CompletePaidPurchaseForTest("tryagain100");
        Assert.Equal(99, ExternalServices.Products.TryAgain.RemainingUses());
        Assert.False(MainMenuManager.IsGamePaused());
    }

    [Fact]
    public void FailedLevelSpendsChancesAndRestartsAfterAnAd()
    {
        // Two bought chances: one is spent to resume. After the next failure, RestartButton
        // restarts with one VIDEO ad and resets LevelsFailed to 0.
        Start();
        PlayerPrefs.SetInt("Product_tryagain", 2);
        GameInfo.LevelsFailed = 2;
        FailFingerLevel();
        Assert.Contains("2", Find<Text>("UseChanceButton").text);
        Run("click UseChanceButton");
        Assert.Equal(1, ExternalServices.Products.TryAgain.RemainingUses());
        Assert.False(MainMenuManager.IsGamePaused());

        Run("wait 40");
        Assert.Contains("=== START LEVEL ===", Run("click RestartButton"));
        Assert.Equal(1, Ads("VIDEO"));
        Assert.Equal(0, GameInfo.LevelsFailed);
    }
}
