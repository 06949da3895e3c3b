// The host's part of the fleet mode's scenes: the airport, hangar, menus, animations and globe of "MyFleet", the
// "CabinTour" scene, and the prefabs they load; and the base of the fleet tests.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MyFleet;
using UIManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static TerminalScene;
using static GameTest;

/// <summary>
/// Builds by hand the "MyFleet" and "CabinTour" scenes when FleetTest's sceneLoaded handler fires,
/// and registers the prefabs those scenes load through Host. Build lays out the airport camera and
/// places, then one managers object that holds the fleet components. After that come the canvas
/// menus completed by Fill, a departure and an arrival camera sequence, and the globe with its
/// airports, flight prefab and earth camera. It then switches the roots on and last registers one
/// aircraft prefab per non-null definition, read through AircraftDefinitions.instance. FleetTest
/// runs a loopback UDP time server whose replies follow NTP. Its helpers launch the scene, wait for
/// the time to load, seed a saved fleet and read gates.
/// </summary>
static class FleetScene
{
    public static Transform Child(string name, Component parent)
    {
        // Creates a child object named name under parent and returns its transform.
        return Obj(name, parent.transform).transform;
    }

    public static T At<T>(this T c, float x, float y, float z) where T : Component
    {
        // Sets the world position and returns c, so the call can be chained after Add.
        c.transform.position = new Vector3(x, y, z);
        return c;
    }

    /// <summary>Gives every empty Text, Image, Button and GameObject field of c a child object of the field's name.</summary>
    public static T Fill<T>(T c) where T : Component
    {
        // GetFields lists public fields, inherited ones included. Only fields that are still null
        // are filled, so anything wired before Fill is kept. A GameObject field gets the new
        // object itself; the other three types get the component added to it.
        foreach (var f in c.GetType().GetFields())
            if (f.GetValue(c) == null && new[] { typeof(GameObject), typeof(Text), typeof(Image), typeof(Button) }.Contains(f.FieldType))
                f.SetValue(c, f.FieldType == typeof(GameObject) ? Obj(f.Name, c.transform) : (object)Obj(f.Name, c.transform, f.FieldType).GetComponent(f.FieldType));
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
        // The aircraft body sits 10 units forward of the prefab's own transform.
        a.aircraftRoot.localPosition = new Vector3(0f, 0f, 10f);
        Add<CameraPlace>("CameraPlace", p.transform).At(0f, 10f, -40f);
        var ap = p.AddComponent<AircraftPersonalization>();
        ap.settedLivery = new AircraftPersonalization.AircraftLivery { livery = "Livery_00", sticker = "Sticker_00" };
        ap.fuselageRenderer = new Renderer[] { Add<MeshRenderer>("Fuselage", a.aircraftRoot) };
        ap.stickerRenderer = Add<MeshRenderer>("Sticker", a.aircraftRoot);
        // Fuselage and sticker share one Standard-shader material.
        ap.fuselageRenderer[0].sharedMaterial = ap.stickerRenderer.sharedMaterial = new Material(Shader.Find("Standard"));
        // Created in the order nav, spot, beacons, strobo, which the tuple below relies on; each
        // gets a child named "Light".
        AircraftLights[] lights = new[] { "NavLights", "SpotLights", "Beacons", "StroboLights" }.Select(n => Add<AircraftLights>(n, a.aircraftRoot)).ToArray();
        foreach (var l in lights) Child("Light", l);
        (ap.navLightsObject, ap.spotLightsObject, ap.beaconsObject, ap.stroboLightsObject) = (lights[0], lights[1], lights[2], lights[3]);
        ap.shadow = Obj("Shadow", a.aircraftRoot);
        // Registered as "Aircraft/" plus the definition's prefab name, where the fleet code loads
        // it from.
        Host.Register("Aircraft/" + d.prefabName, p);
    }

    static void Items(Transform canvas, ItemMenu.ItemType type, params string[] names)
    {
        var menu = Fill(Add<ItemMenu>(type + "Menu", canvas));
        menu.itemType = type;
        menu.buyButton = Fill(Add<BuyItemButton>("Buy", menu));
        menu.firstButton = Fill(Add<ItemButton>("Item", Add<RectTransform>("Content", menu))).transform;
        Add<Image>("Image", Child("Mask", menu.firstButton));
        // Each menu item is an empty sprite that carries only a name; the matching textures are
        // registered under the same names.
        menu.items = names.Select(n => new Sprite { name = n }).ToList();
        // Livery names go under "Liveries/", and every other type under "Stickers/".
        foreach (string n in names) Host.Register((type == ItemMenu.ItemType.Livery ? "Liveries/" : "Stickers/") + n, new Texture2D { name = n });
    }

