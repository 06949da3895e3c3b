// The door game's jobs: play and score, tutorial, attract demo, menus and back key; the host builds its scene.
using System.IO;
using DoorNinja;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds a small door-game scene by hand each time the "DoorNinja" scene loads, then drives it
/// with simulated mouse drags, Escape presses and timed frame runs. The tests check game state,
/// score, saved prefs, leaderboard, achievements and analytics. The constructor clears the static
/// doorKiller, hooks Build to sceneLoaded, loads the scene and runs half a second, so each test
/// starts at the title with the demo running. Build wires the managers, menus, sounds, demo doors
/// and a UI Animator, and stores what the tests read in the fields. Door gives every door the same
/// layout, so Turn can find and drag its grip. Because the handler stays subscribed, any reload
/// rebuilds the scene and replaces gm, which tests detect with NotSame.
/// </summary>
public class DoorNinjaTests : GameTest
{
    GameManager gm;
    ScoreManager sm;
    DoorNinjaSFXManager sfx;
    /// <summary>
    /// The Start object, which parents the main camera and serves as the game's camera cart; tests
    /// read its z to follow the run and the crash pushback.
    /// </summary>
    Transform cart;
    ShowDemo demo;
    Animator ui;

    public DoorNinjaTests()
    {
        // doorKiller is static and outlives a test; the third test shows it picks the first door
        // of the next run, so it is cleared to start fresh.
        GameManager.doorKiller = null;
        SocialWrapper.Authenticate();
        Object.Instantiate(Resources.Load("ASWLogger"));
        // The handler is never removed, so every reload of DoorNinja (restart, tutorial end, back
        // key) calls Build again and reassigns gm, sm and the other fields.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "DoorNinja") Build(); };
        SceneManager.LoadScene("DoorNinja");
        Host.Run(0.5f);
    }

    /// <summary>A door: its camera place 1.5 in front, its end 0.5 in front, one handle with its grip.</summary>
    static GameObject Door(GameObject door)
    {
        door.AddComponent<Animator>();
        var dm = door.AddComponent<DoorManager>();
        dm.cameraPlace = Obj("Place", door.transform).transform;
        dm.cameraPlace.localPosition = new Vector3(0f, 0f, -1.5f);
        dm.cameraPlaceEnd = Obj("End", door.transform).transform;
        dm.cameraPlaceEnd.localPosition = new Vector3(0f, 0f, -0.5f);
        // The only assistant spot is the camera place, which is where the play test expects an
        // assistant to stand at the second door.
        dm.assistantPos = new[] { dm.cameraPlace };
        dm.tutorialUI = Obj("Hint", door.transform);
        dm.tutorialUI.SetActive(false);
        var handle = Add<ControlRotation>("Handle", door.transform);
        handle.transform.localPosition = new Vector3(0.5f, 0f, 0f);
        // The grip collider sits at x 0.8, 0.3 beyond the handle, and is the point Turn presses
        // and drags.
        handle.grip = Add<BoxCollider>("Grip", door.transform).transform;
        handle.grip.localPosition = new Vector3(0.8f, 0f, 0f);
        handle.grip.localScale = Vector3.one * 0.2f;
        // Layer 8 is the one Build names "Handler".
        handle.grip.gameObject.layer = 8;
        dm.controllers = new[] { handle };
        return door;
    }

