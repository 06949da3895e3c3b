// The evacuation game's scenes as the engine's host builds them: the version menu, and the play scene with the
// cabin (seats of the ShortCabin map, doors L1/R1 with slides), passenger and crew models with the animator tables
// that the behaviours wait on, the managers and the game canvas.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class AeroScene
{
    public static readonly AudioMixer mixer = new AudioMixer();
    public static readonly Sprite FullStar = new Sprite();

    /// <summary>Builds the evacuation game's scenes when they load.</summary>
    public static void HostScenes()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name.EndsWith("Menu")) BuildMenu(scene.name.Contains("Luggage") ? AeroLevelChoice.AeroGameVersion.Luggage : AeroLevelChoice.AeroGameVersion.LifeVest);
            else if (scene.name.StartsWith("AeroSims")) BuildPlay(scene.name == "AeroSimsLuggage" ? "LandEvacuation" : "WaterEvacuation");
        };
    }

    /// <summary>The object at path under root (made when missing), with the components added.</summary>
    public static GameObject At(Transform root, string path, params Type[] components)
    {
        Transform t = root;
        foreach (string n in path.Split('/')) t = t.Find(n) ?? TerminalScene.Obj(n, t).transform;
        foreach (Type c in components) t.gameObject.AddComponent(c);
        return t.gameObject;
    }

    static GameObject Root(string name, params Type[] components)
    {
        GameObject go = TerminalScene.Obj(name, null, components);
        go.SetActive(true);
        return go;
    }

    /// <summary>Enters the play scene as the menu does: the level choice first, then the scene, one frame.</summary>
    public static SimulationManager Play(AeroLevelChoice.AeroGameVersion version, int level)
    {
        var choice = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("AeroLevelChoice"))).GetComponent<AeroLevelChoice>();
        choice.gameVersion = version;
        choice.chosenLevel = level;
        SimulationManager sim = BuildPlay(version == AeroLevelChoice.AeroGameVersion.Luggage ? "LandEvacuation" : "WaterEvacuation");
        Host.Frame();
        return sim;
    }

    public static void RegisterPrefabs()
    {
        GameObject choice = Host.Prefab("AeroLevelChoice");
        choice.AddComponent<AeroLevelChoice>();
        Host.Register("AeroLevelChoice", choice);
    }

    static void Sound(GameObject go)
    {
        go.AddComponent<AeroSoundManager>().aeroMixer = mixer;
    }

    public static AeroMenu BuildMenu(AeroLevelChoice.AeroGameVersion version)
    {
        Root("EventSystem", typeof(EventSystem));
        Root("Aero2DFeedback", typeof(AudioSource));
        GameObject canvas = TerminalScene.Obj("MenuCanvas", null, typeof(AeroMenu));
        Sound(canvas);
        canvas.GetComponent<AeroMenu>().gameVersion = version;
        canvas.GetComponent<AeroMenu>().fullStar = FullStar;
        Transform c = canvas.transform;
        At(c, "MainPanel/BestLabel/Value", typeof(Text));
        At(c, "LevelPanel/BestLabel/Value", typeof(Text));
        for (int i = 0; i < 10; i++)
        {
            GameObject b = At(c, "LevelPanel/Button" + i, typeof(Button));
            b.GetComponent<Button>().interactable = i == 0;
            foreach (string part in new[] { "Star1", "Star2", "Star3", "Score", "New", "Level", "Lock" })
                At(b.transform, part, part == "Score" ? typeof(Text) : typeof(Image)).SetActive(part == "Lock" && i > 0);
        }
        for (int i = 0; i < 4; i++) At(c, "InstructionPanel/IPanel" + i).SetActive(i == 0);
        At(c, "InstructionPanel/NextButton", typeof(Button));
        At(c, "InstructionPanel/PlayButton", typeof(Button)).SetActive(false);
        canvas.SetActive(true);
        return canvas.GetComponent<AeroMenu>();
    }

    static RuntimeAnimatorController PassengerTable()
    {
        var table = new RuntimeAnimatorController();
        table.AddState("Seated", 1f, null, new SitsDown()).AddState("IdleOnSeatBlockStill").AddState("OnAisleEdge")
            .AddState("Locomotion.Idle").AddState("StandUpOnSeatBlock", 0.2f, "IdleOnSeatBlockStill")
            .AddState("SitDownOnAisle", 0.2f, "Seated")
            .AddTransition("Seated", "StandUpOnSeatBlock", "Seated", AnimatorConditionMode.IfNot)
            .AddTransition("IdleOnSeatBlockStill", "OnAisleEdge", "OnSeatBlock", AnimatorConditionMode.IfNot)
            .AddTransition("Locomotion.Idle", "SitDownOnAisle", "Seated");
        foreach (string side in new[] { "Left", "Right" })
            table.AddState("SideStep" + side, 0.2f, "IdleOnSeatBlockStill").AddState("StepOn" + side + "AisleFrontFacing", 0.2f, "Locomotion.Idle")
                .AddTransition("OnAisleEdge", "StepOn" + side + "AisleFrontFacing", "SideStep" + side)
                .AddTransition("IdleOnSeatBlockStill", "SideStep" + side, "SideStep" + side);
        foreach (string clip in new[] { "UnfastenSeatBelt", "StandUpFastened", "TakeAndWearLifeVest", "TryTakingLifeVest", "TakeLuggage", "ExitOnRaft", "InflateAndExitOnRaft", "InflateLifeVest" })
        {
            string state = clip == "InflateLifeVest" ? "InflateLifeVestStanding" : clip;
            table.AddState(state, 0.3f, clip.Contains("Raft") || clip.Contains("Inflate") || clip == "TakeLuggage" ? "Locomotion.Idle" : "Seated")
                .AddTransition(null, state, clip);
        }
        table["Locomotion.Idle"].turnParameter = "Direction";
        return table;
    }

    /// <summary>The seated idle holds Seated, as the controller's default does.</summary>
    class SitsDown : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { animator.SetBool("Seated", true); }
    }

    static GameObject Model(Transform parent, string name, bool female, bool passenger)
    {
        GameObject m = At(parent, name, typeof(Animator), typeof(NavMeshAgent), typeof(NavMeshObstacle), typeof(CapsuleCollider), typeof(AudioSource));
        m.layer = LayerMask.NameToLayer("Person");
        var capsule = m.GetComponent<CapsuleCollider>();
        capsule.radius = 0.25f;
        capsule.height = 1.6f;
        capsule.center = new Vector3(0f, 0.8f, 0f);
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
        At(m.transform, spine + "LifeVest", typeof(SkinnedMeshRenderer)).GetComponent<Renderer>().enabled = false;
        At(m.transform, hand + "LifeVest", typeof(SkinnedMeshRenderer));
        At(m.transform, hand + "LifeVest_Pouch", typeof(MeshRenderer));
        GameObject bag = At(m.transform, hand + "LuggageHorizontal", typeof(BoxCollider), typeof(MeshRenderer), typeof(AeroLuggageClick));
        bag.GetComponent<Collider>().enabled = false;
        bag.SetActive(false);
        GameObject sprites = At(m.transform, spine + "Bip001 Neck/Bip001 Head/AeroSprites", typeof(CapsuleCollider));
        At(sprites.transform, "QuestionSprite", typeof(SpriteRenderer), typeof(AeroSpriteClick));
        At(sprites.transform, "ThoughtSprite", typeof(SpriteRenderer));
        return m;
    }

    static void Exit(Transform cabin, string name, float x, float z = 1f)
    {
        GameObject door = At(cabin, name);
        door.transform.position = new Vector3(x, 0f, z);
        At(door.transform, "AislePlace").transform.position = new Vector3(x / 5f, 0f, z - 0.4f);
        At(door.transform, "CrewPlace/CrewHandle").transform.position = new Vector3(x / 2f, 1f, z);
        GameObject slide = At(door.transform, "Slide", typeof(Animator), typeof(MeshRenderer));
        slide.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
            .AddState("Folded").AddState("SlideDeploying", 1f, "SlideFullyDeployed").AddState("SlideFullyDeployed")
            .AddTransition(null, "SlideDeploying", "StartDeploy");
        At(slide.transform, "SlideCollider").SetActive(false);
        door.AddComponent<AudioSource>();
        var d = door.AddComponent<Door>();
        d.doorModel = At(door.transform, "DoorModel", typeof(Animator));
        d.handTarget = At(door.transform, "DoorModel/Handle").transform;
        d.isFloorLevel = true;
        door.AddComponent<Slide>().slideGameObject = slide;
    }

    /// <summary>The AeroSims play scene; scenario is a file under Resources/XML/Scenarios.</summary>
    public static SimulationManager BuildPlay(string scenario, int passengerModels = 2)
    {
        Host.DefineLayer("Person", 8);
        Host.DefineLayer("SelectablePerson", 9);
        Host.DefineLayer("InteractiveItems", 10);
        Root("EventSystem", typeof(EventSystem));
        Root("FadePanel", typeof(Image));
        Root("TerrainAttachedObjects");
        Root("FloorPlane");
        Root("Aero2DFeedback", typeof(AudioSource));
        Root("AircraftFront").transform.position = new Vector3(0f, 0f, 10f);
        Root("Player").tag = "Player";
        GameObject camera = Root("Main Camera", typeof(Camera), typeof(AeroController));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 1.5f, -8f);
        At(camera.transform, "AudioListener");
        Root("Managers", typeof(BehaviorManager));
        Sound(GameObject.Find("Managers"));

        Transform cabin = Root("PlaneAndPlaceholders").transform;
        for (int row = 1; row <= 5; row++)
            for (int c = 0; c < 6; c++)
                At(cabin, "ABCDEF"[c] + "0" + row).transform.position = new Vector3(c < 3 ? c * 0.5f - 1.6f : c * 0.5f - 0.9f, 0f, -row);
        At(cabin, "StepCube", typeof(BoxCollider)).transform.position = new Vector3(0f, -50f, 0f);
        At(cabin, "CrewL1").transform.position = new Vector3(-0.8f, 0f, 0.8f);
        At(cabin, "CrewR1").transform.position = new Vector3(0.8f, 0f, 0.8f);
        Exit(cabin, "L1", -1.5f);
        Exit(cabin, "R1", 1.5f);
        Exit(cabin, "LeftOverwing1", -1.6f, -4f);

        Transform models = At(Root("Characters").transform, "Models").transform;
        models.position = new Vector3(0f, -100f, 0f);
        GameObject sim = TerminalScene.Obj("Simulation", null, typeof(SimulationManager));
        var manager = sim.GetComponent<SimulationManager>();
        manager.scenarioName = scenario;
        manager.noAnimDistance = 100f;
        manager.passengerModels = new GameObject[passengerModels];
        manager.passengerModelExpectedFrequencies = new float[passengerModels];
        for (int i = 0; i < passengerModels; i++)
        {
            manager.passengerModels[i] = Model(models, "PassengerModel" + i, i % 2 == 1, true);
            manager.passengerModelExpectedFrequencies[i] = 100f / passengerModels;
        }
        manager.crewModels = new[] { Model(models, "CrewModel0", true, false), Model(models, "CrewModel1", false, false) };

        GameObject canvas = TerminalScene.Obj("GameCanvas", null, typeof(RectTransform), typeof(AeroUI));
        Transform ui = canvas.transform;
        foreach (string text in new[] { "TitleText", "FinalText", "BaseText", "CorrectText", "LuggagesText", "NotTakenLifeVestText", "NotInflatedLifeVestText", "SavedTimeText", "FinalScoreText", "Background/BestLabel/Value", "Reward/RewardNum" })
            At(ui, "ResultPanel/" + text, typeof(Text));
        At(ui, "ResultPanel", typeof(Animator), typeof(AudioSource), typeof(AeroResultPanelEvents));
        At(ui, "ResultPanel/NextButton", typeof(Button));
        At(ui, "ResultPanel/Star2", typeof(Image));
        At(ui, "ResultPanel/Star3", typeof(Image));
        foreach (string text in new[] { "TitleText", "FailMotivationText", "Background/BestLabel/Value" })
            At(ui, "FailPanel/" + text, typeof(Text));
        At(ui, "PauseButton", typeof(Button));
        At(ui, "PausePanel");
        At(ui, "InfoPanel", typeof(Animator));
        foreach (string image in new[] { "SavedOutsidePanel/SavedInsidePanel", "ClockOutsidePanel/ClockInsidePanel", "ErrorOutsidePanel/HorizontalGroupPanel/Panel0/ErrorInsidePanel", "ErrorOutsidePanel/HorizontalGroupPanel/Panel1/ErrorInsidePanel", "ErrorOutsidePanel/HorizontalGroupPanel/Panel2/ErrorInsidePanel", "ErrorOutsidePanel/HorizontalGroupPanel/Panel3/ErrorInsidePanel", "ErrorOutsidePanel/HorizontalGroupPanel/Panel4/ErrorInsidePanel" })
            At(ui, "InfoPanel/" + image, typeof(Image));
        foreach (string text in new[] { "SavedOutsidePanel/SavedPercentText", "ErrorOutsidePanel/ErrorPercentText", "ClockOutsidePanel/ClockText" })
            At(ui, "InfoPanel/" + text, typeof(Text));
        At(ui, "LeftWarning");
        At(ui, "RightWarning");
        At(ui, "FullHalo", typeof(RectTransform));
        canvas.GetComponent<AeroUI>().fullStar = FullStar;
        sim.SetActive(true);
        canvas.SetActive(true);
        return manager;
    }
}
