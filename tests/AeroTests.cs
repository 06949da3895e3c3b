// The evacuation game's jobs: the version menu, instructions and level pick, tap to correct, results, fail, pause
// and the sound toggles.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each case reaches its scene the way the game does: menus through SceneManager.LoadScene and a
/// frame, play through AeroScene.Play, with the AeroScene handler hooked in by the constructor.
/// Host.Run and Host.RunUntil then move the game on, and outcomes are read back from PlayerPrefs,
/// UI texts and objects found by path, and the static SimulationManager instance. Game-canvas
/// buttons are pressed with Click, menu buttons by calling AeroMenu's handlers directly, keys with
/// Press. Loads waits for a scene change started inside a frame.
/// </summary>
public class AeroTests : GameTest
{
    const AeroLevelChoice.AeroGameVersion Luggage = AeroLevelChoice.AeroGameVersion.Luggage;
    const AeroLevelChoice.AeroGameVersion LifeVest = AeroLevelChoice.AeroGameVersion.LifeVest;

    /// <summary>
    /// xUnit makes a new instance per test, so the scene handler is hooked before each one.
    /// </summary>
    public AeroTests() { AeroScene.HostScenes(); }

    static AeroMenu Menu(string scene)
    {
        // Outside a frame the menu is built inside LoadScene; the frame lets it run before
        // AeroMenu is looked up.
        SceneManager.LoadScene(scene);
        Host.Frame();
        return Object.FindObjectOfType<AeroMenu>();
    }

    static Transform UI(string path) { return Object.FindObjectOfType<AeroUI>().transform.Find(path); }

    static string Text(Transform t, string path) { return t.Find(path).GetComponent<Text>().text; }

    static bool On(Transform t, string path) { return t.Find(path).gameObject.activeSelf; }

    static bool Star(Transform t, string path) { return t.Find(path).GetComponent<Image>().sprite == AeroScene.FullStar; }

    /// <summary>
    /// True once the active scene carries that name, with 3 as RunUntil's limit.
    /// </summary>
    static bool Loads(string scene) { return Host.RunUntil(() => SceneManager.GetActiveScene().name == scene, 3f); }

    /// <summary>A button of the game canvas: it becomes the selection, then ButtonClicked runs.</summary>
    static void Click(string button)
    {
        // No real button is needed: ButtonClicked works from the current selection, here a new
        // object carrying only the button's name.
        EventSystem.current.SetSelectedGameObject(new GameObject(button));
        Object.FindObjectOfType<AeroUI>().ButtonClicked();
    }

    [Fact]
    public void VersionMenuShowsProgressAndExitsToTerminal()
    {
        // Level scores 1000 and 500 should add up to the 1500 best on the main panel; with
        // InstructionsRead set, PlayButtonClicked opens the level panel rather than the
        // instructions.
        PlayerPrefs.SetInt("AeroSimsLuggageLevel0Score", 1000);
        PlayerPrefs.SetInt("AeroSimsLuggageLevel1Score", 500);
        PlayerPrefs.SetInt("AeroSimsLuggageLevel0Star1", 1);
        PlayerPrefs.SetInt("AeroSimsLuggageLevel0Star3", 1);
        PlayerPrefs.SetInt("AeroSimsLuggage_InstructionsRead", 1);
        AeroMenu menu = Menu("AeroSimsLuggageMenu");
        Assert.Equal("1500", Text(menu.transform, "MainPanel/BestLabel/Value"));
        menu.PlayButtonClicked();
        Transform level0 = menu.transform.Find("LevelPanel/Button0"), level1 = menu.transform.Find("LevelPanel/Button1");
        // Star3 holds the full sprite and Star2 does not; Star1 is only checked for being shown.
        Assert.True(Star(level0, "Star3") && !Star(level0, "Star2") && On(level0, "Star1"));
        Assert.Equal("1000", Text(level0, "Score"));
        Assert.True(level1.GetComponent<Button>().interactable && !On(level1, "Lock"));
        // Button1, after a scored level 0, is open and unlocked; Button2 stays shut.
        Assert.False(menu.transform.Find("LevelPanel/Button2").GetComponent<Button>().interactable);

        // The first Escape goes from the level panel back to MainPanel, the second leaves for
        // Terminal.
        Press(KeyCode.Escape);
        Assert.True(On(menu.transform, "MainPanel"));
        Press(KeyCode.Escape);
        Assert.True(Loads("Terminal"));
    }

