// The host's part of the MyFleet scene for the fleet tests: the airport, hangar and menus that the fleet scripts
// look up, and an aircraft prefab for each catalogue entry.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Linq;
using MyFleet;
using UIManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class FleetScene
{
    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return TerminalScene.Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    public static Transform Child(string name, Transform parent)
    {
        return TerminalScene.Obj(name, parent).transform;
    }

    /// <summary>Gives every empty Text, Image, Button and GameObject field of c a child object of the field's name.</summary>
    public static T Fill<T>(T c) where T : Component
    {
        foreach (var f in c.GetType().GetFields())
            if (f.GetValue(c) == null && (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Text) || f.FieldType == typeof(Image) || f.FieldType == typeof(Button)))
                f.SetValue(c, f.FieldType == typeof(GameObject) ? TerminalScene.Obj(f.Name, c.transform) : (object)TerminalScene.Obj(f.Name, c.transform, f.FieldType).GetComponent(f.FieldType));
        return c;
    }

    static void Prefab(AircraftDefinitions.AircraftDefinition d)
    {
        GameObject p = Host.Prefab(d.prefabName);
        p.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Aircraft/Standing");
        p.AddComponent<BoxCollider>().size = new Vector3(30f, 10f, 30f);
        var a = p.AddComponent<Aircraft>();
        a.id = d.id;
        a.aircraftRoot = Child("Root", p.transform);
        a.aircraftRoot.localPosition = new Vector3(0f, 0f, 10f);
        var look = Add<CameraPlace>("CameraPlace", p.transform);
        look.gameObject.transform.localPosition = new Vector3(0f, 10f, -40f);
        var ap = p.AddComponent<AircraftPersonalization>();
        ap.settedLivery = new AircraftPersonalization.AircraftLivery { livery = "Livery_00", sticker = "Sticker_00" };
        ap.fuselageRenderer = new Renderer[] { Add<MeshRenderer>("Fuselage", a.aircraftRoot) };
        ap.stickerRenderer = Add<MeshRenderer>("Sticker", a.aircraftRoot);
        ap.fuselageRenderer[0].sharedMaterial = new Material(Shader.Find("Standard")) { name = "Generic_Fuselage" };
        ap.stickerRenderer.sharedMaterial = new Material(Shader.Find("Standard"));
        AircraftLights Lights(string name)
        {
            var l = Add<AircraftLights>(name, a.aircraftRoot);
            TerminalScene.Obj("Light", l.transform);
            return l;
        }
        ap.navLightsObject = Lights("NavLights");
        ap.spotLightsObject = Lights("SpotLights");
        ap.beaconsObject = Lights("Beacons");
        ap.stroboLightsObject = Lights("StroboLights");
        ap.shadow = TerminalScene.Obj("Shadow", a.aircraftRoot);
        Host.Register("Aircraft/" + d.prefabName, p);
    }

    static ItemMenu Items(Transform canvas, ItemMenu.ItemType type, params string[] names)
    {
        var menu = Fill(Add<ItemMenu>(type + "Menu", canvas));
        menu.itemType = type;
        menu.buyButton = Fill(Add<BuyItemButton>("Buy", menu.transform));
        menu.firstButton = Fill(Add<ItemButton>("Item", Add<RectTransform>("Content", menu.transform).transform)).transform;
        Add<Image>("Image", TerminalScene.Obj("Mask", menu.firstButton).transform);
        menu.items = names.Select(n => new Sprite { name = n }).ToList();
        foreach (string n in names) Host.Register((type == ItemMenu.ItemType.Livery ? "Liveries/" : "Stickers/") + n, new Texture2D { name = n });
        return menu;
    }

    public static void Build()
    {
        GameObject camera = TerminalScene.Obj("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        GameObject places = TerminalScene.Obj("Places", null);
        var home = Add<CameraPlace>("Default", places.transform);
        home.gameObject.transform.position = new Vector3(0f, 40f, -150f);
        home.gameObject.transform.rotation = Quaternion.LookRotation(-home.gameObject.transform.position);
        var hangar = Add<Hangar>("Hangar", places.transform);
        hangar.gameObject.transform.position = new Vector3(500f, 0f, 0f);
        hangar.cameraPlace = Add<CameraPlace>("HangarCam", places.transform).gameObject.transform;
        hangar.inSphere = Child("In", hangar.gameObject.transform);
        hangar.outSphere = Child("Out", hangar.gameObject.transform);
        hangar.rotationSkew = hangar.forwardSkew = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        GameObject managers = TerminalScene.Obj("Managers", null, typeof(EventSystem), typeof(AircraftDefinitions), typeof(InteractionManager), typeof(ViewpointController),
            typeof(FadeToBlack), typeof(SaveManager), typeof(OnlineTimeManager), typeof(CameraManager), typeof(FleetManager), typeof(ConditionSwitcher));
        managers.GetComponent<AircraftDefinitions>().aircraftSprites = new Sprite[28];
        managers.GetComponent<CameraManager>().defaultPlace = home;
        managers.GetComponent<OnlineTimeManager>().port = FleetTest.TimePort;
        var fleet = managers.GetComponent<FleetManager>();
        fleet.gates = new Gate[2];
        for (int i = 0; i < 2; i++)
        {
            fleet.gates[i] = Add<Gate>("Gate" + i, managers.transform);
            fleet.gates[i].gameObject.transform.position = new Vector3(i * 60f, 0f, 0f);
        }
        var conditions = managers.GetComponent<ConditionSwitcher>();
        conditions.conditionObjects = Enum.GetNames(typeof(ConditionSwitcher.Condition)).Select(n => TerminalScene.Obj(n, managers.transform)).ToArray();

        GameObject canvas = TerminalScene.Obj("Canvas", null, typeof(MyFleetMenuManager));
        var menus = canvas.GetComponent<MyFleetMenuManager>();
        Transform c = canvas.transform;
        menus.mainMenu = menus.startMenu = Fill(Add<Menu>("Main", c));
        menus.contextualMenu = Fill(Add<ContextualMenu>("Contextual", c));
        Fill(Add<CustomizeMenu>("Customize", c));
        Fill(Add<SpecMenu>("Spec", c));
        Fill(Add<ConditionsMenu>("Conditions", c));
        Fill(Add<DeniedDialog>("Denied", c));
        Fill(Add<GenericDialog>("Dialog", c));
        Fill(Add<PurchaseDialog>("Purchase", c));
        Items(c, ItemMenu.ItemType.Livery, "Livery_00", "Livery_01", "Livery_02");
        Items(c, ItemMenu.ItemType.Sticker, "Sticker_00", "Sticker_01");

        foreach (GameObject root in new[] { camera, places, managers, canvas }) root.SetActive(true);
        foreach (var d in AircraftDefinitions.instance.AircraftList.Where(d => d != null)) Prefab(d);
    }
}

