// The life-vest throwing mini-game's jobs: play and score, the menus and the back key; then the object stock, the
// one game over and a full row.
using System.IO;
using System.Linq;
using LaunchVest;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The constructor hooks the LaunchVest scene's loading, loads that scene and keeps its game and UI
/// managers for the tests.
/// </summary>
public class LaunchVestTests : GameTest
{
    GameManager gm;
    LaunchVestUIManager ui;

    public LaunchVestTests()
    {
        // The handler builds the scene when LaunchVest loads. The single frame after LoadScene
        // therefore runs the game's start-up with every reference already set.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "LaunchVest") Build(); };
        // The logger prefab lets Analytics() read the session records. The local user is
        // authenticated before loading, and the first test expects the game-over score in
        // Social.scores.
        Object.Instantiate(Resources.Load("ASWLogger"));
        Social.localUser.Authenticate(null);
        SceneManager.LoadScene("LaunchVest");
        Host.Frame();
        gm = GameManager.instance;
        ui = LaunchVestUIManager.instance;
    }

    /// <summary>The scene: a camera 2 units before the first row, rows 3 apart of 3 seats, the UI.</summary>
    static void Build()
    {
        // The camera stands at (0, 1, -2), and its target starts at the same place.
        GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(MoveCamera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 1f, -2f);
        GameObject target = Obj("CameraTarget", null);
        target.transform.position = cam.transform.position;
        cam.GetComponent<MoveCamera>().target = target.transform;

        // The passenger's box is 1.2 tall with its bottom at the prefab's origin, since its centre
        // is 0.6 up.
        GameObject passenger = Host.Prefab("Passenger");
        passenger.tag = "Passenger";
        var body = passenger.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 0.6f, 0f);
        body.size = new Vector3(0.6f, 1.2f, 0.6f);
        passenger.AddComponent<LifeVestManager>();
        passenger.AddComponent<TargetHit>();
        GameObject row = Host.Prefab("Row");
        var setup = row.AddComponent<SetupRow>();
        setup.passengerPrefab = passenger;
        // Each row has three seats, at x = -1, 0 and 1.
        setup.seats = new[] { -1f, 0f, 1f }.Select(x => { var s = Obj("Seat", row.transform).transform; s.localPosition = new Vector3(x, 0f, 0f); return s; }).ToArray();
        // The thrown object's tag is the one the object-stock test counts.
        GameObject thrown = Host.Prefab("Shoe");
        thrown.tag = "Wake Up Obj";
        thrown.AddComponent<Rigidbody>();
        thrown.AddComponent<SphereCollider>().radius = 0.1f;
        thrown.AddComponent<CheckBounce>().hitImg = Add<Image>("Hit", thrown.transform);
        thrown.AddComponent<Visibility>();

        GameObject game = Obj("Game", null, typeof(GameManager), typeof(ScoreManager), typeof(ManageBackButton), typeof(AudioManager), typeof(LaunchVestBGMManager), typeof(LaunchObject), typeof(MoveThruRows));
        Transform g = game.transform;
        var launch = game.GetComponent<LaunchObject>();
        launch.objPrefabs = new[] { thrown };
        launch.launchSounds = new[] { Resources.Load<AudioClip>("Throw") };
        // The throw starts 0.3 below and 1 in front of the camera. The drag plane, a 20 by 20 box
        // one unit in front, sits in front of that start point.
        launch.objStartTransform = Obj("ObjStart", cam.transform).transform;
        launch.objStartTransform.localPosition = new Vector3(0f, -0.3f, 1f);
        launch.draggingPlane = Obj("DragPlane", cam.transform, typeof(BoxCollider));
        launch.draggingPlane.transform.localPosition = Vector3.forward;
        launch.draggingPlane.GetComponent<BoxCollider>().size = new Vector3(20f, 20f, 0.01f);
        launch.launchAssist = 1f;
        var rows = game.GetComponent<MoveThruRows>();
        rows.rowPrefabs = new[] { row };
        // Five row slots, each 3 units apart.
        rows.currentRows = new GameObject[5];
        rows.distanceBetweenRows = 3f;
        var sfx = game.GetComponent<AudioManager>();
        sfx.sfxIcons = new Image[0];
        sfx.sfxLabels = new Text[0];
        sfx.bonus = Sound("Bonus", g);
        sfx.fullRow = Sound("FullRow", g);
        sfx.gameOver = Sound("GameOver", g);
        var bgm = game.GetComponent<LaunchVestBGMManager>();
        bgm.bgmIcons = new Image[0];
        bgm.bgmLabels = new Text[0];
        bgm.music = Sound("Music", g);

