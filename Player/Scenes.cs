/*
 * Lays out each game scene as the scripts expect to find it. Register maps scene names to builder
 * methods, and each load runs its builder afresh. The builders create objects and wire serialized
 * fields and button listeners through SceneKit. MainScene splits its parts among Ladder, Scores,
 * Facebook and Section, passing the shared ModalManager and StoreManager. Some references are
 * looked up on objects built earlier, so the order of steps inside a builder matters.
 */
using ExternalServices;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The game's scenes, built from the real classes in build order, with the objects and fields that the
/// scripts look up or bind.
/// </summary>
public static class Scenes
{
    public static void Register(string serverUrl)
    {
        // The lambdas capture serverUrl, so each time Loading or Main loads, its ServerConnection
        // gets the same URL. Loading is registered first, which is index 0 that GamePlayer.Start
        // loads.
        EngineLoop.AddScene("Loading", () => Loading(serverUrl));
        EngineLoop.AddScene("Main", () => MainScene(serverUrl));
        EngineLoop.AddScene("FingerLevel", FingerLevel);
        EngineLoop.AddScene("MathGameLevel", MathGameLevel);
        EngineLoop.AddScene("ButtonTest", ButtonTest);
        EngineLoop.AddScene("ButtonTestMath", ButtonTestMath);
    }

    /// <summary>
    /// Loaded again on each access, and passed as defaultSettings to both LoadingScript and
    /// MainMenuManager.
    /// </summary>
    private static TextAsset Defaults => Resources.Load<TextAsset>("DefaultSettings");

    private static void Loading(string serverUrl)
    {
        MainCamera();
        GameObject loader = Obj("Loading");
        var bar = Add<Image>(Obj("LoadingBar"));
        // The ServerConnection and SocialManager are added to the loader object itself, in the
        // same call that hands them to LoadingScript.
        Add<LoadingScript>(loader, "barImage", bar, "defaultSettings", Defaults,
            "serverConnection", Add<ServerConnection>(loader, "serverUrl", serverUrl),
            "SocialManager", loader.AddComponent<SocialManager>());
    }

