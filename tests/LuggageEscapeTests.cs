// The luggage-escape mini-game's jobs: play (corrections, errors, lives, game over) and the menus; then the
// passengers on the seats and those who stand still.
using System.IO;
using System.Linq;
using LuggageEscape;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the luggage-escape scene through whole rounds and checks scores, error counts, menus and
/// scene changes. The constructor hooks Build to the scene's load, loads the scene and keeps the
/// GameManager that Build made. Each fact changes that manager's wave and chance fields before
/// PlayGame, so the field values set in Build only hold where a fact leaves them alone. Tap sends
/// the only input, a press and a release at a world point. Walking counts the passengers that are
/// active at that moment.
/// </summary>
public class LuggageEscapeTests : GameTest
{
    /// <summary>
    /// Belongs to the first loaded scene; after RestartGame it no longer equals
    /// GameManager.instance, so later calls must go through the instance.
    /// </summary>
    GameManager gm;

    public LuggageEscapeTests()
    {
        // Subscribed before LoadScene so that Build runs on this load and on the reload after
        // RestartGame; the name check keeps it from building into other scenes, such as Terminal
        // after QuitGame.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "LuggageEscape") Build(); };
        Object.Instantiate(Resources.Load("ASWLogger"));
        SceneManager.LoadScene("LuggageEscape");
        // LoadScene finishes on a later frame, so one frame must pass before GameManager.instance
        // is read.
        Host.Frame();
        gm = GameManager.instance;
    }