    /// <summary>A departure or arrival: two camera paths of 4 units along z from the first gate, two camera points
    /// beside each.</summary>
    static AircraftAnimation.CompleteAnimation Sequence(Component parent, AircraftAnimation.AnimationType type)
    {
        var player = Add<CameraPathPlayer>(type + "Player", parent);
        player.viewDuration = 8f;
        player.paths = new CameraPath[2];
        var cameras = new Transform[2];
        for (int s = 0; s < 2; s++)
        {
            player.paths[s] = Add<CameraPath>("Path" + s, player);
            cameras[s] = Child("Cameras" + s, player);
            for (int n = 0; n < 3; n++)
            {
                // Path s has nodes at z 1000+4s, +2 and +4, e.g. path 0 at 1000, 1002, 1004 and
                // path 1 at 1004, 1006, 1008, so the second path continues from the end of the
                // first.
                Child("Node" + n, player.paths[s]).At(0f, 0f, 1000f + 4f * s + 2f * n);
                // Only the first two node steps get a camera point: x -20 and x 20, at height 5
                // and level with the path start.
                if (n < 2) Add<CameraPlace>("Camera" + n, cameras[s]).At(40f * n - 20f, 5f, 1000f + 4f * s).gameObject.AddComponent<Point>();
            }
        }
        // Both sequences list taxi before flying.
        var status = new[] { AircraftPersonalization.Status.taxi, AircraftPersonalization.Status.flying };
        return new AircraftAnimation.CompleteAnimation { type = type, camPath = player, possibleCameras = cameras, aircraftStatus = status };
    }

    public static void BuildCabinTour()
    {
        // The tour plane prefab is registered under the "ExitsTour/" path.
        Host.Register("ExitsTour/Airbus A320", Host.Prefab("Tour").AddComponent<ExitTourPlane>().gameObject);
        var tour = Add<CabinTour>("CabinTour", null);
        tour.gameObject.AddComponent<CameraController>();
        // The main camera sits under the tour's default CameraPlace.
        Add<Camera>("Main Camera", Add<CameraPlace>("Default", tour)).tag = "MainCamera";
        var path = Add<CameraPath>("Path", tour);
        // Three path nodes 3 apart along z at height 1, played by the CameraPathPlayer on the tour
        // object.
        for (int n = 0; n < 3; n++) Child("Node" + n, path).At(0f, 1f, 3f * n);
        tour.gameObject.AddComponent<CameraPathPlayer>().paths = new[] { path };
        tour.startMenu = Fill(Add<CabinTourMenu>("Title", tour));
        tour.gameObject.SetActive(true);
    }