    [Fact]
    public void InstructionsLeadToLevelZeroAsATutorial()
    {
        AeroMenu menu = Menu("AeroSimsLuggageMenu");
        menu.PlayButtonClicked();
        Transform instructions = menu.transform.Find("InstructionPanel");
        Assert.True(On(menu.transform, "InstructionPanel"));
        // Three Next presses walk IPanel0 to IPanel3, where PlayButton replaces NextButton; the
        // fourth call then starts the game.
        for (int i = 0; i < 3; i++) menu.NextButtonClicked();
        Assert.True(On(instructions, "IPanel3") && !On(instructions, "IPanel2"));
        Assert.True(On(instructions, "PlayButton") && !On(instructions, "NextButton"));
        menu.NextButtonClicked();
        Assert.Equal(1, PlayerPrefs.GetInt("AeroSimsLuggage_InstructionsRead"));
        Assert.True(Loads("AeroSimsLuggage"));
        Host.Frame();
        var choice = GameObject.Find("AeroLevelChoice(Clone)").GetComponent<AeroLevelChoice>();
        // Entering from the instructions marks the run as a tutorial on level 0.
        Assert.True(choice.preceededByTutorial);
        Assert.Equal(0, SimulationManager.simulationManagerInstance.chosenLevel);
    }

    [Fact]
    public void AnUnlockedLevelButtonStartsThatLevel()
    {
        AeroMenu menu = Menu("AeroSimsLifeVestMenu");
        // The selected object tells LevelButtonClicked which level: Button7 of the LifeVest menu
        // gives level 7 on water.
        EventSystem.current.SetSelectedGameObject(menu.transform.Find("LevelPanel/Button7").gameObject);
        menu.LevelButtonClicked();
        Assert.True(Loads("AeroSimsLifeVest"));
        Host.Frame();
        Assert.Equal(7, SimulationManager.simulationManagerInstance.chosenLevel);
        Assert.Equal(LifeVest, SimulationManager.simulationManagerInstance.gameVersion);
        Assert.True(SimulationManager.simulationManagerInstance.evacuationIsOnWater);
    }

    [Fact]
    public void TappingAPassengerWithABagMakesThemDropIt()
    {
        SimulationManager sim = AeroScene.Play(Luggage, 4);
        Passenger p = sim.passengers[0];
        // Waits for passenger 0 to take a bag; tapping then switches them to dropping it and marks
        // the choice as the user's.
        Assert.True(Host.RunUntil(() => p.hasLuggage, 20f));
        p.GetComponent<AeroPassengerClick>().OnPointerClick(null);
        Assert.Equal("ExitPlane_DropLuggage", p.mainBehavior.behaviorName);
        Assert.True(p.userSet);
        Host.Run(0.5f);
        // After Host.Run(0.5f) the dropped bag is a LuggageFlashAndDestroy without its click
        // handler, below the floor, and gone within 2 more.
        LuggageFlashAndDestroy bag = Object.FindObjectOfType<LuggageFlashAndDestroy>();
        Assert.False(p.hasLuggage);
        Assert.Null(bag.GetComponent<AeroLuggageClick>());
        Assert.True(bag.transform.position.y < 0f);
        Assert.True(Host.RunUntil(() => !bag, 2f));
        Assert.True(Host.RunUntil(() => sim.gameCompleted, 40f));
        // Level 4 still ends with 2 bags counted out after this one was dropped.
        Assert.Equal(2, sim.exitLuggages);
    }

    [Fact]
    public void TappingAPassengerWithoutAVestSendsThemBackForIt()
    {
        SimulationManager sim = AeroScene.Play(LifeVest, 4);
        Passenger p = sim.passengers[4];
        // Waits until passenger 4 is leaving without a vest and is off the seat block; tapping the
        // sprite over their head sends them back to ExitPlane until they wear one.
        Assert.True(Host.RunUntil(() => p.mainBehavior.behaviorName == "ExitPlane_NoLifeVest" && !p.IsOnSeatBlock(), 20f));
        p.GetComponentInChildren<AeroSpriteClick>().OnPointerClick(null);
        Assert.Equal("ExitPlane", p.mainBehavior.behaviorName);
        Assert.True(Host.RunUntil(() => p.hasLifeVest, 10f));
        Assert.True(Host.RunUntil(() => sim.gameCompleted, 40f));
        Assert.Equal(0, sim.missingLifeVests);
    }