        GameObject canvas = Obj("Canvas", null, typeof(LaunchVestUIManager));
        Transform c = canvas.transform;
        var ui = canvas.GetComponent<LaunchVestUIManager>();
        var gm = game.GetComponent<GameManager>();
        LaunchVest.Screen Menu(string name) { return Add<LaunchVest.Screen>(name, c); }
        ui.startMenu = gm.title = Menu("Title");
        gm.settings = Menu("Settings");
        gm.info = Menu("Info");
        gm.pause = Menu("Pause");
        gm.inGame = Menu("InGame");
        gm.gameOver = Menu("GameOver");
        ui.launcherUI = Add<CanvasGroup>("LauncherUI", c);
        ui.objectCount = Add<Text>("Count", c);
        ui.objectCountIncr = Obj("Increment", c, typeof(Text), typeof(Animator)).GetComponent<Text>();
        ui.lifeVestOMeter = Obj("Meter", c, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        ui.lvomImage = Add<Image>("MeterFill", c);
        ui.pauseButton = Obj("PauseButton", c);
        ui.errorCrossPrefab = Host.Prefab("Cross");
        ui.errorCrossPrefab.AddComponent<ShowErrorCross>();
        ui.errorCrossPos = new[] { Obj("Cross0", c).transform, Obj("Cross1", c).transform, Obj("Cross2", c).transform };
        ui.gameOverMessage = Add<Text>("GameOverMessage", c);
        var score = game.GetComponent<ScoreManager>();
        score.scoreDuringGame = Add<Text>("Score", gm.inGame.transform);
        score.combo = Add<ComboUpdater>("Combo", gm.inGame.transform);
        score.combo.comboLabel = Add<Text>("ComboLabel", score.combo.transform);
        score.combo.comboMessage = Add<Text>("ComboMessage", score.combo.transform);

        gm.debugPanel = Obj("Debug", g);
        gm.titleCamera = Add<Camera>("TitleCamera", g);
        // Amounts and thresholds are empty, vest taking has no delay, and the difficulty curve is
        // linear. A round starts with 5 objects and ends at 2 unwoken passengers; two tests lower
        // those last two before playing.
        gm.amounts = gm.rowThresholds = new int[0];
        gm.lifeVestTaking = 0f;
        gm.difficultyCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        gm.initialAmount = 5;
        gm.maxPassengersWithNoLV = 2;
        gm.gameOverMsg = Add<Animator>("GameOverMsg", c);
        gm.startMsg = Add<Animator>("StartMsg", c);
        gm.launchObjUI = Obj("LauncherImage", c, typeof(Image), typeof(ChangeColor)).GetComponent<ChangeColor>();
        // The roots are activated last, once every reference is set.
        foreach (GameObject root in new[] { cam, target, game, canvas }) root.SetActive(true);
    }

    /// <summary>Drags the held object up a little and lets it go.</summary>
    static void Throw()
    {
        // Presses on the held object's screen position and drags 20 pixels up over one frame. It
        // then releases and runs 0.5 seconds for the flight.
        Vector3 p = Camera.main.WorldToScreenPoint(LaunchObject.instance.objStartTransform.position);
        Host.Mouse(p, 0, true);
        Host.Frame();
        Host.Mouse(p + new Vector3(0f, 20f, 0f));
        Host.Frame();
        Host.Mouse(p + new Vector3(0f, 20f, 0f), 0, false);
        Host.Run(0.5f);
    }

    [Fact]
    public void AHitWakesAPassengerAndAFullMeterEndsTheRound()
    {
        // The first start shows the info screen once and records LV_infoSeen, so only the second
        // start enters the game.
        gm.StartGame();
        Assert.Equal(GameManager.State.Info, gm.currentState);
        Assert.True(gm.info.IsOpen);
        Assert.Equal(1, PlayerPrefs.GetInt("LV_infoSeen"));
        gm.StartGame();
        Assert.Equal(GameManager.State.Game, gm.currentState);
        Assert.True(gm.inGame.IsOpen);
        Host.Frame();
        Throw();
        // Exactly one passenger wears a vest after the throw, the middle one at x = 0, worth 100
        // points.
        var woken = GameObject.FindGameObjectsWithTag("Passenger").Where(p => p.GetComponent<LifeVestManager>().wearingLV).ToArray();
        Assert.Single(woken);
        Assert.Equal(0f, woken[0].transform.position.x, 3);
        Assert.Equal(100, ScoreManager.instance.score);
        Assert.True(AudioManager.instance.bonus.isPlaying);
        // From a stock of 5, one throw leaves the label at "3". The object-stock test shows the
        // same two-below result, 2 to "0".
        Assert.Equal("3", ui.objectCount.text);

        // The other two passengers of the first row stay unwoken, which reaches
        // maxPassengersWithNoLV (2). The round must end within 12 seconds after one row has
        // passed.
        Assert.True(Host.RunUntil(() => gm.currentState == GameManager.State.GameOver, 12f));
        Assert.Equal(2, gm.passengersWithNoLV);
        Assert.Equal(1, gm.passedRows);
        Assert.Equal("Too many passengers did not wear a lifevest", ui.gameOverMessage.text);
        // 7.5 seconds later the game-over screen is open. The round has paid 10 coins (2010), and
        // the score of 100 is on the leaderboard and in the session record.
        Host.Run(7.5f);
        Assert.True(gm.gameOver.IsOpen);
        Assert.Equal(2010, CoinsManager.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("LV_awakenPassengers"));
        Assert.Equal(100, Social.scores["LEADERBOARD_ID_PLACEHOLDER"]);
        Assert.Contains("\"WokenPersons\":1,\"MissedPersons\":2,\"LeftObjects\":3,\"Score\":100", Analytics());
    }

