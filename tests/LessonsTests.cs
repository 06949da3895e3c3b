// The safety lessons: the lesson builder, the rule-driven coach from the welcome to the reward, the hands-on
// steps, the lesson menu and the exits practice. The host builds the LessonBuilder scene and a lesson scene.
using System.IO;
using RogoDigital.Lipsync;
using UIManager;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LessonsTests : GameTest, System.IDisposable
{
    bool lessonScenes = true;
    SafetyTourMenuManager menu;
    Text subtitle;
    SkinnedMeshRenderer face;
    VirtualAgent coach;

    public LessonsTests()
    {
        AIInitialSettings.initialized = false;
        Host.Register("LipSyncFiles/English/Empty", new LipSyncData());
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "LessonBuilder")
                Activate(Obj("AIInitialSettings", null, typeof(AIInitialSettings)), Obj("Builder", null, typeof(SafetyCoachLessonBuilder)));
            else if (scene.name != "Terminal" && lessonScenes)
                BuildLesson();
        };
    }

    /// <summary>The world is dropped without OnDestroy, so the lesson's drag listeners are dropped here.</summary>
    public new void Dispose()
    {
        typeof(Move3DObject).GetField("OnChangeInteractionState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        base.Dispose();
    }

    static void Activate(params GameObject[] roots)
    {
        foreach (GameObject root in roots) root.SetActive(true);
    }

    static Text Label(string name, Transform parent) { return Obj(name, parent, typeof(Text)).GetComponent<Text>(); }

    /// <summary>The lesson scene: camera and its places, the coach, the rule engine and the lesson menu.</summary>
    void BuildLesson()
    {
        GameObject camera = Obj("Main Camera", null, typeof(Camera), typeof(CameraController), typeof(Move3DObject));
        camera.tag = "MainCamera";
        GameObject places = Obj("CameraPlaces", null);
        Obj("Default", places.transform, typeof(CameraPlace)).transform.position = new Vector3(0f, 1.5f, -3f);
        Obj("Interaction", places.transform, typeof(CameraPlace)).transform.position = new Vector3(0f, 1.2f, -1.5f);

        GameObject crew = Obj("Crew", null);
        GameObject agent = Obj("Coach", crew.transform, typeof(Animator), typeof(AudioSource), typeof(SoundAnalyzer), typeof(SightManager));
        face = Obj("Body", agent.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        agent.GetComponent<AudioSource>().playOnAwake = false;
        agent.GetComponent<SightManager>().skinMesh = face;
        var expressions = agent.AddComponent<FacialExpressions>();
        expressions.skinnedMesh = face;
        expressions.emotions = new FacialExpressions.Emotion[6];
        for (int i = 0; i < 6; i++) expressions.emotions[i].blendShapeNum = i == 0 ? -1 : i;
        expressions.traitEmotionBlendShapes = new int[1];
        expressions.talkWrinkles = new FacialExpressions.TalkWrinkle[0];
        agent.AddComponent<CommunicationManager>();
        agent.AddComponent<GenericInteractionManager>();
        coach = agent.AddComponent<VirtualAgent>();
        coach.audioObjects = Obj("Sounds", agent.transform, typeof(AudioSource)).GetComponent<AudioSource>();

        GameObject ai = Obj("RuleEngine", null, typeof(RuleEngineAI), typeof(StandardProceduresManager));
        ai.GetComponent<StandardProceduresManager>().maleCoach = agent;

        GameObject canvas = Obj("Canvas", null, typeof(AudioSource), typeof(SafetyTourMenuManager));
        menu = canvas.GetComponent<SafetyTourMenuManager>();
        menu.safetyCoachMixer = new AudioMixer();
        Menu NewMenu(string name, Transform parent) { return Obj(name, parent, typeof(Menu)).GetComponent<Menu>(); }
        menu.retryOrContinueMenu = NewMenu("RetryOrContinue", canvas.transform);
        Transform next = Obj("Continue", menu.retryOrContinueMenu.transform).transform;
        Label("Text", next);
        Obj("Image", next, typeof(RectTransform), typeof(Image));
        menu.repeatWhyOrTryMenu = NewMenu("RepeatWhyOrTry", canvas.transform);
        menu.rewardScreenMenu = NewMenu("RewardMenu", Obj("Interface", canvas.transform).transform);
        Label("RewardNum", Obj("Reward", menu.rewardScreenMenu.transform).transform);
        Label("MotivationText", menu.rewardScreenMenu.transform);
        Obj("Bonus", menu.rewardScreenMenu.transform);
        menu.hintAnimator = Obj("Hint", canvas.transform, typeof(Animator)).GetComponent<Animator>();
        menu.hintButton = Obj("HintButton", canvas.transform, typeof(Button)).GetComponent<Button>();
        menu.numTrialText = Label("NumTrial", Obj("Trials", canvas.transform).transform);
        menu.pauseButton = Obj("PauseButton", canvas.transform);
        menu.pausePanel = Obj("PausePanel", canvas.transform);
        menu.pausePanel.SetActive(false);
        GameObject subtitles = Obj("Subtitles", null, typeof(Image), typeof(SubtitleManager));
        subtitle = Label("SubtitleText", subtitles.transform);

        Activate(camera, places, canvas, subtitles, crew, ai);
    }

    /// <summary>Chooses the lesson in the Terminal's settings and loads the lesson builder.</summary>
    void StartLesson(string procedure, string aircraft = "", float hintStrategy = 0f)
    {
        if (!SafetyCoachLessonSettings.instance) Object.Instantiate(Resources.Load("SafetyCoachLessonSettings"));
        SafetyCoachLessonSettings.instance.procedure = procedure;
        SafetyCoachLessonSettings.instance.aircraft = aircraft;
        SafetyCoachLessonSettings.instance.demonstratorGender = "Male";
        SceneManager.LoadScene("LessonBuilder");
        GameObject.Find("AIInitialSettings").GetComponent<AIInitialSettings>().strategyPercentages[1] = hintStrategy;
        Host.Run(1.1f);
    }

    /// <summary>Runs until the demonstration ends with the repeat, why or try question.</summary>
    void WaitForQuestion()
    {
        Assert.True(Host.RunUntil(() => menu.repeatWhyOrTryMenu.IsOpen, 30f));
    }

    /// <summary>The user does the trial's steps, each right or wrong.</summary>
    void Trial(params bool[] wrong)
    {
        Host.Run(0.5f);
        foreach (bool w in wrong)
        {
            RuleEngineAI.instance.UserStartedInteraction();
            Host.Run(0.3f);
            RuleEngineAI.instance.UserCompletedInteraction(w);
            Host.Run(w ? 2f : 0.5f);
        }
    }

    /// <summary>Runs until the reward screen shows the amount, with or without the bonus.</summary>
    void Reward(int amount, bool bonus)
    {
        Assert.True(Host.RunUntil(() => menu.rewardScreenMenu.IsOpen, 5f));
        Transform reward = menu.rewardScreenMenu.transform;
        Assert.Equal(amount.ToString(), reward.Find("Reward/RewardNum").GetComponent<Text>().text);
        Assert.Equal(bonus, reward.Find("Bonus").gameObject.activeSelf);
    }

    bool Says(string text, float seconds = 2f) { return Host.RunUntil(() => subtitle.text == text, seconds); }

    [Fact]
    public void TheBuilderLoadsTheLessonAndEachDoorLessonOfTheAircraftInTurn()
    {
        lessonScenes = false;
        StartLesson("LifeVest");
        Assert.Equal("LifeVest", SceneManager.GetActiveScene().name);
        Assert.Equal(-1, GameObject.Find("AIInitialSettings").GetComponent<AIInitialSettings>().totalDoorLessons);
        Object.DestroyImmediate(GameObject.Find("AIInitialSettings"));
        AIInitialSettings.initialized = false;

        StartLesson("DoorOperations", "Boeing 737-800");
        Assert.Equal("DoorOperationsFloorLevelPullRotateAndPush_Boeing737", SceneManager.GetActiveScene().name);
        var kept = GameObject.Find("AIInitialSettings").GetComponent<AIInitialSettings>();
        Assert.Equal((1, 2, "Boeing 737-800"), (kept.currentDoorLesson, kept.totalDoorLessons, kept.aircraftModel));
        SceneManager.LoadScene("LessonBuilder");
        Host.Run(1.1f);
        Assert.Equal("DoorOperationsOverwingPullAuto_Boeing737", SceneManager.GetActiveScene().name);
        Assert.Same(kept, GameObject.Find("AIInitialSettings").GetComponent<AIInitialSettings>());
        Assert.Equal(2, kept.currentDoorLesson);
    }

    [Fact]
    public void ACoachedLessonGoesFromTheWelcomeThroughTheDemonstrationAndATrialToTheReward()
    {
        PlayerPrefs.SetInt("SafetyCoachCompletedLessons", 4);
        SocialWrapper.Authenticate();
        StartLesson("BracePosition");
        Assert.True(Host.RunUntil(() => subtitle.text == "Hello! Let us practise this safety procedure together.", 1f));
        Assert.True(Host.RunUntil(() => face.GetBlendShapeWeight(1) > 50f, 1f));
        Assert.True(Host.RunUntil(() => subtitle.text == "First, watch me.", 2f));
        Assert.True(Host.RunUntil(() => subtitle.text == "Bend forward and lower your head as far as you can.", 5f));
        WaitForQuestion();
        menu.UserDecidedToTry();
        Trial(false, false, false);
        Reward(1000, true);
        Assert.Equal(6000, CoinsManager.Coins);
        menu.UserAcknowledgedRewardScreen();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Terminal", 3f));
        Assert.Equal(5, PlayerPrefs.GetInt("SafetyCoachCompletedLessons"));
        Assert.Equal(1, PlayerPrefs.GetInt("SafetyCoachBracePositionSuccess"));
        Assert.True(Social.achievements.ContainsKey("ACHIEVEMENT_ID_LESSONS_5"));
        Assert.Null(GameObject.Find("AIInitialSettings"));
        Assert.False(SafetyCoachLessonSettings.instance);
    }

    [Fact]
    public void ASlowOrWrongTrialBringsAHintTheRepeatWhyOrTryQuestionAndTheRetryRequest()
    {
        StartLesson("BracePosition", hintStrategy: 1f);
        WaitForQuestion();
        menu.UserDecidedToTry();
        Assert.True(Host.RunUntil(() => menu.hintAnimator.GetBool("Open"), 12f));
        Assert.True(Says("Need a hint? Press the help button."));
        menu.UserRequestedHint();
        Assert.True(Says("Drag the feet back until they rest flat on the floor."));
        Trial(true);
        Assert.Equal("Not quite. Try that step again.", subtitle.text);
        Trial(true);
        WaitForQuestion();
        menu.UserAskedWhy();
        Assert.True(Says("The brace position keeps your head and limbs safe from the impact, ready to leave at once."));
        WaitForQuestion();
        menu.UserDecidedToTry();
        Trial(true, false, false, false);
        Assert.True(Host.RunUntil(() => menu.retryOrContinueMenu.IsOpen, 5f));
        Assert.Equal("EXIT", menu.retryOrContinueMenu.transform.Find("Continue/Text").GetComponent<Text>().text);
        menu.UserHasTakenRetryDecision(false);
        Reward(300, false);
        Assert.Equal(2300, CoinsManager.Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("SafetyCoachBracePositionSuccess"));
    }

    [Fact]
    public void ADoorSeriesGivesTheSuccessKeysAndBonusWhenEveryLessonWentWell()
    {
        StartLesson("DoorOperations", "Boeing 737-800");
        WaitForQuestion();
        menu.UserDecidedToTry();
        Trial(false, false, false);
        Reward(1000, false);
        menu.UserAcknowledgedRewardScreen();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "DoorOperationsOverwingPullAuto_Boeing737", 3f));
        WaitForQuestion();
        menu.UserDecidedToTry();
        Trial(false, false, false);
        Reward(1000, true);
        Assert.Equal(1, PlayerPrefs.GetInt("SafetyCoachDoorOperationsSuccess"));
        Assert.Equal(1, PlayerPrefs.GetInt("SafetyCoachDoorOperationsBoeing737800"));
        Assert.Equal(7000, CoinsManager.Coins);
    }

    [Fact]
    public void AnImperfectDoorLessonOffersTheNextOneAndWithholdsTheSeriesSuccess()
    {
        StartLesson("DoorOperations", "Boeing 737-800");
        WaitForQuestion();
        menu.UserDecidedToTry();
        Trial(true, false, false, false);
        Assert.True(Host.RunUntil(() => menu.retryOrContinueMenu.IsOpen, 5f));
        Assert.Equal("NEXT", menu.retryOrContinueMenu.transform.Find("Continue/Text").GetComponent<Text>().text);
        menu.UserHasTakenRetryDecision(false);
        Reward(300, false);
        menu.UserAcknowledgedRewardScreen();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "DoorOperationsOverwingPullAuto_Boeing737", 3f));
        WaitForQuestion();
        menu.UserDecidedToTry();
        Trial(false, false, false);
        Reward(1000, false);
        Assert.Equal(0, PlayerPrefs.GetInt("SafetyCoachDoorOperationsSuccess"));
    }

    [Fact]
    public void QuittingALessonLogsTheExitDropsTheSettingsAndSavesNothing()
    {
        StartLesson("OxygenMask");
        Host.Run(2f);
        menu.Pause();
        menu.ReturnToTerminal();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Terminal", 3f));
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("AIInitialSettings"));
        Assert.False(SafetyCoachLessonSettings.instance);
        Assert.Equal(0, PlayerPrefs.GetInt("SafetyCoachCompletedLessons"));
        DBManager.sendData();
        Assert.Contains("\"UserExit\":1", File.ReadAllText(DBManager.FilePath));
    }
}
