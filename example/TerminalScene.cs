// The host's part of the Terminal scene: the objects that the Terminal scripts look up, and the prefabs that
// they load from Resources. Scenes are not files here, so the host builds them when they load.
using System;
using System.Linq;
using Terminal;
using UIManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Program calls RegisterPrefabs before loading the scene and Build from the sceneLoaded handler;
/// OpenMenu then reads the state that Build set up.
/// </summary>
public static class TerminalScene
{
    /// <summary>An object under parent with the given components; inactive when it is a scene root, so that
    /// the host can fill in the components' fields before they wake.</summary>
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        // Children keep activeSelf but stay inactive in the hierarchy under an inactive root, so
        // their components wait to wake as well; SetParent with false keeps their local position.
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>The prefabs that the game loads with Resources.Load.</summary>
    public static void RegisterPrefabs()
    {
        GameObject settings = Host.Prefab("SafetyCoachLessonSettings");
        settings.AddComponent<SafetyCoachLessonSettings>();
        Host.Register("SafetyCoachLessonSettings", settings);
        GameObject coins = Host.Prefab("CoinsManager");
        // With playOnAwake off, a CoinsManager made from this prefab stays silent until its source
        // is played.
        coins.AddComponent<AudioSource>().playOnAwake = false;
        coins.AddComponent<CoinsManager>();
        Host.Register("CoinsManager", coins);
        GameObject logger = Host.Prefab("ASWLogger");
        logger.AddComponent<AirSafetyWorldLogger>();
        Host.Register("ASWLogger", logger);
    }