    [Fact]
    public void MenusAndTheBackKeyFollowTheState()
    {
        // Escape goes back to Title from Settings and from Info.
        gm.ShowSettings();
        Assert.True(gm.settings.IsOpen);
        Press(KeyCode.Escape);
        Assert.Equal(GameManager.State.Title, gm.currentState);
        gm.ShowInfo();
        Press(KeyCode.Escape);
        Assert.True(gm.title.IsOpen);

        // In game, Escape pauses with a time scale of 0.0001 and stops the music. A second Escape
        // restores scale 1 and the music.
        gm.PlayGame();
        Press(KeyCode.Escape);
        Assert.Equal(GameManager.State.Pause, gm.currentState);
        Assert.True(gm.pause.IsOpen);
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.False(LaunchVestBGMManager.instance.music.isPlaying);
        Press(KeyCode.Escape);
        Assert.Equal(GameManager.State.Game, gm.currentState);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(LaunchVestBGMManager.instance.music.isPlaying);

        // Going to the main menu reloads the scene after the 1-second delay, so
        // GameManager.instance is a new object. The restart is logged as UserRestart.
        gm.PauseGame();
        gm.LogRestart();
        gm.ShowMainMenu(1f);
        Host.Run(1.1f);
        Assert.NotSame(gm, GameManager.instance);
        Assert.Contains("\"UserRestart\":1", Analytics());
        Assert.Equal(GameManager.State.Title, GameManager.instance.currentState);
        // Escape on the title leaves for the Terminal scene within 2 seconds.
        Press(KeyCode.Escape);
        Host.Run(2f);
        Assert.Equal("Terminal", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EveryObjectIsThrownAndRunningOutEndsTheRoundOnce()
    {
        // Two objects, and one unwoken passenger is enough to end the round.
        gm.initialAmount = 2;
        gm.maxPassengersWithNoLV = 1;
        gm.PlayGame();
        Host.Frame();
        Throw();
        Assert.Equal("0", ui.objectCount.text);
        Throw();
        // Both thrown objects are still in the scene, and the round must end with the
        // out-of-objects message.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Wake Up Obj").Length);
        Assert.True(Host.RunUntil(() => gm.currentState == GameManager.State.GameOver, 12f));
        // The extra second gives a second ending the chance to fire. The log must still hold
        // exactly one LaunchVestSession line.
        Host.Run(1f);
        Assert.Equal("You run out of objects to throw", ui.gameOverMessage.text);
        Assert.Single(Analytics().Split('\n').Where(l => l.Contains("LaunchVestSession")));
    }

    [Fact]
    public void AFullRowRaisesTheStreakAndGivesObjectsBackUntilARowIsMissed()
    {
        gm.PlayGame();
        Host.Frame();
        SetupRow first = MoveThruRows.instance.GetCurrentRowSetup();
        // Hitting every passenger of the current row through PassengerHit makes a full row. That
        // gives streak 1, a combo of x2, the full-row sound and one object back: 5 shown with
        // "+1".
        foreach (TargetHit p in Object.FindObjectsOfType<TargetHit>().Where(p => p.row == first)) p.PassengerHit();
        ScoreManager score = ScoreManager.instance;
        Assert.Equal(1, score.winningStreak);
        Assert.Equal("x2", score.combo.comboLabel.text);
        Assert.True(AudioManager.instance.fullRow.isPlaying);
        Assert.Equal("5", ui.objectCount.text);
        Assert.Equal("+1", ui.objectCountIncr.text);
        // Play continues until a second row has passed and three passengers in all are unwoken.
        // The streak must then be back to 0 and the multiplier 1.
        Assert.True(Host.RunUntil(() => gm.passedRows == 2 && gm.passengersWithNoLV == 3, 20f));
        Assert.Equal(0, score.winningStreak);
        Assert.Equal(1, score.scoreMultiplier);
    }
}