    /// <summary>The scene: an aisle from z 10 to the exit at 0, seen from above; waves of 3, each with a bag.</summary>
    static void Build()
    {
        GameObject cam = Obj("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 12f, 5f);
        cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

        var moves = new RuntimeAnimatorController().AddState("Walk").AddState("JumpOnSeats").AddTransition(null, "JumpOnSeats", "JumpOnSeats").AddTransition(null, "Walk", "RunAway");
        moves["JumpOnSeats"].velocity = Vector3.forward;
        GameObject passenger = Host.Prefab("Passenger");
        passenger.tag = "LuggageRunaway";
        // Layer 20 matches runawayMask (1 << 20); the case's layer 18 matches luggageMask (1 << 18
        // = 262144), so taps on the bag and on its carrier can be told apart.
        passenger.layer = 20;
        passenger.AddComponent<Rigidbody>().isKinematic = true;
        var body = passenger.AddComponent<CapsuleCollider>();
        body.center = Vector3.up;
        body.radius = 0.3f;
        passenger.AddComponent<Animator>().runtimeAnimatorController = moves;
        passenger.AddComponent<NavMeshAgent>();
        passenger.AddComponent<LE_characterSpeedManager>().tpc = passenger.AddComponent<ThirdPersonCharacter>();
        passenger.AddComponent<SkinnedMeshRenderer>();
        var dress = passenger.AddComponent<LE_DressUp>();
        dress.dresses = new Texture[] { new Texture2D() };
        passenger.AddComponent<MyAICharacterControl>().colorization = dress;
        var ik = passenger.AddComponent<IKControl>();
        // Places hand and over-head points as children at fixed local offsets on the passenger.
        Transform Slot(string name, float x, float y) { var t = Obj(name, passenger.transform).transform; t.localPosition = new Vector3(x, y, 0f); return t; }
        ik.objPosRightHand = Slot("RightHand", 0.3f, 0.8f);
        ik.objPosLeftHand = Slot("LeftHand", -0.3f, 0.8f);
        ik.objPosOverHead = Slot("OverHead", 0f, 2.2f);
        passenger.AddComponent<ComponentCollector>();

        GameObject bag = Host.Prefab("Bag");
        bag.AddComponent<Rigidbody>().isKinematic = true;
        bag.AddComponent<Visibility>();
        var carriage = bag.AddComponent<LuggageCarriage>();
        // All three grip points are the bag's own transform.
        carriage.handleSide = carriage.leftHandTop = carriage.rightHandTop = bag.transform;
        GameObject box = Obj("Case", bag.transform, typeof(BoxCollider), typeof(MeshRenderer));
        box.layer = 18;
        box.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;

        // A trigger 6 wide and 6 tall at the origin; passengers start at z 10 and walk toward it.
        GameObject exit = Obj("Exit", null, typeof(BoxCollider), typeof(LE_DestroyCharacters));
        exit.GetComponent<BoxCollider>().isTrigger = true;
        exit.GetComponent<BoxCollider>().size = new Vector3(6f, 6f, 1f);

        GameObject game = Obj("Game", null, typeof(GameManager), typeof(ScoreManager), typeof(ObjectPooler), typeof(ManageControls), typeof(LE_ManageAudio), typeof(LE_BGMManager));
        Transform g = game.transform;
        var pooler = game.GetComponent<ObjectPooler>();
        pooler.passengerPrefab = passenger;
        pooler.luggagePrefab = bag;
        var controls = game.GetComponent<ManageControls>();
        controls.luggageMask = 1 << 18;
        controls.runawayMask = 1 << 20;
        controls.seatRunawayMask = 1 << 21;
        controls.stillRunawayMask = 1 << 22;
        controls.targets = new[] { exit.transform };
        var sfx = game.GetComponent<LE_ManageAudio>();
        sfx.sfxIcons = new Image[0];
        sfx.sfxLabels = new Text[0];
        sfx.success = Sound("Success", g);
        sfx.waveApproaching = Sound("Wave", g);
        var bgm = game.GetComponent<LE_BGMManager>();
        bgm.bgmIcons = new Image[0];
        bgm.bgmLabels = new Text[0];
        bgm.music = Sound("Music", g);
        var gm = game.GetComponent<GameManager>();
        gm.start = Obj("Start", g).transform;
        gm.start.position = new Vector3(0f, 0f, 10f);
        gm.start.rotation = Quaternion.Euler(0f, 180f, 0f);
        // The manager shares one targets array with the controls, so both aim at the same exit.
        gm.targets = controls.targets;
        gm.passengersPerWave = 3;
        // Each fact sees a single wave unless it shortens this; its passengers still come one at a
        // time, so Walking().Single() holds half a second in.
        gm.waveInterval = 100f;
        // With both runaway chances 0 and luggage chance 1, each passenger carries a bag unless a
        // fact changes these.
        gm.seatRunawayChance = gm.stillRunawayChance = 0f;
        gm.luggageChance = 1f;
        gm.waveLights = new[] { Add<LE_Colorize>("WaveLight", g) };
        gm.waveLights[0].gameObject.AddComponent<MeshRenderer>();

        GameObject canvas = Obj("Canvas", null, typeof(LE_ManageUI));
        Transform c = canvas.transform;
        var ui = canvas.GetComponent<LE_ManageUI>();
        LuggageEscape.Screen Menu(string name) { return Add<LuggageEscape.Screen>(name, c); }
        ui.startMenu = Menu("Title");
        gm.pause = Menu("Pause");
        gm.inGame = Menu("InGame");
        gm.gameOver = Menu("GameOver");
        // Three lives, matching the three errors that end a round in the first fact.
        ui.lives = Enumerable.Range(0, 3).Select(i => Obj("Life", gm.inGame.transform, typeof(RectTransform), typeof(LE_CanvasFader)).GetComponent<LE_CanvasFader>()).ToArray();
        ui.pauseButton = Obj("PauseButton", c);
        ui.errorCrossPrefab = Host.Prefab("Cross");
        ui.errorCrossPrefab.AddComponent<ShowErrorCross>();
        ui.gameOverMessage = Add<Text>("GameOverMessage", c);
        game.GetComponent<ScoreManager>().scoreDuringGame = Add<Text>("Score", gm.inGame.transform);
        // The passenger and bag templates are left out; they are only handed to the pooler.
        foreach (GameObject root in new[] { cam, exit, game, canvas }) root.SetActive(true);
    }

    /// <summary>
    /// The press and the release fall on separate frames, so the game sees a down and then an up.
    /// </summary>
    static void Tap(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        Host.Mouse(p, 0, true);
        Host.Frame();
        Host.Mouse(p, 0, false);
        Host.Frame();
    }

    static MyAICharacterControl[] Walking()
    {
        // FindObjectsOfType skips inactive objects, so passengers returned to the pool are not
        // counted.
        return Object.FindObjectsOfType<MyAICharacterControl>();
    }

    [Fact]
    public void TapsCorrectOrErrAndTheThirdErrorEndsTheRound()
    {
        gm.PlayGame();
        Assert.True(gm.inGame.IsOpen);
        Host.Run(0.5f);
        MyAICharacterControl first = Walking().Single();
        Assert.True(first.hasLuggage);
        // Waits until the first carrier is within 1.2 of the exit.
        Assert.True(Host.RunUntil(() => first.transform.position.z < 1.2f, 10f));
        Transform bag = first.GetComponentInChildren<LuggageCarriage>().transform;
        // Tapping the bag scores 100 and drops it: it is unparented and falls under physics.
        Tap(bag.position);
        Assert.Equal(100, ScoreManager.instance.score);
        Assert.False(first.hasLuggage);
        Assert.Null(bag.parent);
        Assert.False(bag.GetComponent<Rigidbody>().isKinematic);
        // This passenger no longer has a bag, so the tap counts as an error.
        Tap(first.transform.position + Vector3.up);
        Assert.Equal(1, ScoreManager.instance.correctPassengersErrors);
        // It reaches the exit and is put away, and the score goes from 100 to 110.
        Host.Run(0.7f);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(110, ScoreManager.instance.score);
        Assert.True(bag.gameObject.activeSelf);

        // The other two leave with their bags, giving 2 luggage errors; with the tap error that
        // makes the third error, which ends the round.
        Assert.True(Host.RunUntil(() => gm.currentState == GameManager.State.GameOver, 20f));
        Assert.Equal(2, ScoreManager.instance.passengersWithLuggageErrors);
        Assert.False(bag.gameObject.activeSelf);
        // The game-over menu opens only after a delay.
        Host.Run(2.5f);
        Assert.True(gm.gameOver.IsOpen);
        Assert.Equal("A passenger evacuated still carrying his luggage!", LE_ManageUI.instance.gameOverMessage.text);
        Assert.Equal(2011, CoinsManager.Coins);
        Assert.Contains("\"RightPersonError\":1,\"LuggagePersonError\":2,\"StopPersonError\":0,\"JumpingPersonError\":0,\"CorrectedPersons\":1,\"Score\":110", Analytics());
    }

    [Fact]
    public void PauseResumeRestartAndQuit()
    {
        gm.PlayGame();
        Host.Run(0.5f);
        gm.PauseGame();
        Assert.True(gm.pause.IsOpen);
        // Pausing slows time to 0.0001 instead of stopping it, so over 1 s the walker moves less
        // than 0.01.
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.False(LE_BGMManager.instance.music.isPlaying);
        Transform walker = Walking().Single().transform;
        float z = walker.position.z;
        Host.Run(1f);
        Assert.Equal(z, walker.position.z, 2);
        gm.ResumeGame();
        Assert.Equal(GameManager.State.Game, gm.currentState);
        Assert.True(gm.inGame.IsOpen);
        Assert.True(LE_BGMManager.instance.music.isPlaying);
        Host.Run(0.5f);
        // After resuming, half a second moves it at least 0.3 closer to the exit.
        Assert.True(walker.position.z < z - 0.3f);

        gm.PauseGame();
        gm.RestartGame();
        // Restarting reloads the scene, and Build makes a new manager.
        Assert.NotSame(gm, GameManager.instance);
        Assert.Contains("\"UserRestart\":1", Analytics());
        Host.Frame();
        Assert.True(LE_ManageUI.instance.startMenu.IsOpen);
        GameManager.instance.QuitGame();
        // Quitting loads the Terminal scene after a delay of less than 2 s.
        Host.Run(2f);
        Assert.Equal("Terminal", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ATappedSeatRunawayJumpsDownAndAnUntappedOneLeavesAsAnError()
    {
        gm.seatRunawayChance = 1f;
        gm.passengersPerWave = 2;
        gm.PlayGame();
        Host.Run(0.5f);
        // With the seat chance at 1, the first passenger is a seat runaway.
        MyAICharacterControl seat = Walking().Single();
        Assert.Equal("SeatRunaway", seat.tag);
        Tap(seat.transform.position);
        Assert.Equal(100, ScoreManager.instance.score);
        Host.Run(1f);
        // One second after the tap it has become an ordinary runaway on layer 20, walking at speed
        // 1.
        Assert.Equal("LuggageRunaway", seat.tag);
        Assert.Equal(20, seat.gameObject.layer);
        Assert.Equal(1f, seat.walkingSpeed);
        // The second passenger of the wave is never tapped and leaves as a jumping error.
        Assert.True(Host.RunUntil(() => ScoreManager.instance.jumpingPassengersErrors == 1, 15f));
    }

    [Fact]
    public void AStillRunawayMustBeTappedWithinFiveSeconds()
    {
        gm.luggageChance = 0f;
        gm.stillRunawayChance = 1f;
        gm.passengersPerWave = 2;
        gm.PlayGame();
        Host.Run(0.5f);
        MyAICharacterControl still = Walking().Single();
        // Layer 22 matches stillRunawayMask.
        Assert.Equal(22, still.gameObject.layer);
        Tap(still.transform.position + Vector3.up);
        Assert.Equal(100, ScoreManager.instance.score);
        Assert.True(still.free);
        // The untapped second passenger gives the only still error within 6 s, about five seconds
        // after it appears.
        Host.Run(6f);
        Assert.Equal(1, ScoreManager.instance.stillPassengersErrors);
        Assert.All(Walking(), p => Assert.Equal(1f, p.walkingSpeed));
    }

    [Fact]
    public void LaterWavesWalkFasterPooledPassengersTakeNewRolesAndNoneIsSentAfterGameOver()
    {
        gm.luggageChance = 0f;
        gm.passengersPerWave = 1;
        gm.waveInterval = 1f;
        gm.PlayGame();
        Host.Run(0.5f);
        MyAICharacterControl first = Walking().Single();
        // A one-second interval with one passenger per wave brings a second wave quickly; it
        // should walk faster than the first.
        Assert.True(Host.RunUntil(() => Walking().Length == 2, 5f));
        Host.Run(0.5f);
        MyAICharacterControl second = Walking().Single(p => p != first);
        Assert.True(second.agent.speed > first.agent.speed);

        // Once the first passenger leaves and goes back to the pool, raising the seat chance makes
        // its next use a seat runaway.
        Assert.True(Host.RunUntil(() => !first.gameObject.activeSelf, 15f));
        gm.seatRunawayChance = 1f;
        Assert.True(Host.RunUntil(() => first.gameObject.activeSelf, 5f));
        Host.Run(1f);
        Assert.True(first.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("JumpOnSeats"));

        // A long wave, still being sent when the round ends.
        gm.passengersPerWave = 100;
        // Ends the round at once while the 100-passenger wave is still being sent; no passenger
        // may appear in the next 5 s.
        gm.GameOver(0f);
        MyAICharacterControl[] walking = Walking();
        Assert.False(Host.RunUntil(() => Walking().Except(walking).Any(), 5f));
    }
}
