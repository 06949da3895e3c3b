// The Terminal scene's jobs: start, trainer choice, lesson choice, menus, rating answers, drag of a handle.
using System.IO;
using System.Linq;
using System.Reflection;
using Terminal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TerminalTests : GameTest
{
    /// <summary>
    /// Launch sets this field, so each test launches the scene before using it.
    /// </summary>
    MainMenuManager manager;

    public TerminalTests()
    {
        // A new launch: the last menu is only remembered while the game runs.
        typeof(MainMenuManager).GetField("lastMenu", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
        // Only loads of the Terminal scene are built. LessonBuilder and MyFleet loads are left as
        // they are.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Terminal") TerminalScene.Build(); };
    }

    void Launch()
    {
        SceneManager.LoadScene("Terminal");
        // One second of run time lets the start logic finish. The instance is then read again
        // after every load.
        Host.Run(1f);
        manager = MainMenuManager.instance;
    }

    [Fact]
    public void StartCreatesSettingsPicksTheRatingTimeAndOpensTheMainMenu()
    {
        Launch();
        Assert.NotNull(SafetyCoachLessonSettings.instance);
        Assert.InRange(PlayerPrefs.GetInt("SelectedTime", -1), 0, 3);
        Assert.True(manager.music.isPlaying);
        Assert.Equal("Main", TerminalScene.OpenMenu());
        Assert.Equal(0, PlayerPrefs.GetInt("RatingRequested"));
    }

    [Fact]
    public void StartAsksForARatingOnceUsagePassesTheThreshold()
    {
        PlayerPrefs.SetInt("SelectedTime", 0);
        // SelectedTime 0 together with exactly 1800 s of usage is enough to reach the rating
        // threshold. bgmActive 0 keeps the music off.
        PlayerPrefs.SetFloat("TotalAppUsage", 30 * 60);
        PlayerPrefs.SetInt("bgmActive", 0);
        Launch();
        Assert.Equal("RateUs", TerminalScene.OpenMenu());
        Assert.Equal(1, PlayerPrefs.GetInt("RatingRequested"));
        Assert.False(manager.music.isPlaying);
        // The relaunch opens Main, because RatingRequested is now 1 and the request is made only
        // once.
        Launch();
        Assert.Equal("Main", TerminalScene.OpenMenu());
    }

    [Fact]
    public void ReloadReopensTheLastMenuWithItsCameraPlace()
    {
        Launch();
        // The shown menu is remembered, and each relaunch reopens it. For the briefing menu the
        // camera is also placed at the Selection object.
        manager.ShowMenu(manager.manufacterPanel);
        Launch();
        Assert.Equal("SelectManufacturer", TerminalScene.OpenMenu());
        manager.ShowMenu(manager.lessonPanel);
        Launch();
        Assert.Equal("SelectBriefing", TerminalScene.OpenMenu());
        Assert.Equal(GameObject.Find("Selection").transform.position, Camera.main.transform.position);
    }

    [Fact]
    public void ClickingATrainerSelectsIt()
    {
        Launch();
        manager.ShowMenu(manager.lessonPanel);
        Host.Run(2f);
        Transform female = GameObject.Find("FemaleTrainer").transform;
        // The target is the screen point one unit above the trainer's origin. A positive z means
        // the point is in front of the camera, and x and y must lie on screen for the click to hit
        // it.
        Vector3 figure = Camera.main.WorldToScreenPoint(female.position + Vector3.up);
        Assert.True(figure.z > 0f);
        Assert.InRange(figure.x, 0f, Screen.width);
        Assert.InRange(figure.y, 0f, Screen.height);
        Host.Mouse(figure, 0, true);
        Host.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("GenderSelected"));
        Assert.Equal("Female", SafetyCoachLessonSettings.instance.demonstratorGender);
        Assert.Equal(female.Find("Center").position, GameObject.Find("SelectionCircle").transform.position);
        Assert.True(female.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Ok"));
    }

    [Fact]
    public void ChoosingALessonLoadsTheLessonBuilder()
    {
        Launch();
        // LifeVest loads the builder at once without an aircraft choice. Exits first shows the
        // manufacturer menu.
        manager.SelectLesson("LifeVest");
        Host.Frame();
        Assert.Equal("LessonBuilder", SceneManager.GetActiveScene().name);
        Assert.Equal("LifeVest", SafetyCoachLessonSettings.instance.procedure);
        Assert.Equal("", SafetyCoachLessonSettings.instance.aircraft);

        Launch();
        manager.SelectLesson("Exits");
        Assert.Equal("SelectManufacturer", TerminalScene.OpenMenu());
        manager.ShowMenu(manager.airbusMenu);
        // The settings instance survives the reload, so the Exits procedure chosen before it is
        // still set when the aircraft is picked.
        Launch();
        manager.SelectAircraft("Airbus A330-200");
        Host.Frame();
        Assert.Equal("LessonBuilder", SceneManager.GetActiveScene().name);
        Assert.Equal("Exits", SafetyCoachLessonSettings.instance.procedure);
        Assert.Equal("Airbus A330-200", SafetyCoachLessonSettings.instance.aircraft);
    }

    [Fact]
    public void DoneBadgesFollowTheSuccessKeys()
    {
        PlayerPrefs.SetInt("SafetyCoachLifeVestSuccess", 1);
        MainMenuManager.aircraftLesson = BriefingsButtonChecker.AircraftLesson.Exits;
        // The test expects the aircraft key to join the prefix, the chosen aircraft lesson and the
        // aircraft type, here Exits plus AirbusA330200.
        PlayerPrefs.SetInt("SafetyCoachExitsAirbusA330200", 1);
        Launch();
        // Builds a button with the Mask/DoneIcon child under the lesson panel before the panel is
        // shown. Showing the panel then sets each icon from its key; BracePosition has no stored
        // key and stays off. The 0 casts give an aircraft type to lessons that are not about
        // aircraft.
        BriefingsButtonChecker Badge(BriefingsButtonChecker.Lesson lesson, BriefingsButtonChecker.AircraftType type)
        {
            GameObject button = Obj("Button", manager.lessonPanel.transform);
            Obj("DoneIcon", Obj("Mask", button.transform).transform);
            var checker = button.AddComponent<BriefingsButtonChecker>();
            checker.lessonType = lesson;
            checker.aircraftType = type;
            return checker;
        }
        var vest = Badge(BriefingsButtonChecker.Lesson.LifeVest, 0);
        var brace = Badge(BriefingsButtonChecker.Lesson.BracePosition, 0);
        var a330 = Badge(BriefingsButtonChecker.Lesson.Aircraft, BriefingsButtonChecker.AircraftType.AirbusA330200);
        manager.ShowMenu(manager.lessonPanel);
        Host.Frame();
        Assert.True(vest.doneIcon.activeSelf);
        Assert.False(brace.doneIcon.activeSelf);
        Assert.True(a330.doneIcon.activeSelf);
    }

    [Fact]
    public void LockedButtonsExplainAndUnlockedOnesOpen()
    {
        Launch();
        var button = Obj("Fleet", null, typeof(MainButtons), typeof(Image)).GetComponent<MainButtons>();
        // With 2 lessons required and none completed, a click opens the denied-access menu with
        // the required count in its text.
        button.minValues = 2;
        button.sceneToLoad = "MyFleet";
        button.image = button.GetComponent<Image>();
        button.lockImage = Obj("Lock", button.transform);
        button.transform.SetParent(manager.main.transform, false);
        button.gameObject.SetActive(true);
        button.OnPointerClick(null);
        var denied = GameObject.Find("DeniedAccess").GetComponent<DeniedAccessMenu>();
        Assert.True(denied.IsOpen);
        Assert.Contains("complete 2 different", denied.label.text);
        Press(KeyCode.Escape);
        Assert.False(denied.IsOpen);
        Assert.Equal("Main", TerminalScene.OpenMenu());

        // Storing 2 completed lessons and then showing another menu before returning lets the lock
        // be checked again.
        PlayerPrefs.SetInt("SafetyCoachCompletedLessons", 2);
        manager.ShowMenu(manager.lessonPanel);
        Host.Run(1f);
        manager.ShowMenu(manager.main);
        Assert.False(button.lockImage.activeSelf);
        button.OnPointerClick(null);
        // After 0.5 s the black fade is about half opaque. After 2 s more the new scene is active
        // and the cover is clear again.
        Host.Run(0.5f);
        CanvasGroup cover = UIManager.FadeLoading.Instance.GetComponent<CanvasGroup>();
        Assert.InRange(cover.alpha, 0.3f, 0.7f);
        Assert.Equal(Color.black, cover.GetComponent<Image>().color);
        Host.Run(2f);
        Assert.Equal("MyFleet", SceneManager.GetActiveScene().name);
        Assert.Equal(0f, cover.alpha);
    }

    [Fact]
    public void EscapePressesTheOpenMenusBackButtonAndSoundEffectsToggle()
    {
        Launch();
        manager.ShowMenu(manager.lessonPanel);
        // Escape acts as the open menu's back button and returns to Main.
        Press(KeyCode.Escape);
        Assert.Equal("Main", TerminalScene.OpenMenu());
        var sfx = UIManager.SFXManager.instance;
        sfx.SwitchSFXActivation();
        Assert.Equal(0, PlayerPrefs.GetInt("sfxActive", 1));
        Assert.Equal("Sound effects off", sfx.sfxLabels[0].text);
        Assert.False(sfx.IsActive);
    }

    [Fact]
    public void RatingAnswersAreLoggedAndOpenTheirAddresses()
    {
        PlayerPrefs.SetInt("SelectedTime", 1);
        Object.Instantiate(Resources.Load("ASWLogger"));
        Launch();
        // The feedback link escapes spaces as %20, not as +.
        manager.SendFeedback();
        Assert.StartsWith("mailto:feedback@", Application.lastOpenedURL);
        Assert.EndsWith("%20-%20Feedback&body=", Application.lastOpenedURL);
        Assert.DoesNotContain("+", Application.lastOpenedURL);
        manager.OpenStore();
        Assert.StartsWith("https://play.google.com/store/apps/details", Application.lastOpenedURL);
        // Feedback, store and close each answer the rating request. Records with answers 0, 1 and
        // 2 are all expected.
        manager.CloseRatingRequest();
        manager.OpenMoreGames();
        Assert.StartsWith("http://apps.", Application.lastOpenedURL);
        manager.QuitApplication();
        Assert.True(Application.quitRequested);
        // The answers are kept on the device through the quit, and written at the next send.
        Assert.Contains("\"Minutes\":40,\"Answer\":2", string.Concat(Directory.GetFiles(dataPath).Select(File.ReadAllText)));
        // Each record line must begin with its table and DeviceID, and carry Minutes and then
        // Answer followed by a comma.
        string log = Analytics();
        foreach (int answer in new[] { 0, 1, 2 })
            Assert.Contains(log.Split('\n'), record => record.StartsWith("{\"table\":\"RateFeedbackEvent\",\"record\":{\"DeviceID\":\"" + PlayerPrefs.GetString("DeviceID") + "\"") && record.Contains("\"Minutes\":40,\"Answer\":" + answer + ","));
    }

    [Fact]
    public void DraggingAHandleKeepsTheGrabOffset()
    {
        Launch();
        Host.Run(1f);
        Camera.main.gameObject.AddComponent<Move3DObject>();
        Move3DObject.enableInteraction = true;
        GameObject handle = Obj("Handle", null, typeof(BoxCollider));
        handle.layer = LayerMask.NameToLayer("Handler");
        // The handle sits on the Handler layer, 3 units straight ahead of the camera.
        handle.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 3f;
        handle.SetActive(true);
        var states = new System.Collections.Generic.List<bool>();
        // The method group states.Add becomes the delegate, so every interaction state change is
        // appended in order.
        Move3DObject.MonitorInteraction record = states.Add;
        Move3DObject.OnChangeInteractionState += record;
        // The grab is 10 by 5 pixels off the handle's centre. The drag then moves the mouse 100
        // pixels right before release.
        Vector3 grab = Camera.main.WorldToScreenPoint(handle.transform.position) + new Vector3(10f, 5f, 0f);
        Vector3 start = handle.transform.position;
        Host.Mouse(grab, 0, true);
        Host.Frame();
        Host.Mouse(grab + new Vector3(100f, 0f, 0f));
        Host.Frame();
        Host.Mouse(grab + new Vector3(100f, 0f, 0f), 0, false);
        Host.Frame();
        // The handler is removed before the checks so that the static event keeps no reference to
        // this list.
        Move3DObject.OnChangeInteractionState -= record;
        Assert.Equal(new[] { true, false }, states);
        Vector3 moved = Camera.main.WorldToScreenPoint(handle.transform.position);
        // The handle's screen x must move by the same 100 pixels, which keeps the grab offset. Its
        // camera depth must stay 3, to two decimal places.
        Assert.Equal(Camera.main.WorldToScreenPoint(start).x + 100f, moved.x, 2);
        Assert.Equal(3f, moved.z, 2);
    }
}
