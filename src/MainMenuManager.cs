/*
 * Persistent singleton holding progress and game flow as static state: saved max and current
 * level, pause and visibility flags, the running level's controller, and the open menu screen. A
 * controller registers through LevelStarted, and LevelCompleted or LevelFailed pause play and show
 * a result screen. NextLevel and RestartLevel may show a video ad before StartLevel loads the
 * scene for the current level's game mode. The static methods reach scene objects through
 * instance, so Awake must have run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake that finds settings loaded; later copies destroy themselves.
    /// </summary>
    public static MainMenuManager instance;

    /// <summary>
    /// Taken from components on the same object during initialization.
    /// </summary>
    public static ServerConnection serverConnection;
    public static SocialManager socialManager;
    public static StoreManager storeManager;
    public static ModalManager modalManager;

    [Header("Screens")]
    [SerializeField]
    private GameObject startScreen;
    [SerializeField]
    private GameObject levelCompleteScreen;
    [SerializeField]
    private GameObject levelFailedScreen;
    [SerializeField]
    private GameObject ladderScreen;
    [SerializeField]
    private GameObject scoresScreen;

    [Header("UI Elements")]
    [SerializeField]
    private GameObject gameScreens;
    [SerializeField]
    private GameObject tutorial;
    [SerializeField]
    private Text tutorialText;
    [SerializeField]
    private GameObject bottomMenu;
    [SerializeField]
    private CloudMover cloudMover;

    [SerializeField]
    private TextAsset defaultSettings;
    [SerializeField]
    private long minSettingsVer;

    /// <summary>
    /// Highest completed level (0 before any) and the level StartLevel loads; both persist in
    /// PlayerPrefs.
    /// </summary>
    private static int maxLevel;
    private static int currentLevel;

    /// <summary>
    /// Null until the first LevelStarted; while null, ToggleGameDisplay and ScrollBackground act on
    /// the start screen and clouds instead.
    /// </summary>
    private static IGameController currentGameController;

    private static bool gamePaused;

    private static bool gameVisible;

    private static bool soundsEnabled;

    /// <summary>
    /// The menu screen ShowScreen last opened, hidden again when another is shown or a level
    /// starts.
    /// </summary>
    private static GameObject currentScreen;

    public static void LevelStarted(IGameController controller)
    {
        currentGameController = controller;
        // Unpauses play, which StartLevel left paused.
        gamePaused = false;
    }

    public static int GetCurrentLevel()
    {
        return currentLevel;
    }

    public static void LevelCompleted()
    {
        Debug.Log("=== LEVEL COMPLETED ===");

        // maxLevel only rises, so replaying an earlier level never lowers saved progress.
        if (maxLevel < currentLevel)
        {
            maxLevel = currentLevel;
            PlayerPrefs.SetInt("Level", maxLevel);
        }

        socialManager.ReportScore(currentLevel);

        serverConnection.SubmitEvent(
            new Messages.TrackLevel { number = currentLevel, completed = true }
        );

        // Pausing stops every GameButton in its Update; the counter feeds the ad check in
        // NextLevel.
        gamePaused = true;
        GameInfo.LevelsCompleted++;

        ToggleGameDisplay(false);
        ShowScreen(instance.levelCompleteScreen);
    }

    public static void LevelFailed()
    {
        Debug.Log("=== LEVEL FAILED ===");

        serverConnection.SubmitEvent(
            new Messages.TrackLevel { number = currentLevel, completed = false }
        );

        gamePaused = true;
        GameInfo.LevelsFailed++;

        ToggleGameDisplay(false);
        ShowScreen(instance.levelFailedScreen);
    }

    public static bool CanPlaySounds()
    {
        return soundsEnabled;
    }

    public static bool IsGamePaused()
    {
        // An open modal also counts as paused.
        return gamePaused || modalManager.IsModal();
    }

    public static void ShowTutorial(string text)
    {
        instance.tutorialText.text = text;
        instance.tutorial.SetActive(true);
    }

    public static void StartLevel()
    {
        // Hides any result or start screen so it doesn't cover the loaded scene.
        if (currentScreen != null)
        {
            currentScreen.SetActive(false);
			currentScreen = null;
        }

        // Paused until the new scene's controller calls LevelStarted; gameVisible is set directly
        // so the next ToggleGameDisplay(false) is not skipped.
        gamePaused = true;
        gameVisible = true;

        Debug.Log("=== START LEVEL ===");


        SceneManager.LoadScene(SceneForLevel(currentLevel));
    }

    public static void RestartLevel()
    {
        Debug.Log("=== RE START LEVEL ===");

        // Plays straight away until LevelsFailed reaches the configured threshold, or when ads
        // were bought off or no video is ready; e.g. with a threshold of 3, the restart after the
        // third recorded failure shows the ad.
        if (GameInfo.LevelsFailed < GameInfo.Settings.ads.showAdAfterFails ||
            ExternalServices.Products.NoAds.WasPurchased() ||
            !AdsManager.IsAvailable("video")
        )
        {
            StartLevel();
        }
        else
        {
            AdsManager.Show("video", (result, network) =>
            {
                if (result == AdResult.SUCCESS)
                {
                    serverConnection.SubmitEvent(
                        new Messages.TrackAd { network = network, place = "VIDEO" }
                    );
                }

                // The counter restarts unless the ad network had nothing to show, and the level
                // starts whatever the result.
                if (result != AdResult.NOT_AVAILABLE)
                {
                    GameInfo.LevelsFailed = 0;
                }

                StartLevel();
            });
        }
    }

    public static void NextLevel()
    {
        Debug.Log("=== NEXT LEVEL ===");

        // Past the last level with a scene the current level stays put, so the same level is
        // replayed.
        if (IsLevelAvailable(currentLevel + 1))
        {
            ++currentLevel;
        }

        PlayerPrefs.SetInt("LevelNow", currentLevel);

        // Same ad rule as RestartLevel, counted on completions.
        if (GameInfo.LevelsCompleted < GameInfo.Settings.ads.showAdAfterCompletes ||
            ExternalServices.Products.NoAds.WasPurchased() ||
            !AdsManager.IsAvailable("video")
        )
        {
            StartLevel();
        }
        else
        {
            AdsManager.Show("video", (result, network) =>
            {
                if (result == AdResult.SUCCESS)
                {
                    serverConnection.SubmitEvent(
                        new Messages.TrackAd { network = network, place = "VIDEO" }
                    );
                }

                if (result != AdResult.NOT_AVAILABLE)
                {
                    GameInfo.LevelsCompleted = 0;
                }

                StartLevel();
            });
        }
    }

    /// <summary>
    /// Needs a running controller; it reveals the game again and resumes play after the controller
    /// rewinds.
    /// </summary>
    public static void RollBackLevel()
    {
        ToggleGameDisplay(true);
        currentGameController.RollBackLevel();
        gamePaused = false;
    }

    public static bool ToggleGameDisplay(bool active)
    {
        // Repeated calls with the same state do nothing.
        if (gameVisible == active)
            return active;

        if (!active)
            instance.tutorial.SetActive(false);

        gameVisible = active;

        if (currentGameController != null)
        {
            currentGameController.ToggleDisplay(active);
        }
        else
        {
            instance.startScreen.SetActive(active);
        }

        return !active;
    }

    public static void ToggleScreens(bool active)
    {
        instance.gameScreens.SetActive(active);
    }

    public static void ScrollBackground(Vector2 offset)
    {
        if (currentGameController == null)
            instance.cloudMover.Translate(offset);
        else
            currentGameController.ScrollBackground(offset);
    }

    public static int GetMaxLevel()
    {
        return maxLevel;
    }

    public static void SwitchToLevel(int level)
    {
        currentLevel = level;
        PlayerPrefs.SetInt("LevelNow", level);

        StartLevel();
    }

    public static void SetSoundEnabled(bool enabled)
    {
        soundsEnabled = enabled;

        PlayerPrefs.SetInt("SoundEnabled", enabled ? 1 : 0);
    }

    /// <summary>
    /// A level counts as available when its game mode maps to a scene name.
    /// </summary>
    public static bool IsLevelAvailable(int level)
    {
        return SceneForLevel(level) != null;
    }

    private void DoInitialization()
    {
        serverConnection = GetComponent<ServerConnection>();
        socialManager = GetComponent<SocialManager>();
        storeManager = GetComponent<StoreManager>();
        modalManager = GetComponent<ModalManager>();

        maxLevel = PlayerPrefs.GetInt("Level", 0);
        // A fresh install starts at level 1 with maxLevel 0; sound defaults to on.
        currentLevel = PlayerPrefs.GetInt("LevelNow", maxLevel + 1);
        soundsEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;

        AfterSettingsLoaded();

        ShowScreen(startScreen);
    }

    private static void AfterSettingsLoaded()
    {
        try
        {
            // Coin rewards are overwritten with fixed values before listeners are told settings
            // changed.
            GameInfo.Settings.coins = new CoinSettings
            {
                fbConnectCoins = 200,
                fbInviteCoins = 100
            };

            if (GameInfo.OnSettingsUpdate != null)
                GameInfo.OnSettingsUpdate();

            // Background update

            var mover = FindObjectsOfType<CloudMover>();

            for (int i = 0; i < mover.Length; i++)
                mover[i].UpdateFromSettings();
        }
        catch (Exception e)
        {
            Debug.LogException(new Exception(
                "Error in AfterSettingsLoaded, data=" +
                JsonUtility.ToJson(GameInfo.Settings), e));
        }
    }

    static string SceneForLevel(int level)
    {
        // A null scene name means the level has no playable scene; IsLevelAvailable relies on
        // that.
        return GameModes.GetSceneName(GameModes.GetGameMode(level));
    }    

    private static void ShowScreen(GameObject screen)
    {
        if (currentScreen != null)
            currentScreen.SetActive(false);

        currentScreen = screen;
        screen.SetActive(true);
    }

    void Awake()
    {
        // Without loaded settings, scene 0 is loaded, and this object does not become the
        // instance.
        if (GameInfo.Settings == null) {
            SceneManager.LoadScene(0);
            return;
        }

        //Check if instance already exists
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;

            //Sets this to not be destroyed when reloading scene
            DontDestroyOnLoad(gameObject);

            DoInitialization();
        }
        //If instance already exists and it's not this:
        else if (instance != this)
        {
            //Then destroy this, so there is only ever one instance.
            Destroy(gameObject);
        }
    }
}