/// <summary>The base of the fleet tests: the MyFleet scene is built when it loads, and a network time server on this
/// machine answers with ServerTime (none while it is null).</summary>
public abstract class FleetTest : GameTest
{
    public static readonly int TimePort;
    public static DateTime? ServerTime;
    static readonly UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

    static FleetTest()
    {
        TimePort = ((IPEndPoint)server.Client.LocalEndPoint).Port;
        new Thread(() =>
        {
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                server.Receive(ref from);
                if (ServerTime == null) continue;
                var answer = new byte[48];
                ulong ms = (ulong)(ServerTime.Value - new DateTime(1900, 1, 1)).TotalMilliseconds;
                BitConverter.GetBytes((uint)(ms / 1000)).Reverse().ToArray().CopyTo(answer, 40);
                BitConverter.GetBytes((uint)((ms % 1000) * 0x100000000UL / 1000)).Reverse().ToArray().CopyTo(answer, 44);
                server.Send(answer, 48, from);
            }
        }) { IsBackground = true }.Start();
    }

    protected FleetTest()
    {
        ServerTime = new DateTime(2024, 5, 1, 12, 0, 0);
        InteractionManager.savedActiveAircraftName = "";
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "MyFleet") FleetScene.Build(); };
    }

    protected static void Launch(float seconds = 1f)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("MyFleet");
        Host.Run(seconds);
    }

    /// <summary>Saves a fleet of these aircraft at the first gates, numbered from 1.</summary>
    protected static void Own(params AircraftDefinitions.AircraftID[] ids)
    {
        PlayerPrefs.SetString("Fleet", string.Join(";", ids.Select((id, i) => (int)id + "," + (i + 1) + "," + i)));
    }
}