    private static void MainScene(string serverUrl)
    {
        MainCamera();
        GameObject menu = Obj("MainMenu");
        menu.AddComponent<Canvas>();
        // Added before Scores runs, which finds this ServerConnection through m.GetComponent.
        Add<ServerConnection>(menu, "serverUrl", serverUrl);
        menu.AddComponent<SocialManager>();
        var store = menu.AddComponent<StoreManager>();
        var modal = menu.AddComponent<ModalManager>();
        Transform m = menu.transform;

        // Each screen starts inactive; MainMenuManager receives them below and decides which to
        // show.
        GameObject start = Obj("StartScreen", m, active: false);
        var startScreen = start.AddComponent<StartScreen>();
        GameObject startButton = Button("StartButton", start.transform, startScreen.StartGameClicked, "Play", "Play").gameObject;
        Add<Bouncer>(startButton, "magnitude", new Vector2(0, 8), "frequency", 3f);

        GameObject completed = Obj("LevelCompletedScreen", m, active: false);
        var completedScreen = completed.AddComponent<LevelCompletedScreen>();
        Label("LevelCompletedTitle", completed.transform, "Level completed", "LevelCompleted");
        Button("NextLevelButton", completed.transform, completedScreen.NextLevelClicked, "Next", "NextLevel");

        GameObject failed = Obj("LevelFailedScreen", m, active: false);
        var failedScreen = failed.AddComponent<LevelFailedScreen>();
        Label("LevelFailedTitle", failed.transform, "Level failed", "LevelFailed");
        Button("RestartButton", failed.transform, failedScreen.RestartClicked, "Restart", "Restart");
        // Both panels stay active here, and LevelFailedScreen receives them through noChancesPanel
        // and hasChancesPanel.
        GameObject noChances = Obj("NoChancesPanel", failed.transform);
        GameObject hasChances = Obj("HasChancesPanel", failed.transform);
        GameObject buyChances = Button("BuyChancesButton", noChances.transform, failedScreen.BuyChanceClicked, "Buy chances").gameObject;
        // Shows the price text for the TryAgain100 product next to the buy button.
        Add<LocalizedStoreText>(buyChances, "LocalizationKey", "BuyChances", "productId", Products.TryAgain100.storeId);
        // UseChanceButton gets empty text, and its Text component is what the screen fills in as
        // chancesButtonText.
        Set(failedScreen, "noChancesPanel", noChances, "hasChancesPanel", hasChances, "tryAgainButton", buyChances,
            "orText", Label("OrText", noChances.transform, "or", "Or").gameObject,
            "playVideoButton", Button("VideoButton", noChances.transform, failedScreen.VideoClicked, "Watch a video", "WatchVideo").gameObject,
            "chancesButtonText", Button("UseChanceButton", hasChances.transform, failedScreen.UseChanceClicked, "").GetComponent<Text>());

        GameObject ladder = Ladder(m, modal, store);
        GameObject scores = Scores(m, modal);

        GameObject tutorial = Obj("Tutorial", m, active: false);
        // The component's Tutorial field points at its own object. The OK button below calls its
        // HideTutorial.
        Add<AnimationEvent>(tutorial, "Tutorial", tutorial);
        Button("HideTutorialButton", tutorial.transform, tutorial.GetComponent<AnimationEvent>().HideTutorial, "OK", "OK");

        GameObject gameScreens = Obj("GameScreens", m);
        GameObject bottom = Obj("BottomMenu", gameScreens.transform, 0, -4.5f);
        Button("LadderButton", bottom.transform, ladder.GetComponent<LadderScreen>().Open, "Levels", "Levels");
        Button("ScoresButton", bottom.transform, scores.GetComponent<ScoreManager>().Open, "Scores", "Leaderboard");
        // The toggle reads the current sound setting on each click and sets the opposite.
        Button("SoundButton", bottom.transform, () => MainMenuManager.SetSoundEnabled(!MainMenuManager.CanPlaySounds()), "Sound", "Sound");
        Facebook(gameScreens.transform, modal);

        // Built last, once every screen, label and the cloud mover exist to be handed over.
        Add<MainMenuManager>(menu, "startScreen", start, "levelCompleteScreen", completed, "levelFailedScreen", failed,
            "ladderScreen", ladder, "scoresScreen", scores, "gameScreens", gameScreens, "tutorial", tutorial,
            "tutorialText", Label("TutorialText", tutorial.transform, ""), "bottomMenu", bottom,
            "cloudMover", Clouds(m, false).GetComponent<CloudMover>(), "defaultSettings", Defaults);

        // Reached by a language reload: this part of the scene is built anew each time.
        GameObject settings = Obj("Settings", null, 0, 3);
        // Anchored to the left 40 percent of the parent's width, at the vertical middle.
        GameObject languages = Obj("LanguageButtons", settings.transform);
        var languagesRect = (RectTransform)languages.transform;
        languagesRect.anchorMin = new Vector2(0, 0.5f);
        languagesRect.anchorMax = new Vector2(0.4f, 0.5f);
        languages.AddComponent<LayoutFlipper>();
        // No click listener is passed; SetLanguageButton holds the language. Language is set right
        // after AddComponent.
        Button("EnglishButton", languages.transform, null, "English").gameObject.AddComponent<SetLanguageButton>().Language = SystemLanguage.English;
        Button("ArabicButton", languages.transform, null, "\uFEF2\uFE91\uFEAE\uFECC\uFEDF\uFE8D").gameObject.AddComponent<SetLanguageButton>().Language = SystemLanguage.Arabic;
        // The key makes Label add a LocalizedText, which then gets ChangeAlignment set.
        Set(Label("SettingsTitle", settings.transform, "", "FingerThinks").GetComponent<LocalizedText>(), "ChangeAlignment", true);
        // Here the key goes to LocalizedSettingsText rather than to Label, so this label has no
        // plain LocalizedText.
        Add<LocalizedSettingsText>(Label("FbConnectText", settings.transform, "").gameObject, "LocalizationKey", "FbConnect", "displayedSetting", DisplayedSetting.COINS_FB_CONNECT_COINS, "ChangeAlignment", true);
        Add<LocalizedSettingsText>(Label("FbInviteText", settings.transform, "").gameObject, "LocalizationKey", "FbInvite", "displayedSetting", DisplayedSetting.COINS_FB_INVITE_COINS);
        // MainMenuManager.storeManager is read when the button is clicked, not when the scene is
        // built.
        Add<LocalizedStoreText>(Button("RemoveAdsText", settings.transform, () => MainMenuManager.storeManager.StartPurchase(Products.NoAds), "").gameObject, "LocalizationKey", "RemoveAds", "productId", Products.NoAds.storeId, "ChangeAlignment", true);
        Add<LocalizedStoreText>(Label("SkipLevelText", settings.transform, "").gameObject, "LocalizationKey", "SkipLevel", "productId", Products.LevelSkip.storeId);
    }