    public static void Build()
    {
        var camera = Add<Camera>("Main Camera", null);
        camera.tag = "MainCamera";
        var places = Obj("Places", null).transform;
        var home = Add<CameraPlace>("Default", places).At(0f, 40f, 850f);
        ((Component)home).transform.rotation = Quaternion.LookRotation(new Vector3(0f, -40f, 150f));
        // The hangar sits far off to the side at x 500, away from the gates.
        var hangar = Add<Hangar>("Hangar", places).At(500f, 0f, 0f);
        hangar.cameraPlace = ((Component)Add<CameraPlace>("HangarCam", places)).transform;
        hangar.inSphere = Child("In", hangar);
        hangar.outSphere = Child("Out", hangar);
        // Both skews use the same 0-to-1 ease-in-out curve.
        hangar.rotationSkew = hangar.forwardSkew = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        // One object holds all these managers, which the tests reach through their instances.
        GameObject managers = Obj("Managers", null, typeof(EventSystem), typeof(AircraftDefinitions), typeof(MyFleet.InteractionManager),
            typeof(FadeToBlack), typeof(SaveManager), typeof(OnlineTimeManager), typeof(CameraManager), typeof(FleetManager), typeof(ConditionSwitcher));
        managers.GetComponent<AircraftDefinitions>().aircraftSprites = new Sprite[28];
        managers.GetComponent<CameraManager>().defaultPlace = home;
        // Points time requests at the loopback server FleetTest opened.
        managers.GetComponent<OnlineTimeManager>().port = FleetTest.TimePort;
        // Two gates at x 0 and 60, both at z 1000, the line the home camera looks at.
        managers.GetComponent<FleetManager>().gates = new[] { 0, 1 }.Select(i => Add<Gate>("Gate" + i, managers.transform).At(i * 60f, 0f, 1000f)).ToArray();
        // One object per Condition name, in enum order.
        managers.GetComponent<ConditionSwitcher>().conditionObjects = Enum.GetNames(typeof(ConditionSwitcher.Condition)).Select(n => Obj(n, managers.transform)).ToArray();

        var menus = Add<MyFleetMenuManager>("Canvas", null);
        Transform c = menus.transform;
        // The main menu doubles as the start menu.
        menus.mainMenu = menus.startMenu = Fill(Add<Menu>("Main", c));
        menus.contextualMenu = Fill(Add<ContextualMenu>("Contextual", c));
        // Each dialog gets an object named after its type, with its UI fields filled.
        foreach (Type t in new[] { typeof(CustomizeMenu), typeof(SpecMenu), typeof(ConditionsMenu), typeof(DeniedDialog), typeof(GenericDialog), typeof(PurchaseDialog), typeof(FlightInfo) })
            Fill(Obj(t.Name, c, t).GetComponent(t));
        Items(c, ItemMenu.ItemType.Livery, "Livery_00", "Livery_01", "Livery_02");
        Items(c, ItemMenu.ItemType.Sticker, "Sticker_00", "Sticker_01");
        var departures = Fill(Add<DepartureManager>("Departures", c));
        departures.contentRect = Child("Content", departures);
        departures.firstButton = Fill(Obj("Row", departures.contentRect, typeof(Button), typeof(CanvasGroup), typeof(DestinationButton)).GetComponent<DestinationButton>()).transform;
        var letters = Add<LetterSelection>("Letters", departures);
        (letters.min, letters.max, letters.index) = (Child("A", letters), Child("Z", letters), Child("Index", letters));
        // The letter bar runs from A at x 0 to Z at x 250.
        letters.max.localPosition = new Vector3(250f, 0f, 0f);
        var arrivals = Fill(Add<ArrivalManager>("Arrivals", c));
        arrivals.firstSlot = Child("Slot", arrivals);
        arrivals.flightSlotPrefab = Fill(Host.Prefab("FlightSlot").AddComponent<FlightSlot>()).transform;

        var animation = Fill(Add<AircraftAnimation>("Animation", null));
        animation.gameObject.AddComponent<AudioSource>();
        animation.skipMenu = Fill(Add<Menu>("SkipMenu", c));
        // Departure comes first and arrival second.
        animation.animations = new[] { Sequence(animation, AircraftAnimation.AnimationType.Departure), Sequence(animation, AircraftAnimation.AnimationType.Arrival) };

        var earth = Add<EarthData>("Earth", null);
        earth.tag = "Earth";
        earth.radius = 10f;
        GameObject pin = Host.Prefab("Pin");
        Child("Pin", pin.transform).gameObject.AddComponent<MeshRenderer>();
        Add<Text>("Text", Obj("Airport code", pin.transform, typeof(CanvasGroup), typeof(LabelVisibility)).transform);
        var airports = Add<AirportManager>("Airports", earth);
        // Each of these airports gets its coordinates and the pin prefab.
        foreach (var (city, latitude, longitude) in new[] { ("OKLAHOMA CITY", 35.5f, -97.5f), ("TULSA", 36.2f, -96f), ("ROME", 41.9f, 12.5f) })
        {
            var airport = Add<LocateOnEarth>(city, airports);
            (airport.tag, airport.latitude, airport.longitude, airport.pinPrefab) = ("Airport", latitude, longitude, pin);
        }
        // LONDON is tagged as an airport but gets no coordinates or pin.
        Add<LocateOnEarth>("LONDON", airports).tag = "Airport";
        var flight = Host.Prefab("Flight").AddComponent<FlightManager>();
        flight.airplane = Add<Resize>("Airplane", flight).transform;
        flight.airplane.GetComponent<Resize>().scaleScaler = 3f;
        var plane = Add<ResizeByFoV>("Plane", flight.airplane);
        (plane.tag, plane.objectToResize) = ("Plane", ResizeByFoV.Type.GenericObject);
        plane.gameObject.AddComponent<BoxCollider>();
        flight.path = Add<LineRenderer>("Path", flight);

        var touch = Add<TouchRotateCamera>("EarthCamera", null);
        var earthCamera = Add<Camera>("Main Camera", touch);
        earthCamera.tag = "MainCamera";
        // The earth camera sits 30 units back along z from its parent.
        earthCamera.transform.localPosition = new Vector3(0f, 0f, -30f);
        (touch.maxFieldOfView, touch.minFieldOfView, touch.zoomByFoV, touch.rotationSpeed, touch.zoomSpeed, touch.flightParent) = (60f, 20f, true, 100f, 1f, earth.transform);
        touch.recenterIcon = Obj("Recenter", touch.transform, typeof(Image), typeof(RecenterAppearance)).GetComponent<RecenterAppearance>();
        var atc = Fill(Add<AirTrafficControl>("Globe", null));
        atc.gameObject.AddComponent<ConditionsManager>();
        atc.gameObject.AddComponent<AirplaneSizeSlider>().multipliers = new[] { 0.5f, 1f, 2f };
        (atc.flightPrefab, atc.maxFlights, atc.spaceBetweenAltitudes, atc.lightsToBeDisabled) = (flight.gameObject, 10, 0.2f, new GameObject[0]);
        (atc.airportCamera, atc.earthCamera, atc.earthSkybox) = (camera.gameObject, touch.gameObject, new Material(Shader.Find("Skybox")));
        atc.toggleShowFlightButton = Add<Text>("Show", atc);
        atc.worldMenu = Fill(Add<Menu>("World", c));

        var viewpoint = Add<ViewpointController>("Viewpoint", null);
        foreach (Component root in new Component[] { camera, places, managers.transform, viewpoint, menus, animation, earth, atc }) root.gameObject.SetActive(true);
        // Runs after activation and reads the definition list, one prefab per non-null entry.
        foreach (var d in AircraftDefinitions.instance.AircraftList.Where(d => d != null)) Prefab(d);
    }
}

