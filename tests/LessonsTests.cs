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

/// <summary>
/// Each test picks its lesson through StartLesson, and the sceneLoaded handler set up in the
/// constructor builds every scene the builder loads.
/// </summary>
public class LessonsTests : GameTest
{
    /// <summary>
    /// When false, lesson scenes stay empty, for the test that checks only which scene the builder
    /// loads.
    /// </summary>
    bool lessonScenes = true;
    /// <summary>The exits cabin's seats, facing forward (+z).</summary>
    Vector3[] seatPlaces = { new Vector3(-0.5f, 1f, -2f), new Vector3(0.5f, 1f, -1.5f), new Vector3(-0.5f, 1f, 3.5f), new Vector3(0.5f, 1f, 4f) };
    SafetyTourMenuManager menu;
    Text subtitle;
    SkinnedMeshRenderer face;
    VirtualAgent coach;

    public LessonsTests()
    {
        // initialized is static, so it is cleared for each test. Layers 8 and 9 are named because
        // Drag waits for a handle to enter layer 8.
        AIInitialSettings.initialized = false;
        Host.DefineLayer("Handler", 8);
        Host.DefineLayer("Hided", 9);
        Host.Register("LipSyncFiles/English/Empty", new LipSyncData());
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "LessonBuilder")
                Activate(Obj("AIInitialSettings", null, typeof(AIInitialSettings)), Obj("Builder", null, typeof(SafetyCoachLessonBuilder)));
            else if (scene.name != "Terminal" && lessonScenes)
                BuildLesson(scene.name.Split('_')[0]);
        };
    }

    static void Activate(params GameObject[] roots)
    {
        foreach (GameObject root in roots) root.SetActive(true);
    }

    static Text Label(string name, Transform parent) { return Obj(name, parent, typeof(Text)).GetComponent<Text>(); }

    /// <summary>The step controllers of a procedure's coach, in component order: T touch, A animator state, F feet,
    /// H head, I hands, R right hand.</summary>
    static string Steps(string procedure)
    {
        // "Exits" has no steps, and any procedure not listed gets "TAA".
        return procedure switch
        {
            "BracePosition" => "FHI", "OxygenMask" => "RAA", "LifeVest" => "AAAAAA", "Exits" => "",
            "DoorOperationsFloorLevelPullRotateAuto" => "TA", _ => "TAA"
        };
    }

    /// <summary>The lesson scene: camera and its places, the coach with its steps, the rule engine, the lesson menu
    /// and its fade screen; for Exits the cabin with its doors and seats.</summary>
    void BuildLesson(string procedure)
    {
        GameObject camera = Obj("Main Camera", null, typeof(Camera), typeof(CameraController), typeof(Move3DObject), typeof(SwipeControl));
        camera.tag = "MainCamera";
        camera.GetComponent<SwipeControl>().controlledObject = camera.transform;
        GameObject places = Obj("CameraPlaces", null);
        // The Exits lesson gets no camera places, and the camera ends up on a practice seat
        // instead.
        if (procedure != "Exits")
        {
            Obj("Default", places.transform, typeof(CameraPlace)).transform.position = new Vector3(0f, 1.5f, -3f);
            Obj("Interaction", places.transform, typeof(CameraPlace)).transform.position = new Vector3(0f, 1.2f, -1.5f);
        }

        GameObject crew = Obj("Crew", null);
        GameObject agent = Obj("Coach", crew.transform, typeof(Animator), typeof(AudioSource), typeof(SoundAnalyzer), typeof(SightManager));
        // Emotion 0 has no blend shape (-1) and emotion i uses shape i. The coached test's check
        // of shape 1 therefore reads emotion 1.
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
        // The coach's animator: Idle, then a state a step (entering it activates the step), each step's
        // animation that its slider scrubs, and the reset back to Idle.
        var table = new RuntimeAnimatorController().AddState("Idle").AddTransition(null, "Idle", "ResetPosition").AddTransition("Idle", "Idle", "ResetPosition");
        string steps = Steps(procedure);
        // At least one Step state is built, so Exits still gets Step0, without a behaviour. Each
        // real step's InteractionStepState carries its own index.
        for (int i = 0; i < System.Math.Max(1, steps.Length); i++)
        {
            table.AddState("Step" + i, 1f, null, i < steps.Length ? new[] { new InteractionStepState { step = i } } : new StateMachineBehaviour[0]).AddState("Anim" + i);
            // Step i is entered on NextInteractionStep from Idle, or from the previous step or its
            // animation. For "FHI", Step2 comes from Step1 or Anim1.
            table.AddTransition(i == 0 ? "Idle" : "Step" + (i - 1), "Step" + i, "NextInteractionStep");
            if (i > 0) table.AddTransition("Anim" + (i - 1), "Step" + i, "NextInteractionStep");
        }
        agent.GetComponent<Animator>().runtimeAnimatorController = table;
        // One controller and one slider object per letter, in order, so component order matches
        // the step index.
        for (int i = 0; i < steps.Length; i++)
        {
            GameObject sliderObject = Obj("Slider" + i, crew.transform);
            // Every slider stands at (0, 1.2, 0.5), turned to look along +x.
            sliderObject.transform.position = new Vector3(0f, 1.2f, 0.5f);
            sliderObject.transform.rotation = Quaternion.LookRotation(Vector3.right);
            var controller = (GenericController)agent.AddComponent(steps[i] switch
            {
                'T' => typeof(TouchController), 'A' => typeof(AnimStateController), 'F' => typeof(IKFeetController),
                'H' => typeof(HeadController), 'I' => typeof(IKHandController), _ => typeof(IKRightHandController)
            });
            controller.connectedObject = sliderObject;
            controller.rightTarget = sliderObject.transform;
            controller.particularInteractionType = Schemas.ParticularInteractionType.Burnout;
            // A touch step has a collider and a SliderTouch but no handle child, so Handle()
            // returns the slider object itself.
            if (steps[i] == 'T')
            {
                sliderObject.AddComponent<BoxCollider>();
                controller.slider = sliderObject.AddComponent<SliderTouch>();
                continue;
            }
            // The handle starts 0.4 along the slider's forward, equal to maxDistance. The spring
            // returns it there after a wrong drag, as the wrong-step test checks.
            var slider = sliderObject.AddComponent<Slider1D>();
            slider.handle = controller.target = Obj("Handle", sliderObject.transform, typeof(BoxCollider)).transform;
            slider.handle.localPosition = new Vector3(0f, 0f, 0.4f);
            slider.maxDistance = 0.4f;
            slider.springEffect = true;
            controller.slider = slider;
            // Animator-state and right-hand controllers scrub state "Anim" + i. The right hand
            // also gets a hand object and a mask under the slider.
            if (controller is AnimStateController a) a.animatorState = "Anim" + i;
            if (controller is IKRightHandController r)
            {
                r.animatorState = "Anim" + i;
                r.rightHand = Obj("Hand", agent.transform).transform;
                r.attachedObject = Obj("Mask", sliderObject.transform).transform;
            }
        }

        GameObject ai = Obj("RuleEngine", null, typeof(RuleEngineAI), typeof(StandardProceduresManager));
        ai.GetComponent<StandardProceduresManager>().maleCoach = agent;

        GameObject fade = Obj("FadeInOut", null, typeof(Animator));
        // The fade starts on a black screen and moves to FadeIn or FadeOut on triggers of the same
        // names.
        fade.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().AddState("StartWithBlackScreen")
            .AddState("FadeIn").AddState("FadeOut").AddTransition(null, "FadeIn", "FadeIn").AddTransition(null, "FadeOut", "FadeOut");
        GameObject canvas = Obj("Canvas", null, typeof(AudioSource), typeof(SafetyTourMenuManager));
        menu = canvas.GetComponent<SafetyTourMenuManager>();
        menu.safetyCoachMixer = new AudioMixer();
        Menu NewMenu(string name, Transform parent) { return Obj(name, parent, typeof(Menu)).GetComponent<Menu>(); }
        menu.retryOrContinueMenu = NewMenu("RetryOrContinue", canvas.transform);
        // The Continue/Text label is where the retry tests read "EXIT" or "NEXT".
        Transform next = Obj("Continue", menu.retryOrContinueMenu.transform).transform;
        Label("Text", next);
        Obj("Image", next, typeof(RectTransform), typeof(Image));
        menu.repeatWhyOrTryMenu = NewMenu("RepeatWhyOrTry", canvas.transform);
        // Reward() reads the Reward/RewardNum and Bonus paths under the reward menu.
        menu.rewardScreenMenu = NewMenu("RewardMenu", Obj("Interface", canvas.transform).transform);
        Label("RewardNum", Obj("Reward", menu.rewardScreenMenu.transform).transform);
        Label("MotivationText", menu.rewardScreenMenu.transform);
        Obj("Bonus", menu.rewardScreenMenu.transform);
        menu.hintAnimator = Obj("Hint", canvas.transform, typeof(Animator)).GetComponent<Animator>();
        menu.hintButton = Obj("HintButton", canvas.transform, typeof(Button)).GetComponent<Button>();
        menu.pauseButton = Obj("PauseButton", canvas.transform);
        menu.pausePanel = Obj("PausePanel", canvas.transform);
        // The pause panel starts hidden, and the menu test expects it hidden again after
        // unpausing.
        menu.pausePanel.SetActive(false);
        GameObject subtitles = Obj("Subtitles", null, typeof(Image), typeof(SubtitleManager));
        subtitle = Label("SubtitleText", subtitles.transform);

        GameObject cabin = Obj("Cabin", null, typeof(ExitTourPlane));
        // The doors stand at x = ±1.5, at the front (z = -3) and the back (z = 5). A practice
        // place is made at each of seatPlaces.
        if (procedure == "Exits")
        {
            // Doors at the front and the back of each side.
            GameObject doors = Obj("Doors", cabin.transform);
            foreach (var p in new[] { new Vector3(-1.5f, 1f, -3f), new Vector3(1.5f, 1f, -3f), new Vector3(-1.5f, 1f, 5f), new Vector3(1.5f, 1f, 5f) })
                Obj("Door", doors.transform).transform.position = p;
            GameObject seats = Obj("Seats", cabin.transform, typeof(PracticeManager));
            foreach (var p in seatPlaces)
                Obj("Seat", seats.transform, typeof(PracticePlace)).transform.position = p;
            Obj("ExitChoice", canvas.transform, typeof(ExitTourUI));
        }

        // All roots are activated together, after every reference is set.
        Activate(camera, places, fade, cabin, canvas, subtitles, crew, ai);
    }

    /// <summary>Chooses the lesson in the Terminal's settings and loads the lesson builder.</summary>
    void StartLesson(string procedure, string aircraft = "", float hintStrategy = 0f)
    {
        // The settings object is created only when none exists.
        if (!SafetyCoachLessonSettings.instance) Object.Instantiate(Resources.Load("SafetyCoachLessonSettings"));
        SafetyCoachLessonSettings.instance.procedure = procedure;
        SafetyCoachLessonSettings.instance.aircraft = aircraft;
        SafetyCoachLessonSettings.instance.demonstratorGender = "Male";
        SceneManager.LoadScene("LessonBuilder");
        // Find right after LoadScene relies on the builder scene and its handler-built settings
        // existing as soon as LoadScene returns. The 1.1 seconds that follow let the builder load
        // the lesson.
        GameObject.Find("AIInitialSettings").GetComponent<AIInitialSettings>().strategyPercentages[1] = hintStrategy;
        Host.Run(1.1f);
    }

    /// <summary>Runs until the demonstration ends with the repeat, why or try question.</summary>
    void WaitForQuestion()
    {
        // The demonstration may take up to 30 seconds to reach the question.
        Assert.True(Host.RunUntil(() => menu.repeatWhyOrTryMenu.IsOpen, 30f));
    }

    /// <summary>The user does the trial's steps, each right or wrong.</summary>
    void Trial(params bool[] wrong)
    {
        // Waits 0.5 seconds first. Each step runs 0.3 seconds between start and completion, then
        // waits 2 seconds after a wrong step or 0.5 seconds after a right one.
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
        // Waits up to 5 seconds, then reads the amount from Reward/RewardNum and whether Bonus is
        // active.
        Assert.True(Host.RunUntil(() => menu.rewardScreenMenu.IsOpen, 5f));
        Transform reward = menu.rewardScreenMenu.transform;
        Assert.Equal(amount.ToString(), reward.Find("Reward/RewardNum").GetComponent<Text>().text);
        Assert.Equal(bonus, reward.Find("Bonus").gameObject.activeSelf);
    }

    static Transform Handle(int step)
    {
        Transform slider = GameObject.Find("Slider" + step).transform;
        // Returns the first child of "Slider" + step, or the slider itself for a touch step.
        return slider.childCount > 0 ? slider.GetChild(0) : slider;
    }

    static float Angle(Quaternion a, Quaternion b)
    {
        Quaternion r = Quaternion.Inverse(a) * b;
        // Gives the angle between two rotations as 2·atan2(|xyz|, |w|) in degrees; Abs on w picks
        // the shorter way. For 65° about y, r = (0, sin 32.5°, 0, cos 32.5°), so atan2 gives 32.5°
        // and the result is 65.
        return (float)(System.Math.Atan2(System.Math.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z), System.Math.Abs(r.w)) * 360.0 / System.Math.PI);
    }

    static Vector3 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    /// <summary>The user drags the active step's handle this share of the way to its slider's end (a little past it by
    /// default; a touch is a press in place) and lets go.</summary>
    static void Drag(int step, float share = 1.2f)
    {
        // Waits for the handle to enter layer 8 (Handler), then one second more. The target is
        // from + (slider origin − from) · share: with the handle 0.4 out, share 1.2 goes 0.08 past
        // the origin and share 0.5 stops 0.2 short.
        Assert.True(Host.RunUntil(() => Handle(step).gameObject.layer == 8, 3f));
        Host.Run(1f);
        Transform handle = Handle(step);
        Vector3 from = handle.position;
        Vector3 to = from + (handle.parent.position - from) * share;
        Host.Mouse(Screen(from), 0, true);
        Host.Frame();
        Host.Mouse(Screen(to));
        Host.Run(0.2f);
        Host.Mouse(Screen(to), 0, false);
        Host.Frame();
    }

    /// <summary>
    /// Runs until the subtitle reads exactly text, for at most seconds.
    /// </summary>
    bool Says(string text, float seconds = 2f) { return Host.RunUntil(() => subtitle.text == text, seconds); }

    [Fact]
    public void TheBuilderLoadsTheLessonAndEachDoorLessonOfTheAircraftInTurn()
    {
        // The builder is checked alone, so the lesson scenes stay empty.
        lessonScenes = false;
        StartLesson("LifeVest");
        Assert.Equal("LifeVest", SceneManager.GetActiveScene().name);
        // A lesson that is not about doors reports -1 door lessons.
        Assert.Equal(-1, GameObject.Find("AIInitialSettings").GetComponent<AIInitialSettings>().totalDoorLessons);
        // The settings object is destroyed and the static flag cleared so the door series starts
        // from new settings.
        Object.DestroyImmediate(GameObject.Find("AIInitialSettings"));
        AIInitialSettings.initialized = false;

        // DoorOperations on the 737-800 opens the first of two door lessons. Loading the builder
        // again opens the second, in the same settings object.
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
        // Four lessons are preset as completed, so this one makes 5, the count of the
        // ACHIEVEMENT_ID_LESSONS_5 checked below.
        PlayerPrefs.SetInt("SafetyCoachCompletedLessons", 4);
        SocialWrapper.Authenticate();
        // The welcome rule first sets who speaks.
        const string look = "<Consequence xsi:type=\"LookAtUserConsequenceType\" />";
        // Replace changes every occurrence, so each LookAtUser consequence in the repository gets
        // the speaker consequence before it. The changed repository is registered before the
        // lesson starts.
        string rules = Resources.Load<TextAsset>("Rule Engine/RuleRepository").text;
        Host.Register("Rule Engine/RuleRepository", new TextAsset(rules.Replace(look, "<Consequence xsi:type=\"SetSentenceSpeakerConsequenceType\"><Speaker>Demonstrator</Speaker></Consequence>" + look)));
        StartLesson("BracePosition");
        Assert.True(Says("Hello! Let us practise this safety procedure together."));
        // The coach's blend shape 1 must rise above 50 within a second of the greeting.
        Assert.True(Host.RunUntil(() => face.GetBlendShapeWeight(1) > 50f, 1f));
        Assert.True(Says("First, watch me."));
        Assert.True(Says("Bend forward and lower your head as far as you can.", 5f));
        WaitForQuestion();
        menu.UserDecidedToTry();
        // Three right steps, one per "FHI" step, pay 1000 plus the bonus. The balance goes from
        // 2000 to 6000, the same 3000 bonus the door test's 7000 implies.
        Trial(false, false, false);
        Reward(1000, true);
        Assert.Equal(6000, CoinsManager.Coins);
        menu.UserAcknowledgedRewardScreen();
        // Acknowledging returns to Terminal, counts the lesson, sets the success key and drops
        // both settings objects.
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
        // A hint strategy of 1 lets the hint appear during the trial.
        StartLesson("BracePosition", hintStrategy: 1f);
        WaitForQuestion();
        menu.UserDecidedToTry();
        // The hint opens within 12 seconds without any interaction.
        Assert.True(Host.RunUntil(() => menu.hintAnimator.GetBool("Open"), 12f));
        Assert.True(Says("Need a hint? Press the help button."));
        menu.UserRequestedHint();
        Assert.True(Says("Drag the feet back until they rest flat on the floor."));
        // The first wrong step asks to try again, and the second brings the repeat, why or try
        // question back.
        Trial(true);
        Assert.Equal("Not quite. Try that step again.", subtitle.text);
        Trial(true);
        WaitForQuestion();
        menu.UserAskedWhy();
        Assert.True(Says("The brace position keeps your head and limbs safe from the impact, ready to leave at once."));
        WaitForQuestion();
        menu.UserDecidedToTry();
        // One wrong step among four gives the retry question, labelled "EXIT" since no lesson
        // follows. Declining pays 300 with no bonus (2300) and leaves the success key at 0.
        Trial(true, false, false, false);
        Assert.True(Host.RunUntil(() => menu.retryOrContinueMenu.IsOpen, 5f));
        Assert.Equal("EXIT", menu.retryOrContinueMenu.transform.Find("Continue/Text").GetComponent<Text>().text);
        menu.UserHasTakenRetryDecision(false);
        Reward(300, false);
        Assert.Equal(2300, CoinsManager.Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("SafetyCoachBracePositionSuccess"));
    }

    /// <summary>
    /// Runs the two-lesson door series once with the first lesson right and once with it wrong.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ADoorSeriesGivesTheSuccessKeysAndBonusOnlyWhenEveryLessonWentWell(bool firstLessonWrong)
    {
        StartLesson("DoorOperations", "Boeing 737-800");
        WaitForQuestion();
        menu.UserDecidedToTry();
        // A wrong step followed by three right ones makes the first lesson imperfect.
        if (firstLessonWrong) Trial(true);
        Trial(false, false, false);
        if (firstLessonWrong)
        {
            Assert.True(Host.RunUntil(() => menu.retryOrContinueMenu.IsOpen, 5f));
            // The label reads "NEXT" because a second door lesson follows.
            Assert.Equal("NEXT", menu.retryOrContinueMenu.transform.Find("Continue/Text").GetComponent<Text>().text);
            menu.UserHasTakenRetryDecision(false);
        }
        Reward(firstLessonWrong ? 300 : 1000, false);
        menu.UserAcknowledgedRewardScreen();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "DoorOperationsOverwingPullAuto_Boeing737", 3f));
        WaitForQuestion();
        menu.UserDecidedToTry();
        Trial(false, false, false);
        // The bonus shows only on the last lesson, and only when both went right. The balance is
        // 2000 + 1000 + 1000 + 3000 = 7000, or 2000 + 300 + 1000 = 3300.
        Reward(1000, !firstLessonWrong);
        int success = firstLessonWrong ? 0 : 1;
        // The procedure key and the aircraft key are both 1 after a perfect series and both 0
        // otherwise.
        Assert.Equal((success, success), (PlayerPrefs.GetInt("SafetyCoachDoorOperationsSuccess"), PlayerPrefs.GetInt("SafetyCoachDoorOperationsBoeing737800")));
        Assert.Equal(firstLessonWrong ? 3300 : 7000, CoinsManager.Coins);
    }

    [Fact]
    public void QuittingALessonLogsTheExitDropsTheSettingsAndSavesNothing()
    {
        StartLesson("OxygenMask");
        Host.Run(2f);
        // Quitting from the pause menu must also restore the time scale to 1.
        menu.Pause();
        menu.ReturnToTerminal();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Terminal", 3f));
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("AIInitialSettings"));
        Assert.False(SafetyCoachLessonSettings.instance);
        Assert.Equal(0, PlayerPrefs.GetInt("SafetyCoachCompletedLessons"));
        Assert.Contains("\"UserExit\":1", Analytics());
    }

    [Theory]
    [InlineData("BracePosition")]
    [InlineData("OxygenMask")]
    [InlineData("DoorOperationsFloorLevelPullRotateAuto")]
    public void EachStepIsDoneByDraggingItsHandleAndTheRightTrialIsRewarded(string procedure)
    {
        StartLesson(procedure);
        WaitForQuestion();
        menu.UserDecidedToTry();
        // Each step's handle is dragged once, in step order, and the right trial earns the bonus.
        for (int i = 0; i < Steps(procedure).Length; i++) Drag(i);
        Reward(1000, true);
    }

    [Fact]
    public void AWrongStepSpringsBackAndFranticDraggingIsReported()
    {
        StartLesson("LifeVest");
        WaitForQuestion();
        menu.UserDecidedToTry();
        // A drag only halfway is a wrong step, after which the handle springs back to its start
        // within 2 seconds.
        Drag(0, 0.5f);
        Assert.True(Says("Not quite. Try that step again."));
        Transform handle = Handle(0);
        Vector3 start = handle.parent.position + handle.parent.forward * 0.4f;
        Assert.True(Host.RunUntil(() => Vector3.Distance(handle.position, start) < 0.01f, 2f));
        // With the button held, the handle is moved back and forth between its start and 0.15 from
        // the origin over ten frames. That must bring the warning to slow down.
        Host.Mouse(Screen(start), 0, true);
        for (int k = 0; k < 10; k++)
        {
            Host.Frame();
            Host.Mouse(Screen(k % 2 == 0 ? handle.parent.position + handle.parent.forward * 0.15f : start));
        }
        Assert.True(Says("Gently! Move it slowly, as I showed you."));
    }

    [Fact]
    public void TheLessonMenuPausesTogglesSoundsAndSubtitlesAndWaitsForTheFades()
    {
        StartLesson("LifeVest");
        Host.Run(0.5f);
        // Half a second in, the fade is in FadeIn and no subtitle shows yet. The greeting follows
        // within the next second.
        Assert.True(GameObject.Find("FadeInOut").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("FadeIn"));
        Assert.Equal("", subtitle.text);
        Assert.True(Says("Hello! Let us practise this safety procedure together.", 1f));
        AudioSource voice = coach.GetComponent<AudioSource>();
        // Paused for 3 seconds, time stops, the voice stops and the greeting stays on screen.
        menu.Pause();
        Host.Run(3f);
        Assert.Equal((0f, false, "Hello! Let us practise this safety procedure together."), (Time.timeScale, voice.isPlaying, subtitle.text));
        // Escape unpauses, hides the panel and resumes the voice.
        Press(KeyCode.Escape);
        Assert.Equal((1f, false, true), (Time.timeScale, menu.pausePanel.activeSelf, voice.isPlaying));
        // Each toggle writes 0 to its preference. Music and effects drop to -80 on the mixer, and
        // the subtitle is cleared.
        menu.ToggleBgm();
        menu.ToggleSfx();
        menu.ToggleSubtitles();
        menu.safetyCoachMixer.GetFloat("MusicVolume", out float music);
        menu.safetyCoachMixer.GetFloat("EffectsVolume", out float effects);
        Assert.Equal((0, 0, 0, -80f, -80f, ""), (PlayerPrefs.GetInt("bgmActive"), PlayerPrefs.GetInt("sfxActive"), PlayerPrefs.GetInt("UseSubtitles"), music, effects, subtitle.text));
        WaitForQuestion();
        // With subtitles back on, asking to repeat replays the demonstration from its first line.
        menu.ToggleSubtitles();
        menu.UserAskedToRepeat();
        Assert.True(Says("Take the vest out of its pouch under your seat.", 3f));
    }

    [Fact]
    public void TheExitsPracticeSeatsTheUserLooksAroundAndJudgesTheChosenExit()
    {
        // The camera starts on one of the practice places, and left records whether that seat is
        // on the -x side.
        StartLesson("Exits", "Airbus A320");
        Transform view = Camera.main.transform;
        Host.Run(0.5f);
        Assert.Contains(Object.FindObjectsOfType<PracticePlace>(), p => p.transform.position == view.position);
        bool left = view.position.x < 0f;
        // The mouse moves from x = 900 leftwards 20 pixels per frame for 39 frames, to 120, and is
        // released at 100. One second later the view must be 65° from identity.
        Host.Mouse(new Vector3(900f, 300f, 0f), 0, true);
        for (int k = 1; k < 40; k++)
        {
            Host.Frame();
            Host.Mouse(new Vector3(900f - 20f * k, 300f, 0f));
        }
        Host.Mouse(new Vector3(100f, 300f, 0f), 0, false);
        Host.Run(1f);
        Assert.Equal(65f, Angle(view.rotation, Quaternion.identity), 1);
        WaitForQuestion();
        menu.UserDecidedToTry();
        Host.Run(1f);
        // Picking the exit on the other side is wrong, and picking the seat's own side then brings
        // the retry question.
        ExitTourUI.instance.SelectExit(!left);
        Assert.True(Says("Not quite. Try that step again."));
        ExitTourUI.instance.SelectExit(left);
        Assert.True(Host.RunUntil(() => menu.retryOrContinueMenu.IsOpen, 5f));
    }

    [Fact]
    public void AnotherExitsPracticePlaceInACabinOfOneSeatIsThatSeat()
    {
        // With a single seat, asking for another practice place must still return. The call runs
        // on a task with a 2-second wait so that a call that never returns fails the test instead
        // of blocking it.
        seatPlaces = new[] { new Vector3(0.5f, 1f, -1.5f) };
        StartLesson("Exits", "Airbus A320");
        Host.Run(0.5f);
        var again = System.Threading.Tasks.Task.Run(() => PracticeManager.instance.RandomPracticePlace(false));
        Assert.True(again.Wait(2000));
        Assert.Equal(seatPlaces[0], Camera.main.transform.position);
    }

    [Fact]
    public void AReducedViewTurnsToAPlaceWithItsLowerPitch()
    {
        // A SwipeControl with interaction off is initialised at a seat and asked to look at 90°.
        GameObject view = Obj("View", null, typeof(SwipeControl));
        var swipe = view.GetComponent<SwipeControl>();
        swipe.controlledObject = view.transform;
        swipe.allowInteraction = false;
        view.SetActive(true);
        swipe.Initialize(Obj("Seat", view.transform.parent).transform, true);
        swipe.LookAtPlace(90f);
        Host.Run(2f);
        // After 2 seconds the view must match a 65° turn about y combined with a -10° pitch, to
        // one decimal.
        Assert.Equal(0f, Angle(Quaternion.AngleAxis(65f, Vector3.up) * Quaternion.AngleAxis(-10f, Vector3.right), view.transform.rotation), 1);
    }

    [Fact]
    public void AMouseDragTurnsWhatASwipeRotationControls()
    {
        // A 200-pixel mouse drag to the left over half a second must turn the view so its forward
        // has x above 0.2.
        GameObject stand = Obj("Stand", null);
        var view = Add<SwipeRotation>("View", stand.transform);
        view.controlledObject = view.transform;
        stand.SetActive(true);
        Host.Mouse(new Vector3(600f, 300f), 0, true);
        Host.Frame();
        Host.Mouse(new Vector3(400f, 300f));
        Host.Run(0.5f);
        Host.Mouse(new Vector3(400f, 300f), 0, false);
        Host.Frame();
        Assert.True(view.transform.forward.x > 0.2f);
    }

    [Fact]
    public void A3DSliderResetsItsHandleToWhereTheStepStarted()
    {
        // StartInteraction records the handle at (0.3, 0, 0.3). Reset must return it there after
        // it was moved to (0.6, 0, 0.6).
        GameObject root = Obj("Slider", null, typeof(Slider3D));
        var slider = root.GetComponent<Slider3D>();
        slider.handle = Obj("Handle", root.transform).transform;
        slider.handle.localPosition = new Vector3(0.3f, 0f, 0.3f);
        root.transform.position = new Vector3(2f, 1f, 0f);
        root.SetActive(true);
        // BroadcastMessage calls the named method on every component of the root and its children.
        root.BroadcastMessage("StartInteraction");
        slider.handle.localPosition = new Vector3(0.6f, 0f, 0.6f);
        root.BroadcastMessage("Reset");
        Assert.Equal(new Vector3(0.3f, 0f, 0.3f), slider.handle.localPosition);
    }

    [Fact]
    public void TheCameraShakesByItsIntensityAndComesBackToRest()
    {
        // At intensity 1, the largest angle over 30 frames must exceed 3°. After ToZero(1f) and 3
        // seconds, the view must be back at identity to two decimals.
        GameObject view = Obj("View", null, typeof(ShakeCamera));
        view.SetActive(true);
        ShakeCamera.instance.Intensity = 1f;
        float most = 0f;
        for (int k = 0; k < 30; k++)
        {
            Host.Frame();
            most = Mathf.Max(most, Angle(view.transform.localRotation, Quaternion.identity));
        }
        Assert.True(most > 3f);
        ShakeCamera.instance.ToZero(1f);
        Host.Run(3f);
        Assert.Equal(0f, Angle(view.transform.localRotation, Quaternion.identity), 2);
    }
}