    private static GameObject Ladder(Transform m, ModalManager modal, StoreManager store)
    {
        GameObject ladder = Obj("LadderScreen", m, active: false);
        // A fixed 720 by 1000 area for the level ladder.
        ladder.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 1000);
        var screen = ladder.AddComponent<LadderScreen>();
        // The field names, misspellings included, must match the declared fields exactly, or Set
        // throws.
        Add<LadderControl>(ladder, "scrollSpeedAttenuation", 0.95f, "scrollSpeedMininmum", 5f, "autoScrollFactor", 5f);

        GameObject explain = Obj("Explanation", ladder.transform, active: false);
        // The explanation line prefab carries only a Text, passed to ExplainController as
        // TextPrefab.
        GameObject textPrefab = Prefab(Obj("ExplanationLine"));
        Add<ExplainController>(explain, "ClosedSize", new Vector2(100, 40), "OpenSize", new Vector2(600, 200),
            "TextContainer", Obj("ExplanationText", explain.transform), "TextPrefab", textPrefab.AddComponent<Text>());
        Button("CloseExplanationButton", explain.transform, screen.CloseExplanation, "X");

        // The section prefab comes from Section, and the up and down buttons are created inline,
        // so they hold the screen's listeners.
        Set(screen, "modalManager", modal, "storeManager", store, "sectionPrefab", Section(), "sectionSize", new Vector2(600, 100),
            "cloudMoveMultiplier", 1f, "control", ladder.GetComponent<LadderControl>(), "explain", explain.GetComponent<ExplainController>(),
            "upButton", Button("UpButton", ladder.transform, screen.ButtonUpClicked, "+50"),
            "downButton", Button("DownButton", ladder.transform, screen.ButtonDownClicked, "-50"));
        Button("CloseLadderButton", ladder.transform, modal.CloseClicked, "X");
        return ladder;
    }

    private static GameObject Section()
    {
        GameObject go = Obj("LadderSection");
        var section = go.AddComponent<LadderSection>();
        Transform t = go.transform;
        // Each background is an inactive child with a LadderButton coloring its own Image. Only
        // the coming-soon background starts active.
        LadderButton Background(string name, bool active = false)
        {
            GameObject b = Obj(name, t, active: active);
            return Add<LadderButton>(b, "LevelText", Label("LevelText", b.transform, ""), "ColoredImage", b.AddComponent<Image>(), "SetColor", true);
        }
        GameObject Marker(string name, string text) => Label(name, t, text).gameObject;
        GameObject Explained(string name, string text)
        {
            GameObject marker = Marker(name, text);
            // A Button is added so the marker can be clicked.
            marker.AddComponent<Button>();
            return marker;
        }
        GameObject side = Explained("SideLabel", "");
        Set(section, "pointer", Marker("Pointer", "[current]"), "checkmark", Marker("Checkmark", "[done]"), "lockIcon", Marker("Lock", "[locked]"),
            "giftMarker", Marker("Gift", "[gift]"), "powerGoldBall", Explained("GoldBallMarker", "[gold ball]"),
            "powerNumberDrop", Explained("NumberDropMarker", "[number drop]"), "sideLabel", side,
            "sideLabelText", Label("SideLabelText", side.transform, ""), "comingSoonBackground", Background("ComingSoonBackground", true),
            "fingerBackground", Background("FingerBackground"), "mathBackground", Background("MathBackground"),
            "attackBackground", Background("AttackBackground"), "button", go.AddComponent<Button>());
        // Added after Set, because section.button is only assigned by that call.
        section.button.onClick.AddPersistentListener(section.Clicked);
        return Prefab(go);
    }

    private static GameObject Scores(Transform m, ModalManager modal)
    {
        GameObject scores = Obj("ScoresScreen", m, active: false);
        var manager = scores.AddComponent<ScoreManager>();
        Label("ScoresTitle", scores.transform, "Leaderboard", "Leaderboard");
        GameObject row = Obj("ScoreRow");
        // The "(you)" mark starts hidden. Its Image, not its Text, is handed to ScoreRow as mark.
        GameObject mark = Obj("Mark", row.transform, active: false);
        Add<Text>(mark, "text", "(you)");
        Add<ScoreRow>(row, "rank", Label("Rank", row.transform, ""), "player", Label("PlayerName", row.transform, ""),
            "score", Label("Score", row.transform, ""), "mark", mark.AddComponent<Image>());
        GameObject noConnection = Obj("NoConnection", scores.transform, active: false);
        Label("NoConnectionText", noConnection.transform, "No connection", "NoConnection");
        Button("ReloadButton", noConnection.transform, manager.ReloadPage, "Reload", "Reload");
        GameObject buttons = Obj("PageButtons", scores.transform);
        // Found on the MainMenu object where MainScene added it before calling Scores.
        manager.ServerConnection = m.GetComponent<ServerConnection>();
        manager.ModalManager = modal;
        manager.ScoreTable = (RectTransform)Obj("ScoreTable", scores.transform).transform;
        // The row becomes a prefab only here, after all its children and fields are wired.
        manager.RowPrefab = Prefab(row).GetComponent<ScoreRow>();
        manager.NextButton = Button("NextPageButton", buttons.transform, manager.NextPage, ">");
        manager.PrevButton = Button("PrevPageButton", buttons.transform, manager.PrevPage, "<");
        manager.NoConnection = noConnection;
        manager.Buttons = buttons;
        Button("CloseScoresButton", scores.transform, modal.CloseClicked, "X");
        return scores;
    }

    private static void Facebook(Transform parent, ModalManager modal)
    {
        GameObject fb = Obj("Facebook", parent, 0, -3.5f);
        // FBManager and FBMainScreen share one object. The screen gets the manager through Manager
        // below.
        var manager = fb.AddComponent<FBManager>();
        var screen = fb.AddComponent<FBMainScreen>();
        GameObject guest = Obj("GuestPanel", fb.transform);
        Button("LoginButton", guest.transform, screen.DoLogin, "Login", "Login");
        // The guest panel starts visible and the user panel hidden.
        GameObject user = Obj("UserPanel", fb.transform, active: false);
        GameObject welcome = Obj("WelcomeScreen", user.transform);
        Label("WelcomeText", welcome.transform, "Welcome", "Welcome");
        Button("InviteButton", welcome.transform, screen.DoInvite, "Invite", "Invite");
        GameObject invite = Obj("InviteScreen", fb.transform, active: false);
        Label("InviteText", invite.transform, "Invite", "Invite");
        Button("CloseInviteButton", invite.transform, modal.CloseClicked, "X");
        GameObject picture = Obj("ProfileImage", user.transform);
        picture.AddComponent<Image>();
        screen.Manager = manager;
        screen.GuestPannel = guest;
        screen.UserPannel = user;
        // The Image is added first, then the WebImageLoader that becomes profileImage.
        screen.profileImage = picture.AddComponent<WebImageLoader>();
        screen.profileName = Label("ProfileName", user.transform, "");
        screen.InviteScreen = invite;
        screen.WelcomeScreen = welcome;
        screen.modalManager = modal;
    }

    private static void FingerLevel()
    {
        Camera camera = MainCamera();
        GameObject background = Obj("Background");
        // withPair true also builds CloudPair with its CloudsHolderBehaviour here.
        CloudMover clouds = Clouds(background.transform, true).GetComponent<CloudMover>();
        GameObject stars = Obj("Stars", background.transform);
        stars.AddComponent<MeshRenderer>();
        Add<ScrollingUVs_NORVATEC>(stars, "uvAnimationRate", new Vector2(0.1f, 0));

        GameObject canvas = Obj("GameCanvas");
        canvas.AddComponent<Canvas>();
        var uiCamera = Obj("UICamera").AddComponent<Camera>();
        // The UI camera is fitted to a 5 by 10 world rectangle around the main camera, and scales
        // the canvas by 0.0025.
        Add<CameraRectAdjust>(uiCamera.gameObject, "BottomLeftCorner", new Vector2(-2.5f, -5), "TopRightCorner", new Vector2(2.5f, 5),
            "RefrenceCamera", camera, "ConnectedCanvas", canvas.GetComponent<Canvas>(), "BaseScale", 0.0025f);

        GameObject audio = Obj("AudioManager");
        var audioManager = audio.AddComponent<AudioManager>();
        Audio(audio, audioManager);

        GameObject ball = Obj("Ball");
        var text = ball.AddComponent<Text>();
        // With this collider and its enabled Text, a ball can be found by its number through
        // GamePlayer's tap command.
        Add<SphereCollider>(ball, "radius", 0.45f);
        Add<GameButton>(ball, "colorRenderer", Obj("Color", ball.transform).AddComponent<SpriteRenderer>(),
            "maskRenderer", Obj("Mask", ball.transform).AddComponent<SpriteRenderer>(), "goldTexture", new Sprite { name = "gold" },
            "text", text, "glitter", Obj("Glitter", ball.transform, active: false));
        GameObject dropper = Obj("BallDropper");
        dropper.AddComponent<Rigidbody>();

        GameObject correct = Obj("CorrectEffect");
        GameObject wrong = Obj("WrongEffect");
        GameObject death = Obj("DeathCollider", null, 0, 5.5f);
        // A trigger 10 units wide, 5.5 units up. DeathCollider plays through the shared
        // AudioManager.
        Add<BoxCollider>(death, "isTrigger", true, "size", new Vector3(10, 1, 1));
        Add<DeathCollider>(death, "audioManager", audioManager);

        // particleIndex and effect are parallel: index 0 is the correct effect, 1 the wrong one.
        var game = Add<GameManager>(Obj("GameManager"), "buttonGO", Prefab(ball), "buttonContainer", Obj("Balls").transform,
            "ballDropperPrefab", Prefab(dropper), "explosionPrefab", Explosion(), "clouds", clouds,
            "numberDrop", Power("NumberDropPower", canvas.transform, "Number Drop", "NumberDrop"), "goldBall", Power("GoldBallPower", canvas.transform, "Gold Ball", "GoldBall"),
            "backgroundCanvas", background, "gameCanvas", canvas, "levelNumber", Label("LevelNumber", canvas.transform, ""),
            "audioManager", audioManager, "dropEffect", Obj("DropEffect").AddComponent<ParticleSystem>(),
            "particleIndex", new[] { correct, wrong }, "effect", new[] { correct.AddComponent<ParticleSystem>(), wrong.AddComponent<ParticleSystem>() });
        // The level buttons sit below the play area at y -4.5.
        GameObject buttons = Obj("LevelButtons", canvas.transform, 0, -4.5f);
        Button("ResetButton", buttons.transform, game.ResetClicked, "Reset", "Reset");
        Button("TimeBackButton", buttons.transform, game.TimeBackClicked, "Time back", "TimeBack");
    }

    private static void MathGameLevel()
    {
        Camera camera = MainCamera();
        GameObject background = Obj("Background");
        CloudMover clouds = Clouds(background.transform, false).GetComponent<CloudMover>();
        GameObject canvas = Obj("GameCanvas");
        GameObject deadLine = Obj("DeadLine", canvas.transform, 0, 4.5f);
        // Tagged so scripts can find it by tag rather than by a field.
        deadLine.tag = "DeadLine";

        GameObject question = Obj("Question");
        Add<QuestionBehaviuor>(question, "myText", question.AddComponent<Text>(), "marker", Marker(question),
            "highlight", Label("Highlight", question.transform, "<<<", null, 1.2f).gameObject);

        GameObject answer = Obj("Answer");
        var answerText = answer.AddComponent<Text>();
        var image = answer.AddComponent<Image>();
        answer.AddComponent<CircleCollider2D>();
        // HideElements lists the answer's Text and Image, the parts that hide together.
        Add<AnswerBehaviuor>(answer, "myText", answerText, "myRectTransform", answer.GetComponent<RectTransform>(), "marker", Marker(answer),
            "HideElements", new Behaviour[] { answerText, image }, "baseImage", image, "normalImage", new Sprite { name = "normal" },
            "goldImage", new Sprite { name = "gold" }, "glitter", Obj("Glitter", answer.transform, active: false));

        GameObject dropper = Obj("BallDropper");
        dropper.AddComponent<Rigidbody>();
        // The dropper prefab holds empty Question and Answer holder children.
        Obj("QuestionHolder", dropper.transform);
        Obj("AnswerHolder", dropper.transform);

        GameObject sound = Obj("SoundController");
        Audio(sound, sound.AddComponent<SoundController>());
        GameObject controller = Obj("GameController");
        // The GameController and UI_Controller objects are tagged for lookup by tag as well.
        controller.tag = "GameController";
        var game = Add<GameController>(controller, "soundController", sound.GetComponent<SoundController>(),
            "questionMaker", Add<QuestionMakerController>(Obj("QuestionMaker", canvas.transform, -1.2f, 0), "questionExample", Prefab(question)),
            "answerMaker", Add<AnswerMakerController>(Obj("AnswerMaker", canvas.transform, 1.2f, -4), "answerExample", Prefab(answer)),
            "numberDrop", Power("NumberDropPower", canvas.transform, "Number Drop", "NumberDrop"), "goldBall", Power("GoldBallPower", canvas.transform, "Gold Ball", "GoldBall"),
            "ballDropperPrefab", Prefab(dropper), "explosionPrefab", Explosion(), "gameCanvas", canvas,
            "gameCamera", camera, "dropEffect", Obj("DropEffect").AddComponent<ParticleSystem>());
        GameObject ui = Obj("UI_Controller");
        ui.tag = "UI_Controller";
        Add<UI_Controller>(ui, "gameController", game, "gameCanvas", canvas, "backgroundCanvas", background, "clouds", clouds);
    }

    private static MarkerController Marker(GameObject bubble)
    {
        GameObject marker = Obj("Marker", bubble.transform);
        return Add<MarkerController>(marker, "image", marker.AddComponent<Image>());
    }

    private static void ButtonTest()
    {
        MainCamera();
        GameObject ball = Obj("TestBall");
        Add<GameButton>(ball, "colorRenderer", Obj("Color", ball.transform).AddComponent<SpriteRenderer>(),
            "maskRenderer", Obj("Mask", ball.transform).AddComponent<SpriteRenderer>(), "text", ball.AddComponent<Text>(),
            "glitter", Obj("Glitter", ball.transform, active: false));
        // Unlike the level ball, the test ball gets no gold sprite or collider.
        Add<ButtonTest>(Obj("ButtonTest"), "ButtonPrefab", Prefab(ball), "ButtonContainer", Obj("Buttons"));
    }

    private static void ButtonTestMath()
    {
        Camera camera = MainCamera();
        GameObject button = Obj("TestButton");
        Add<ColoredButton>(button, "image", button.AddComponent<Image>());
        Add<NumberController>(button, "text", button.AddComponent<Text>());
        Add<ButtonTestMath>(Obj("ButtonTestMath"), "ButtonPrefab", Prefab(button), "ButtonContainer", Obj("Buttons"), "ButtonScale", new Vector3(0.8f, 0.8f, 1));
        GameObject canvas = Obj("Canvas");
        // A 720 by 1280 canvas. The Example's label lives on it, and its RectTransform is passed
        // as canvasRectT.
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 1280);
        Add<Example>(Obj("Example", null, 0, -3), "speed", 1f, "text", Label("ExampleLabel", canvas.transform, "Example"),
            "ui_camera", camera, "canvasRectT", canvas.GetComponent<RectTransform>());
    }
}