/// <summary>The base of the fleet tests: each fleet scene is built when it loads, and a network time server on this
/// machine answers with ServerTime (not at all while it is null).</summary>
public abstract class FleetTest : GameTest
{
    /// <summary>
    /// The port the OS gave the loopback server; Build hands it to OnlineTimeManager.
    /// </summary>
    public static readonly int TimePort;
    /// <summary>
    /// Null makes the server read and drop requests, so tests can have the time never arrive.
    /// </summary>
    public static DateTime? ServerTime;
    /// <summary>
    /// Port 0 lets the OS choose a free port; the socket is static and shared by every fleet test.
    /// </summary>
    static readonly UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

    static FleetTest()
    {
        TimePort = ((IPEndPoint)server.Client.LocalEndPoint).Port;
        // A background thread, so it does not keep the process alive after the tests.
        new Thread(() =>
        {
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                server.Receive(ref from);
                if (ServerTime == null) continue;
                var answer = new byte[48];
                // Seconds since 1900 are taken as a uint and byte-reversed from BitConverter's
                // little-endian form into network order, then written at byte 40 of the 48-byte
                // reply, where an NTP reply carries its transmit seconds.
                BitConverter.GetBytes((uint)(ServerTime.Value - new DateTime(1900, 1, 1)).TotalSeconds).Reverse().ToArray().CopyTo(answer, 40);
                server.Send(answer, 48, from);
            }
        }) { IsBackground = true }.Start();
    }

    protected FleetTest()
    {
        // Each test starts with the server answering a fixed time; a test can set it to null.
        ServerTime = new DateTime(2024, 5, 1, 12, 0, 0);
        // The static saved name is cleared, so no aircraft is left active from an earlier test.
        MyFleet.InteractionManager.savedActiveAircraftName = "";
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "MyFleet") FleetScene.Build();
            if (scene.name == "CabinTour") FleetScene.BuildCabinTour();
        };
    }

    protected static void Launch()
    {
        SceneManager.LoadScene("MyFleet");
        // The wait is skipped when the server stays silent, because it would only run out its
        // limit.
        if (ServerTime != null) WaitForTime();
        Host.Run(1f);
    }

    /// <summary>Runs frames until the network time has come in.</summary>
    protected static void WaitForTime()
    {
        // At most 300 rounds 10 ms apart, about three seconds of wall time, with a frame each
        // round so the reply is picked up.
        for (int i = 0; i < 300 && !OnlineTimeManager.instance.TimeLoaded; i++)
        {
            Thread.Sleep(10);
            Host.Frame();
        }
    }

    /// <summary>Saves a fleet of these aircraft at the first gates, numbered from 1.</summary>
    protected static void Own(params AircraftDefinitions.AircraftID[] ids)
    {
        // Each aircraft is stored as "id,number,gate" joined by ";", e.g. ids 5 and 7 give
        // "5,1,0;7,2,1".
        PlayerPrefs.SetString("Fleet", string.Join(";", ids.Select((id, i) => (int)id + "," + (i + 1) + "," + i)));
    }

    /// <summary>
    /// Returns the aircraft assigned to that gate index.
    /// </summary>
    protected static Aircraft AtGate(int gate) { return FleetManager.instance.gates[gate].AssignedAircraft; }
}