    void Build()
    {
        Host.DefineLayer("Handler", 8);
        GameObject start = Obj("Start", null);
        start.transform.position = new Vector3(0f, 0f, -3f);
        cart = start.transform;
        // The camera is a child of the cart, so it follows the cart; its local position is
        // expected back at zero once ScreenShake has finished.
        GameObject cam = Obj("Main Camera", cart, typeof(Camera), typeof(WorldInteraction), typeof(ScreenShake));
        cam.tag = "MainCamera";
        demo = Add<ShowDemo>("Demo", null);
        demo.demoCamera = Add<Camera>("DemoCamera", demo.transform);
        demo.demoCamera.transform.position = cart.position;
        demo.doors = new[] { Door(Obj("DemoDoor", demo.transform)), Door(Obj("DemoDoor2", demo.transform)) };
        // The first demo door stays at the origin and the second stands 3 units ahead of it.
        demo.doors[1].transform.position = Vector3.forward * 3f;

        // GameManager, ScoreManager and ManageBackButton share one object, so sm is fetched from
        // it and Escape handling lives there too.
        gm = Obj("GameManager", null, typeof(GameManager), typeof(ScoreManager), typeof(ManageBackButton)).GetComponent<GameManager>();
        gm.demo = demo;
        gm.isExperiment = true;
        gm.cameraCart = gm.fixedStartPosition = cart;
        gm.debugPanel = Obj("Debug", gm.transform);
        gm.goodJob_image = Obj("GoodJob", gm.transform);
        // Straight line through (0,0) and (1,1) with slope 1 at both ends, so the curve returns
        // its input across 0 to 1.
        gm.difficultyCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
        // Instances get the prefab name plus "(Clone)", which is how tests match doorKiller to a
        // door.
        gm.doorsPrefabs = new[] { Door(Host.Prefab("DoorA")).transform, Door(Host.Prefab("DoorB")).transform, Door(Host.Prefab("DoorC")).transform };
        gm.tutorialDoorsPrefabs = new[] { Door(Host.Prefab("Tutorial1")), Door(Host.Prefab("Tutorial2")) };
        gm.instantiatedTutorialDoors = new GameObject[3];
        foreach (string who in new[] { "Male", "Female" })
        {
            var a = Obj(who, gm.transform, typeof(AudioSource), typeof(AssistantVoice)).GetComponent<AssistantVoice>();
            a.exclamations = new AudioClip[0];
            Add<Animator>("Body", a.transform);
            if (who == "Male") gm.maleAssistant = a.transform; else gm.femaleAssistant = a.transform;
        }

        sm = gm.GetComponent<ScoreManager>();
        // With GLOBAL 1 and DN 0.1 the play test expects coins of 2000 plus the rounded tenth of
        // the score, e.g. a score of 560 ends at 2056.
        sm.GLOBAL_multiplicator = 1f;
        sm.DN_multiplicator = 0.1f;
        // Two opened doors reach junior, so a two-door run earns that achievement; senior and
        // master at 100 stay out of reach.
        sm.junior = 2;
        sm.senior = sm.master = 100;
        // At two doors the cheering threshold is met and its score of 300 applies, which matches
        // the exact +300 and "2 DOORS!" checked on the second door.
        sm.cheeringThresholds = new[] { 2 };
        sm.thresholdsScores = new[] { 300 };
        sm.furtherThresholds = 5;
        // Animated labels get an Animator, because the plus and bonus labels are handed to
        // ScoreManager as Animators.
        Text Label(string name, bool animated = false)
        {
            var t = Add<Text>(name, gm.transform);
            if (animated) t.gameObject.AddComponent<Animator>();
            return t;
        }
        sm.scoreDuringGame = Label("Score", true);
        sm.finalScoreText = Label("FinalScore");
        sm.bestScoreText = new[] { Label("Best") };
        sm.plusObj = Label("Plus", true).GetComponent<Animator>();
        sm.doorBonusObj = Label("DoorBonus", true).GetComponent<Animator>();
        sm.closeCallBonusObj = Label("CloseCall", true).GetComponent<Animator>();

        GameObject canvas = Obj("Canvas", null, typeof(DN_UIManager), typeof(DoorNinjaSFXManager), typeof(DoorNinjaBGMManager));
        var menus = canvas.GetComponent<DN_UIManager>();
        DN_Menu Menu(string name) { return Add<DN_Menu>(name, canvas.transform); }
        // The start menu and the title are the same DN_Menu, so the back key returns to it.
        menus.startMenu = gm.title = Menu("Title");
        gm.gameOver = Menu("GameOver");
        gm.pause = Menu("Pause");
        gm.inGame = Menu("InGame");
        gm.info = Menu("Info");
        gm.tutorial = Menu("Tutorial");
        gm.settings = Menu("Settings");
        menus.pauseButton = Obj("PauseButton", canvas.transform);
        sfx = canvas.GetComponent<DoorNinjaSFXManager>();
        sfx.buttonClick = Sound("Click", canvas.transform);
        sfx.success = Sound("Success", canvas.transform);
        sfx.crash = Sound("Crash", canvas.transform);
        sfx.sfxIcons = new Image[0];
        sfx.sfxLabels = new Text[0];
        var bgm = canvas.GetComponent<DoorNinjaBGMManager>();
        bgm.music = Sound("Music", canvas.transform, true);
        bgm.bgmIcons = new Image[0];
        bgm.bgmLabels = new Text[0];

        ui = Add<Animator>("UI", null);
        // Both states carry a GameStateSettings; the null source makes each transition reachable
        // from any state, "Settings" and "Back" being the triggers the last test fires.
        ui.runtimeAnimatorController = new RuntimeAnimatorController()
            .AddState("Title", 1f, null, new GameStateSettings { gameState = GameManager.State.Title, screen = gm.title, timeScale = 1f })
            .AddState("Settings", 1f, null, new GameStateSettings { gameState = GameManager.State.Settings, screen = gm.settings, bgmVolume = 0.5f })
            .AddTransition(null, "Settings", "Settings").AddTransition(null, "Title", "Back");

        // Roots are switched on only at the end, once every field above is assigned.
        foreach (GameObject root in new[] { start, demo.gameObject, gm.gameObject, canvas, ui.gameObject }) root.SetActive(true);
    }