    [Fact]
    public void FinishingShowsResultsCountsCoinsAndGoesOn()
    {
        PlayerPrefs.SetInt("AeroSimsLuggageLevel0Score", 700);
        SimulationManager sim = AeroScene.Play(Luggage, 4);
        Assert.True(Host.RunUntil(() => sim.gameCompleted, 60f));
        int score = PlayerPrefs.GetInt("AeroSimsLuggageLevel4Score");
        Transform results = UI("ResultPanel");
        Assert.Equal(score.ToString(), Text(results, "FinalScoreText"));
        Assert.Equal((700 + score).ToString(), Text(results, "Background/BestLabel/Value"));
        Assert.Equal("3 passengers exited with luggage", Text(results, "LuggagesText"));
        Assert.True(Star(results, "Star3") && !Star(results, "Star2"));
        Assert.False(UI("FailPanel").gameObject.activeSelf);

        // Worked example: a score of 1000 gives 1000 / 50 = 20, over 5/3 + 1 ≈ 2.667 gives 7.5,
        // cut to 7 coins; the best label adds the stored level 0 score of 700.
        int reward = (int)(score / 50f / (5 / 3f + 1));
        // Host.Run(4f) gives the reward time to be counted into Coins.
        Host.Run(4f);
        Assert.Equal(2000 + reward, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(reward.ToString(), Text(results, "Reward/RewardNum"));

        // Next loads a new play scene for level 5; Exit there returns to the Luggage menu.
        Click("NextButton");
        Assert.True(Host.RunUntil(() => SimulationManager.simulationManagerInstance != sim, 3f));
        Host.Frame();
        Assert.Equal(5, SimulationManager.simulationManagerInstance.chosenLevel);
        Click("ExitButton");
        Assert.True(Loads("AeroSimsLuggageMenu"));
    }

    [Fact]
    public void TimeUpShowsTheFailPanelStopsTheClockAndRetries()
    {
        SimulationManager sim = AeroScene.Play(Luggage, 0);
        // The clock is set 0.01 short of 120 so the next 0.1 of run passes it on level 0.
        sim.secondsElapsed = 119.99f;
        Host.Run(0.1f);
        Assert.Equal("Time's up!", Text(UI("FailPanel"), "FailMotivationText"));
        Assert.Equal(0f, Time.timeScale);
        // With time scale 0 the clock holds through a further run.
        float clock = sim.secondsElapsed;
        Host.Run(1f);
        Assert.Equal(clock, sim.secondsElapsed);
        Assert.Contains("AeroSimLuggageSession", Analytics());

        // Retry puts the time scale back to 1 and builds a new manager.
        Click("RetryButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Host.RunUntil(() => SimulationManager.simulationManagerInstance != sim, 3f));
    }

    [Fact]
    public void FiveBagsOutFailTheLevelWithoutStars()
    {
        // Level 9 ends with 5 bags out and one passenger left, which fails with the bag count in
        // the message and leaves Star1 unset.
        SimulationManager sim = AeroScene.Play(Luggage, 9);
        Assert.True(Host.RunUntil(() => sim.gameCompleted, 60f));
        Assert.Equal(5, sim.exitLuggages);
        Assert.Single(sim.passengersToEvacuate);
        Assert.Equal("5 passengers exited with luggage!", Text(UI("FailPanel"), "FailMotivationText"));
        Assert.Equal(0, PlayerPrefs.GetInt("AeroSimsLuggageLevel9Star1"));
    }

    [Fact]
    public void ReachingAnErrorLimitWithTheLastExitIsOnlyAFail()
    {
        SimulationManager sim = AeroScene.Play(Luggage, 0);
        // Emptying the list and reaching 5 bags in the same frame finishes and fails at once; only
        // the fail panel shows.
        sim.passengersToEvacuate.Clear();
        sim.exitLuggages = 5;
        Host.Frame();
        Assert.True(UI("FailPanel").gameObject.activeSelf);
        Assert.False(UI("ResultPanel").gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("AeroSimsLuggageLevel0Star1"));
    }

    [Fact]
    public void PauseResumeAndQuitMidLevel()
    {
        SimulationManager sim = AeroScene.Play(Luggage, 0);
        Host.Run(1f);
        // The button pauses and stops time; Escape then resumes, Escape again pauses, and Exit
        // while paused logs UserExit and returns to the menu.
        Click("PauseButton");
        Assert.True(sim.gamePaused && UI("PausePanel").gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Press(KeyCode.Escape);
        Assert.False(sim.gamePaused || UI("PausePanel").gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Press(KeyCode.Escape);
        Assert.True(sim.gamePaused);
        Click("ExitButton");
        Assert.Contains("\"UserExit\":1", Analytics());
        Assert.True(Loads("AeroSimsLuggageMenu"));
    }

    [Fact]
    public void MusicAndSoundToggles()
    {
        AeroScene.Play(Luggage, 0);
        AeroSoundManager sound = AeroSoundManager.instance;
        // The play scene builds no music image or off sprite, so they are supplied before
        // toggling.
        sound.musicImage = new GameObject().AddComponent<Image>();
        sound.musicOffSprite = new Sprite();
        Click("BGMButton");
        Click("SFXButton");
        Assert.False(sound.bgmActive || sound.sfxActive);
        Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("bgmActive"), PlayerPrefs.GetInt("sfxActive") });
        Assert.Same(sound.musicOffSprite, sound.musicImage.sprite);
        // -80 is the level the manager sets on the mixer for a muted channel, and the selection is
        // cleared after the toggle.
        AeroScene.mixer.GetFloat("EffectsVolume", out float effects);
        Assert.Equal(-80f, effects);
        Assert.Null(EventSystem.current.currentSelectedGameObject);

        // The mixer is shared across scenes, so a music volume of 0 set here reaches the menu; the
        // stored off setting wins and puts music back to -80.
        AeroScene.mixer.SetFloat("MusicVolume", 0f);
        Menu("AeroSimsLuggageMenu");
        Assert.False(AeroSoundManager.instance.bgmActive);
        AeroScene.mixer.GetFloat("MusicVolume", out float music);
        Assert.Equal(-80f, music);
    }
}
