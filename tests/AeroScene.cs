// The evacuation game's scenes as the engine's host builds them: the version menu, and the play scene with the
// ShortCabin seats, exits L1/R1 (slides) and LeftOverwing1, passenger and crew models with the animator table that
// the behaviours wait on, the managers and the game canvas.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// HostScenes registers the level-choice prefab and hooks SceneManager.sceneLoaded, so each later
/// load of a menu or AeroSims scene is built in code by BuildMenu or BuildPlay. Objects come from
/// At, which walks a slash-separated path and reuses any child already there, so calls sharing a
/// prefix build one tree. Root objects are active at once, while the menu canvas, the simulation
/// and the game canvas are switched on only after their fields and children are set. Play follows
/// the path a player takes into a level and returns the manager singleton. The static mixer and
/// FullStar are shared by every scene the handler builds.
/// </summary>
public static class AeroScene
{
    /// <summary>
    /// Every scene's sound manager gets this one mixer, so a volume set in one scene carries into
    /// the next.
    /// </summary>
    public static readonly AudioMixer mixer = new AudioMixer();
    /// <summary>
    /// Menus and the game canvas get this as their full star; a star counts as lit when its Image
    /// holds this very instance.
    /// </summary>
    public static readonly Sprite FullStar = new Sprite();

    /// <summary>Registers the level-choice prefab and builds the game's scenes when they load.</summary>
    public static void HostScenes()
    {
        GameObject choice = Host.Prefab("AeroLevelChoice");
        choice.AddComponent<AeroLevelChoice>();
        // Play instantiates this through Resources.Load under the same name.
        Host.Register("AeroLevelChoice", choice);
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // The checks run in this order: AeroSimsLuggageMenu also starts with AeroSims but ends
            // with Menu, so it gets the Luggage menu, and AeroSimsLifeVestMenu, lacking Luggage,
            // gets the LifeVest one. Of play scenes only AeroSimsLuggage gets LandEvacuation; any
            // other AeroSims name gets WaterEvacuation.
            if (scene.name.EndsWith("Menu")) BuildMenu(scene.name.Contains("Luggage") ? AeroLevelChoice.AeroGameVersion.Luggage : AeroLevelChoice.AeroGameVersion.LifeVest);
            else if (scene.name.StartsWith("AeroSims")) BuildPlay(scene.name == "AeroSimsLuggage" ? "LandEvacuation" : "WaterEvacuation");
        };
    }

    /// <summary>Enters a level as the menu does: the level choice, then the scene, then one frame.</summary>
    public static SimulationManager Play(AeroLevelChoice.AeroGameVersion version, int level)
    {
        // The choice is made and filled in before the load, with a frame between, as the menu
        // would have left it.
        var choice = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("AeroLevelChoice"))).GetComponent<AeroLevelChoice>();
        choice.gameVersion = version;
        choice.chosenLevel = level;
        Host.Frame();
        // The enum names give AeroSimsLuggage or AeroSimsLifeVest; outside a frame the load, and
        // so BuildPlay, runs inside this call, and the next frame lets the new scene run before
        // the manager is read.
        SceneManager.LoadScene("AeroSims" + version);
        Host.Frame();
        return SimulationManager.simulationManagerInstance;
    }

    /// <summary>The object at path under root (made when missing), with the components added.</summary>
    public static GameObject At(Transform root, string path, params Type[] components)
    {
        Transform t = root;
        // Example: a call for LevelPanel/Button0 makes LevelPanel and Button0; a later call for
        // LevelPanel/Button1 finds LevelPanel and makes only Button1.
        foreach (string n in path.Split('/')) t = t.Find(n) ?? TerminalScene.Obj(n, t).transform;
        // Components are added on every call, even to an object that already existed, so a second
        // call with the same type adds a second component.
        foreach (Type c in components) t.gameObject.AddComponent(c);
        return t.gameObject;
    }

    static void All(Transform root, string paths, Type component)
    {
        // Paths split on spaces, so names with spaces, like the Bip001 bones in Model, must go
        // through At instead.
        foreach (string p in paths.Split(' ')) At(root, p, component);
    }

    static GameObject Root(string name, params Type[] components)
    {
        GameObject go = TerminalScene.Obj(name, null, components);
        go.SetActive(true);
        return go;
    }

    static void Common()
    {
        // Both scenes start with the event system that Select and Click rely on, an audio source
        // and the sound manager tied to the shared mixer.
        Root("EventSystem", typeof(EventSystem));
        Root("Aero2DFeedback", typeof(AudioSource));
        Root("Sound", typeof(AeroSoundManager)).GetComponent<AeroSoundManager>().aeroMixer = mixer;
    }

    static void BuildMenu(AeroLevelChoice.AeroGameVersion version)
    {
        Common();
        GameObject canvas = TerminalScene.Obj("MenuCanvas", null, typeof(AeroMenu));
        // Version and star are set while the canvas is still off; it is switched on only at the
        // end of this method.
        canvas.GetComponent<AeroMenu>().gameVersion = version;
        canvas.GetComponent<AeroMenu>().fullStar = FullStar;
        Transform c = canvas.transform;
        All(c, "MainPanel/BestLabel/Value LevelPanel/BestLabel/Value", typeof(Text));
        for (int i = 0; i < 10; i++)
        {
            Transform b = At(c, "LevelPanel/Button" + i, typeof(Button)).transform;
            // Only Button0 starts clickable.
            b.GetComponent<Button>().interactable = i == 0;
            All(b, "Star1 Star2 Star3 New Level Lock", typeof(Image));
            At(b, "Score", typeof(Text));
            // Every part of a level button starts hidden except Lock on buttons 1 to 9: Button0
            // shows nothing, Button3 only its Lock.
            foreach (Transform part in b) part.gameObject.SetActive(part.name == "Lock" && i > 0);
        }
        // Four instruction pages with only IPanel0 showing, and NextButton visible while
        // PlayButton is hidden.
        for (int i = 0; i < 4; i++) At(c, "InstructionPanel/IPanel" + i).SetActive(i == 0);
        All(c, "InstructionPanel/NextButton InstructionPanel/PlayButton", typeof(Button));
        c.Find("InstructionPanel/PlayButton").gameObject.SetActive(false);
        canvas.SetActive(true);
    }

    /// <summary>The seated idle holds Seated, as the controller's default does.</summary>
    class SitsDown : StateMachineBehaviour
    {
        /// <summary>
        /// Entering Seated sets Seated true, so the transition to StandUpOnSeatBlock, which needs
        /// Seated false (IfNot), waits until a script clears it.
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { animator.SetBool("Seated", true); }
    }

    static RuntimeAnimatorController PassengerTable()
    {
        var table = new RuntimeAnimatorController();
        // OnSeatBlock false moves IdleOnSeatBlockStill to OnAisleEdge; the last transition names
        // Seated for leaving Locomotion.Idle for SitDownOnAisle.
        table.AddState("Seated", 1f, null, new SitsDown()).AddState("IdleOnSeatBlockStill").AddState("OnAisleEdge")
            .AddState("Locomotion.Idle").AddState("StandUpOnSeatBlock", 0.2f, "IdleOnSeatBlockStill").AddState("SitDownOnAisle", 0.2f, "Seated")
            .AddTransition("Seated", "StandUpOnSeatBlock", "Seated", AnimatorConditionMode.IfNot)
            .AddTransition("IdleOnSeatBlockStill", "OnAisleEdge", "OnSeatBlock", AnimatorConditionMode.IfNot)
            .AddTransition("Locomotion.Idle", "SitDownOnAisle", "Seated");
        // Each side adds a SideStep state and a StepOn…AisleFrontFacing state, both reached under
        // the same SideStep parameter, from IdleOnSeatBlockStill and OnAisleEdge respectively.
        foreach (string side in new[] { "Left", "Right" })
            table.AddState("SideStep" + side, 0.2f, "IdleOnSeatBlockStill").AddState("StepOn" + side + "AisleFrontFacing", 0.2f, "Locomotion.Idle")
                .AddTransition("OnAisleEdge", "StepOn" + side + "AisleFrontFacing", "SideStep" + side)
                .AddTransition("IdleOnSeatBlockStill", "SideStep" + side, "SideStep" + side);
        // Each clip becomes a state with no source state, entered under a parameter of the clip's
        // name; only InflateLifeVest gets another state name, InflateLifeVestStanding.
        foreach (string clip in "UnfastenSeatBelt StandUpFastened TakeAndWearLifeVest TryTakingLifeVest TakeLuggage ExitOnRaft InflateAndExitOnRaft InflateLifeVest".Split(' '))
        {
            string state = clip == "InflateLifeVest" ? "InflateLifeVestStanding" : clip;
            // Raft, Inflate and TakeLuggage clips name Locomotion.Idle, the rest Seated:
            // TakeAndWearLifeVest gives Seated, InflateAndExitOnRaft gives Locomotion.Idle.
            table.AddState(state, 0.3f, clip.Contains("Raft") || clip.Contains("Inflate") || clip == "TakeLuggage" ? "Locomotion.Idle" : "Seated")
                .AddTransition(null, state, clip);
        }
        table["Locomotion.Idle"].turnParameter = "Direction";
        return table;
    }

    static GameObject Model(Transform parent, string name, bool female, bool passenger)
    {
        GameObject m = At(parent, name, typeof(Animator), typeof(NavMeshAgent), typeof(NavMeshObstacle), typeof(CapsuleCollider), typeof(AudioSource));
        // The Person layer is defined at the top of BuildPlay, before any model is made.
        m.layer = LayerMask.NameToLayer("Person");
        m.GetComponent<CapsuleCollider>().radius = 0.25f;
        // Crew models stop here with only a CrewPersonalizationManager; passengers also get the
        // animator table, click handling, vests, bag and head sprites.
        if (!passenger)
        {
            m.AddComponent<CrewPersonalizationManager>().female = female;
            return m;
        }
        m.GetComponent<Animator>().runtimeAnimatorController = PassengerTable();
        m.AddComponent<PassengerPersonalizationManager>().female = female;
        m.AddComponent<AeroPassengerClick>();
        const string spine = "Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/";
        const string hand = spine + "Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/";
        At(m.transform, spine + "LifeVest", typeof(SkinnedMeshRenderer));
        At(m.transform, hand + "LifeVest", typeof(SkinnedMeshRenderer));
        At(m.transform, hand + "LifeVest_Pouch", typeof(MeshRenderer));
        GameObject bag = At(m.transform, hand + "LuggageHorizontal", typeof(BoxCollider), typeof(MeshRenderer), typeof(AeroLuggageClick));
        bag.GetComponent<Collider>().enabled = false;
        bag.SetActive(false);
        Transform sprites = At(m.transform, spine + "Bip001 Neck/Bip001 Head/AeroSprites", typeof(CapsuleCollider)).transform;
        At(sprites, "QuestionSprite", typeof(SpriteRenderer), typeof(AeroSpriteClick));
        At(sprites, "ThoughtSprite", typeof(SpriteRenderer));
        return m;
    }

    static void Exit(Transform cabin, string name, float x, float z = 1f)
    {
        Transform door = At(cabin, name, typeof(AudioSource)).transform;
        // Example for L1 (x -1.5, z 1): door at (-1.5, 0, 1), AislePlace at (-0.3, 0, 0.6),
        // CrewHandle at (-0.75, 1, 1).
        door.position = new Vector3(x, 0f, z);
        At(door, "AislePlace").transform.position = new Vector3(x / 5f, 0f, z - 0.4f);
        At(door, "CrewPlace/CrewHandle").transform.position = new Vector3(x / 2f, 1f, z);
        GameObject slide = At(door, "Slide", typeof(Animator), typeof(MeshRenderer));
        // Slide states Folded, SlideDeploying and SlideFullyDeployed; SlideDeploying is reached
        // under StartDeploy.
        slide.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().AddState("Folded")
            .AddState("SlideDeploying", 1f, "SlideFullyDeployed").AddState("SlideFullyDeployed").AddTransition(null, "SlideDeploying", "StartDeploy");
        At(slide.transform, "SlideCollider").SetActive(false);
        var d = door.gameObject.AddComponent<Door>();
        d.doorModel = At(door, "DoorModel", typeof(Animator));
        d.handTarget = At(door, "DoorModel/Handle").transform;
        door.gameObject.AddComponent<Slide>().slideGameObject = slide;
    }

    /// <summary>The AeroSims play scene; scenario is a file under Resources/XML/Scenarios.</summary>
    static void BuildPlay(string scenario)
    {
        // Layers come first, because Model looks up Person by name.
        Host.DefineLayer("Person", 8);
        Host.DefineLayer("SelectablePerson", 9);
        Host.DefineLayer("InteractiveItems", 10);
        Common();
        Root("Managers", typeof(BehaviorManager));
        foreach (string name in "FadePanel TerrainAttachedObjects FloorPlane AircraftFront Player".Split(' '))
            Root(name, typeof(Image));
        GameObject.Find("AircraftFront").transform.position = new Vector3(0f, 0f, 10f);
        GameObject.Find("Player").tag = "Player";
        GameObject camera = Root("Main Camera", typeof(Camera), typeof(AeroController));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 1.5f, -8f);
        At(camera.transform, "AudioListener");

        Transform cabin = Root("PlaneAndPlaceholders").transform;
        for (int row = 1; row <= 5; row++)
            for (int c = 0; c < 6; c++)
                At(cabin, "ABCDEF"[c] + "0" + row).transform.position = new Vector3(c < 3 ? c * 0.5f - 1.6f : c * 0.5f - 0.9f, 0f, -row);
        At(cabin, "StepCube", typeof(BoxCollider)).transform.position = new Vector3(0f, -50f, 0f);
        At(cabin, "CrewL1").transform.position = new Vector3(-0.8f, 0f, 0.8f);
        At(cabin, "CrewR1").transform.position = new Vector3(0.8f, 0f, 0.8f);
        Exit(cabin, "L1", -1.5f);
        Exit(cabin, "R1", 1.5f);
        // LeftOverwing1 lies at z -4, among the rows, with its AislePlace at (-0.32, 0, -4.4).
        Exit(cabin, "LeftOverwing1", -1.6f, -4f);

        Transform models = At(Root("Characters").transform, "Models").transform;
        models.position = new Vector3(0f, -100f, 0f);
        GameObject sim = TerminalScene.Obj("Simulation", null, typeof(SimulationManager));
        var manager = sim.GetComponent<SimulationManager>();
        manager.scenarioName = scenario;
        manager.noAnimDistance = 100f;
        // Two passenger models with even expected frequencies; the female flag is set on
        // PassengerModel1 and CrewModel0.
        manager.passengerModels = new[] { Model(models, "PassengerModel0", false, true), Model(models, "PassengerModel1", true, true) };
        manager.passengerModelExpectedFrequencies = new[] { 50f, 50f };
        manager.crewModels = new[] { Model(models, "CrewModel0", true, false), Model(models, "CrewModel1", false, false) };

        GameObject canvas = TerminalScene.Obj("GameCanvas", null, typeof(RectTransform), typeof(AeroUI));
        Transform ui = canvas.transform;
        // Each name gets the ResultPanel/ prefix: Replace puts it after every space and Insert
        // before the first, so "TitleText FinalText" becomes "ResultPanel/TitleText
        // ResultPanel/FinalText", and Background/BestLabel/Value becomes
        // ResultPanel/Background/BestLabel/Value.
        All(ui, "TitleText FinalText BaseText CorrectText LuggagesText NotTakenLifeVestText NotInflatedLifeVestText SavedTimeText FinalScoreText Background/BestLabel/Value Reward/RewardNum".Replace(" ", " ResultPanel/").Insert(0, "ResultPanel/"), typeof(Text));
        At(ui, "ResultPanel", typeof(Animator), typeof(AudioSource), typeof(AeroResultPanelEvents));
        All(ui, "ResultPanel/Star2 ResultPanel/Star3 InfoPanel/SavedOutsidePanel/SavedInsidePanel InfoPanel/ClockOutsidePanel/ClockInsidePanel", typeof(Image));
        // Five error markers, Panel0 to Panel4.
        for (int i = 0; i < 5; i++) At(ui, "InfoPanel/ErrorOutsidePanel/HorizontalGroupPanel/Panel" + i + "/ErrorInsidePanel", typeof(Image));
        All(ui, "FailPanel/TitleText FailPanel/FailMotivationText FailPanel/Background/BestLabel/Value InfoPanel/SavedOutsidePanel/SavedPercentText InfoPanel/ErrorOutsidePanel/ErrorPercentText InfoPanel/ClockOutsidePanel/ClockText", typeof(Text));
        // PausePanel and the two warnings are Buttons too.
        All(ui, "ResultPanel/NextButton PauseButton PausePanel LeftWarning RightWarning", typeof(Button));
        At(ui, "InfoPanel", typeof(Animator));
        At(ui, "FullHalo", typeof(RectTransform));
        canvas.GetComponent<AeroUI>().fullStar = FullStar;
        // The simulation is switched on before the canvas, both after every field above is set.
        sim.SetActive(true);
        canvas.SetActive(true);
    }
}