    /// <summary>Drags the door's handle grip up and over, as the player does.</summary>
    static void Turn(DoorManager door)
    {
        Transform grip = door.controllers[0].grip;
        // Button 0 goes down on the grip's screen position, and a frame passes so the press is
        // registered before the move.
        Host.Mouse(Camera.main.WorldToScreenPoint(grip.position), 0, true);
        Host.Frame();
        // The drag target is 0.6 left and 0.6 up of the grip in world space, which is the
        // up-and-over motion.
        Vector3 to = Camera.main.WorldToScreenPoint(grip.position + new Vector3(-0.6f, 0.6f, 0f));
        Host.Mouse(to);
        Host.Frame();
        Host.Mouse(to, 0, false);
        Host.Frame();
    }

    [Fact]
    public void PlayOpensDoorsScoresAndEndsOnAShutDoor()
    {
        gm.StartGame();
        Assert.Equal(GameManager.State.Game, gm.currentState);
        Turn(gm.instancedDoors[0]);
        // Opening a door advances actualDoor from 0 to 1 within a second.
        Assert.True(Host.RunUntil(() => gm.actualDoor == 1, 1f));
        int first = sm.score;
        // The first door's points depend on timing, hence a range rather than an exact value.
        Assert.InRange(first, 200, 260);
        Turn(gm.instancedDoors[1]);
        Assert.True(Host.RunUntil(() => gm.actualDoor == 2, 1f));
        Assert.Equal(first + 300, sm.score);
        Assert.Equal("2 DOORS!", sm.doorBonusObj.GetComponent<Text>().text);
        Host.Frame();
        Assert.Contains(gm.instancedDoors[1].cameraPlace.position, new[] { gm.maleAssistant.position, gm.femaleAssistant.position });

        // Door 2 is never turned, so the run ends on it within 20 seconds.
        Assert.True(Host.RunUntil(() => gm.currentState == GameManager.State.GameOver, 20f));
        float crashZ = cart.position.z;
        Assert.Equal(gm.instancedDoors[2].name, GameManager.doorKiller + "(Clone)");
        Assert.True(gm.gameOver.IsOpen);
        Assert.True(sfx.crash.isPlaying);
        Assert.Equal(sm.score, PlayerPrefs.GetInt("DN_bestScore"));
        Assert.Equal(2, PlayerPrefs.GetInt("DN_openedDoors"));
        Assert.Equal(sm.score, Social.scores["LEADERBOARD_ID_PLACEHOLDER"]);
        Assert.True(Social.achievements.ContainsKey("<ACHIEVEMENT_JUNIOR_ID>"));
        Assert.False(Social.achievements.ContainsKey("<ACHIEVEMENT_SENIOR_ID>"));
        Assert.Contains("\"OpenedDoors\":2,\"WrongDoor\":\"" + GameManager.doorKiller + "\",\"Score\":" + sm.score, Analytics());
        // Seven seconds let the coin award and the crash pushback of the cart finish.
        Host.Run(7f);
        Assert.Equal(2000 + Mathf.RoundToInt(sm.score * 0.1f), PlayerPrefs.GetInt("Coins"));
        Assert.InRange(crashZ - cart.position.z, 0.9f, 1f);
        Assert.Equal(Vector3.zero, Camera.main.transform.localPosition);
    }

    [Fact]
    public void ACloseCallScoresTheBonusWithASound()
    {
        gm.StartGame();
        // Waiting until the cart passes z -0.8 (it starts at -3) makes the turn a close call,
        // which lifts the score to 501–520 instead of 200–260.
        Assert.True(Host.RunUntil(() => cart.position.z > -0.8f, 10f));
        Turn(gm.instancedDoors[0]);
        Assert.True(Host.RunUntil(() => gm.actualDoor == 1, 1f));
        Assert.InRange(sm.score, 501, 520);
        Assert.True(sfx.success.isPlaying);
    }