    public static void Build()
    {
        // The layer exists before any root is activated at the end of Build.
        Host.DefineLayer("Handler", 8);
        GameObject camera = Obj("Main Camera", null, typeof(Camera), typeof(CameraController));
        // The tag makes Camera.main, which CameraController moves, return this camera.
        camera.tag = "MainCamera";
        // CameraController.GetCamPlace finds places by name among active CameraPlace objects, so
        // the names below must match the ones it asks for.
        GameObject places = Obj("CameraPlaces", null);
        // Apart from each other; from "Selection" the trainer figures are in view.
        foreach (var (place, x, z) in new[] { ("Default", -20f, -15f), ("Selection", 0f, -5f), ("Airport", 20f, -15f) })
            Obj(place, places.transform, typeof(CameraPlace)).transform.position = new Vector3(x, 1.7f, z);
        GameObject events = Obj("EventSystem", null, typeof(EventSystem));

        // One object carries the music source, the menu manager and the sound effects; it is
        // activated last, after every other root.
        GameObject canvas = Obj("Canvas", null, typeof(AudioSource), typeof(MainMenuManager), typeof(SFXManager));
        var manager = canvas.GetComponent<MainMenuManager>();
        manager.music = canvas.GetComponent<AudioSource>();
        manager.music.clip = Resources.Load<AudioClip>("Music/Terminal");
        manager.music.loop = true;
        // Whether the music plays after loading rests on the manager's own scripts; Program prints
        // music.isPlaying to show it.
        manager.music.playOnAwake = false;
        // Makes a Menu (or the given subtype) under the canvas, with a Back button child whose
        // click calls back; for example, Back on SelectBriefing shows Main again.
        Menu Menu(string name, Action back, Type type = null)
        {
            GameObject m = Obj(name, canvas.transform, type ?? typeof(Menu));
            Menu menu = m.GetComponent<Menu>();
            menu.backButton = Obj("Back", m.transform, typeof(Button)).GetComponent<Button>();
            menu.backButton.onClick.AddListener(() => back());
            return menu;
        }
        // The main menu is also the start menu, and its Back button quits.
        manager.main = manager.startMenu = Menu("Main", manager.QuitApplication);
        manager.lessonPanel = Menu("SelectBriefing", () => manager.ShowMenu(manager.main));
        manager.manufacterPanel = Menu("SelectManufacturer", () => manager.ShowMenu(manager.lessonPanel));
        manager.minigamePanel = Menu("SelectMinigame", () => manager.ShowMenu(manager.main));
        manager.rateUsMenu = Menu("RateUs", manager.CloseRatingRequest);
        manager.airbusMenu = Menu("SelectModel_AIRBUS", () => manager.ShowMenu(manager.manufacterPanel));
        manager.boeingMenu = Menu("SelectModel_BOEING", () => manager.ShowMenu(manager.manufacterPanel));
        manager.bombardierMenu = Menu("SelectModel_BOMBARDIER", () => manager.ShowMenu(manager.manufacterPanel));
        manager.embraerMenu = Menu("SelectModel_EMBRAER", () => manager.ShowMenu(manager.manufacterPanel));
        // The cast holds because the component was added as DeniedAccessMenu and
        // GetComponent<Menu> returns that instance.
        var denied = (DeniedAccessMenu)Menu("DeniedAccess", manager.HideAdditionalMenu, typeof(DeniedAccessMenu));
        denied.label = Obj("Label", denied.transform, typeof(Text)).GetComponent<Text>();
        var sfx = canvas.GetComponent<SFXManager>();
        sfx.buttonClick = Obj("Click", canvas.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        sfx.sfxIcons = new[] { Obj("SfxIcon", canvas.transform, typeof(Image)).GetComponent<Image>() };
        sfx.sfxLabels = new[] { Obj("SfxLabel", canvas.transform, typeof(Text)).GetComponent<Text>() };

        GameObject ads = Obj("SelfAds", null, typeof(SelfAdsManager));
        // Arguments are evaluated innermost first, so Main is made under SelfAds, then Button_NEWS
        // under it, then Text.
        Obj("Text", Obj("Button_NEWS", Obj("Main", ads.transform).transform).transform, typeof(Text));
        Obj("AdsImage", Obj("AdsPanel", ads.transform).transform, typeof(Image));

        GameObject social = Obj("GameServices", null, typeof(SocialWrapper), typeof(GameServiceButton));
        foreach (string child in new[] { "ButtonImage", "Active", "Deactive" }) Obj(child, social.transform, typeof(Image));

        GameObject selection = Obj("AgentSelection", null, typeof(AgentSelectionManager));
        var agents = selection.GetComponent<AgentSelectionManager>();
        agents.selectionCircle = Obj("SelectionCircle", selection.transform, typeof(Animator)).transform;
        agents.agents = new StandingAgent[2];
        // Index 0 is the male trainer at x -1 and index 1 the female at x 1; each agentIndex
        // matches its slot in agents.
        for (int i = 0; i < 2; i++)
        {
            GameObject figure = Obj(i == 0 ? "MaleTrainer" : "FemaleTrainer", selection.transform, typeof(Animator), typeof(BoxCollider), typeof(AgentSelection), typeof(StandingAgent));
            figure.transform.position = new Vector3(i == 0 ? -1f : 1f, 0f, 0f);
            figure.GetComponent<BoxCollider>().size = new Vector3(0.8f, 3.6f, 0.8f);
            figure.GetComponent<AgentSelection>().agentIndex = i;
            figure.GetComponent<StandingAgent>().idleAnimName = "Idle";
            // The Center child sits at the figure's own origin.
            figure.GetComponent<StandingAgent>().centerPoint = Obj("Center", figure.transform).transform;
            agents.agents[i] = figure.GetComponent<StandingAgent>();
        }

        // Activating each root wakes its components and those of its children in this order, so
        // the canvas scripts wake last.
        foreach (GameObject root in new[] { camera, places, events, ads, social, selection, canvas }) root.SetActive(true);
    }

    /// <summary>The screen menu that is open, if any.</summary>
    public static string OpenMenu()
    {
        // Only active objects are found; with no open menu the result is null, which Program's
        // string concatenation prints as empty.
        return UnityEngine.Object.FindObjectsOfType<Menu>().Where(m => m.IsOpen && !(m is DeniedAccessMenu)).Select(m => m.name).FirstOrDefault();
    }
}