    [Fact]
    public void TheNextRunOpensWithTheDoorThatEndedTheLastOne()
    {
        gm.StartGame();
        string first = gm.instancedDoors[0].name;
        // Only the first door is opened, so the second one ends the run.
        Turn(gm.instancedDoors[0]);
        Assert.True(Host.RunUntil(() => gm.currentState == GameManager.State.GameOver, 20f));
        string killer = GameManager.doorKiller;
        var old = gm;
        Assert.Equal(gm.instancedDoors[1].name, killer + "(Clone)");
        Assert.NotEqual(first, gm.instancedDoors[1].name);
        Press(KeyCode.Escape);
        // The first Escape on the game-over screen keeps that state.
        Assert.Equal(GameManager.State.GameOver, gm.currentState);
        Host.Run(1f);
        Press(KeyCode.Escape);
        Host.Run(1f);
        // The second Escape, a second later, reloads the scene, so the rebuilt scene holds a new
        // GameManager.
        Assert.NotSame(old, gm);
        gm.StartGame();
        Assert.Equal(killer + "(Clone)", gm.instancedDoors[0].name);
    }

    [Fact]
    public void TutorialWalksItsDoorsLogsTheEndAndReloads()
    {
        var old = gm;
        gm.ActivateTutorial();
        Assert.True(gm.tutorial.IsOpen);
        DoorManager Door(int i) { return gm.instantiatedTutorialDoors[i].GetComponent<DoorManager>(); }
        Assert.Equal(Door(0).cameraPlace.position, cart.position);
        Assert.True(Door(0).tutorialUI.activeSelf);
        Turn(Door(0));
        // 2.5 seconds let the cart travel on to the next tutorial door's camera place.
        Host.Run(2.5f);
        Assert.Equal(Door(1).cameraPlace.position, cart.position);
        Assert.True(Door(1).tutorialUI.activeSelf);
        Turn(Door(1));
        Host.Run(2.5f);
        Assert.True(gm.goodJob_image.activeSelf);
        // Four more seconds after "good job" end in a scene reload.
        Host.Run(4f);
        Assert.NotSame(old, gm);
        Assert.Contains("\"IsTutorial\":true", Analytics());
    }

    [Fact]
    public void TheTitleDemoOpensDoorsUntilPlayStarts()
    {
        // During the title demo the cart camera is off and the demo camera shows the doors.
        Assert.False(cart.GetComponentInChildren<Camera>().enabled);
        DoorManager door = demo.doors[0].GetComponent<DoorManager>();
        Assert.True(Host.RunUntil(() => door.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open"), 5f));
        Assert.True(door.controllers[0].turned);
        // After 4.2 more seconds the handle is reset and the door has moved on to z 6.
        Host.Run(4.2f);
        Assert.False(door.controllers[0].turned);
        Assert.Equal(6f, door.transform.position.z);
        gm.StartGame();
        Assert.False(demo.doors[0].activeSelf);
        Assert.Same(cart.GetComponentInChildren<Camera>(), Camera.main);
    }

    [Fact]
    public void MenusAndTheBackKey()
    {
        gm.ShowSettings();
        Assert.True(gm.settings.IsOpen);
        Press(KeyCode.Escape);
        Assert.True(gm.title.IsOpen);
        gm.ShowInfo();
        Assert.Equal(1, PlayerPrefs.GetInt("DN_infoSeen"));
        Press(KeyCode.Escape);
        Assert.Equal(GameManager.State.Title, gm.currentState);

        gm.StartGame();
        var music = DoorNinjaBGMManager.instance.music;
        Press(KeyCode.Escape);
        Assert.True(gm.pause.IsOpen);
        // Pausing sets timeScale to 0.0001, not zero, and stops the music; the next Escape
        // restores 1 and resumes it.
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.False(music.isPlaying);
        Press(KeyCode.Escape);
        Assert.True(gm.inGame.IsOpen);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        var old = gm;
        gm.PauseGame();
        // Restarting from pause reloads the scene and leaves timeScale at 1.
        gm.RestartGame();
        Host.Run(1f);
        Assert.NotSame(old, gm);
        Assert.Equal(1f, Time.timeScale);

        // Escape at the title leaves the game for the "Terminal" scene.
        Press(KeyCode.Escape);
        Host.Run(2f);
        Assert.Equal("Terminal", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheUIStateTableSetsStateScreenAndMusicVolume()
    {
        ui.SetTrigger("Settings");
        // A single frame is enough for entering the state to apply its game state, screen and
        // music volume.
        Host.Frame();
        Assert.Equal(GameManager.State.Settings, gm.currentState);
        Assert.True(gm.settings.IsOpen);
        Assert.Equal(0.5f, DoorNinjaBGMManager.instance.music.volume);
        ui.SetTrigger("Back");
        Host.Frame();
        Assert.True(gm.title.IsOpen);
    }
}
