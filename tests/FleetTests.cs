// The fleet mode's jobs: focus, buy, customise, weather conditions, specs and retire at the airport; departure,
// arrival, the globe, the cabin tour, and the flight pages waiting for network time.
using System;
using System.Linq;
using MyFleet;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static FleetScene;
using static MyFleet.AircraftDefinitions;
using Condition = MyFleet.ConditionSwitcher.Condition;
using Object = UnityEngine.Object;

/// <summary>
/// The asserts below rely on a starting balance of 2000 coins. The denied-purchase test checks that
/// figure directly, and the buy, condition, retire and redeem tests derive their totals from it.
/// </summary>
public class FleetTests : FleetTest
{
    /// <summary>
    /// Makes the gate-0 aircraft the active one and runs one frame so the focus is applied before
    /// the caller opens menus from it. It then reads the gate again instead of reusing the aircraft
    /// it passed in.
    /// </summary>
    static Aircraft Focus()
    {
        MyFleet.InteractionManager.instance.SetActivePlane(AtGate(0), true);
        Host.Frame();
        return AtGate(0);
    }

    [Fact]
    public void ClickingAnOwnedAircraftFocusesItAndBackResetsTheView()
    {
        Own(AircraftID.A320);
        Launch();
        // The click aims 3 units above the aircraft's origin, projected into screen pixels by the
        // main camera.
        Vector3 screen = Camera.main.WorldToScreenPoint(AtGate(0).transform.position + Vector3.up * 3f);
        // Press and release fall on separate frames. The 3 seconds that follow let the camera move
        // finish before its position is compared.
        Host.Mouse(screen, 0, true);
        Host.Frame();
        Host.Mouse(screen, 0, false);
        Host.Run(3f);
        Assert.Same(AtGate(0), MyFleet.InteractionManager.ActiveAircraft);
        // Exact equality, with no tolerance, holds only once the camera has finished travelling to
        // the aircraft's camera place.
        Assert.Equal(AtGate(0).cameraPlace.transform.position, Camera.main.transform.position);
        Assert.True(ContextualMenu.instance.IsOpen && ContextualMenu.instance.label.text == "AIRBUS A320");

        // Backing out must bring the camera to the object named "Default" and reopen the main
        // menu.
        MyFleetMenuManager.instance.ResetView();
        Host.Run(3f);
        Assert.Equal(GameObject.Find("Default").transform.position, Camera.main.transform.position);
        Assert.True(MyFleetMenuManager.instance.mainMenu.IsOpen);
    }

    /// <summary>
    /// Builds a buy button with its frame, mask, labels, aircraft image and coin and owned icons
    /// under it. It activates the button and runs one frame so Unity's start-up calls have happened
    /// before the test clicks it.
    /// </summary>
    static BuyAircraftButton BuyButton(AircraftID id)
    {
        var button = Add<BuyAircraftButton>("Buy", null);
        button.gameObject.AddComponent<Button>();
        button.aircraftId = id;
        Add<Image>("Frame", button);
        Transform mask = Child("Mask", button);
        foreach (string child in new[] { "PriceText", "Name" }) Add<Text>(child, mask);
        Add<Image>("AircraftImage", mask);
        Child("PriceCoin", mask);
        Child("OwnedIcon", mask);
        button.gameObject.SetActive(true);
        Host.Frame();
        return button;
    }

    [Fact]
    public void BuyingAnAircraftPlacesItAtAGateChargesLogsAndKeepsIt()
    {
        // The logger prefab is created before launch so the purchase is written where Analytics()
        // reads it.
        Object.Instantiate(Resources.Load("ASWLogger"));
        Launch();
        BuyButton(AircraftID.ERJ135).OnPointerClick(null);
        // The ERJ135 costs 1460, and the 2000-coin start leaves the 540 asserted below.
        Assert.Equal("1460", PurchaseDialog.instance.priceLabel.text);
        PurchaseDialog.instance.UserResponse(true);
        Host.Frame();
        Aircraft erj = FleetManager.instance.GetAircraftByName("ERJ135_1");
        // Right after buying, the root is still between 13.5 and 14 on local z. After 6.1 seconds
        // it must rest at z = 10, to three decimal places.
        Assert.InRange(erj.aircraftRoot.localPosition.z, 13.5f, 14f);
        Host.Run(6.1f);
        Assert.Equal(10f, erj.aircraftRoot.localPosition.z, 3);
        Assert.Equal(540, CoinsManager.Coins);
        Assert.Contains("\"ItemType\":\"Aircraft\",\"ItemName\":\"EMBRAER ERJ-135\",\"CoinsSpent\":1460", Analytics());

        // A restart reloads from saved data, so these checks prove the purchase was saved and not
        // only held in memory.
        Host.Restart();
        Launch();
        Assert.True(FleetManager.instance.AircraftOwned(AircraftID.ERJ135));
        // The aircraft went to whichever gate came up. Unity's bool conversion of AtGate(0) picks
        // gate 0's name when that gate holds an aircraft and gate 1's otherwise.
        Assert.Equal("ERJ135_1", AtGate(0) ? AtGate(0).name : AtGate(1).name);
    }

    [Fact]
    public void TooFewCoinsOrNoFreeGateIsDenied()
    {
        // With an ERJ135 owned and 2000 coins, the A320 is refused for coins only: the coin label
        // is on and the space label off. The tuple checks both labels in one assert.
        Own(AircraftID.ERJ135);
        Launch();
        BuyButton(AircraftID.A320).OnPointerClick(null);
        Assert.Equal((true, false), (DeniedDialog.instance.coinsLabel.activeSelf, DeniedDialog.instance.spaceLabel.activeSelf));
        // Once an ERJ140 takes another gate, the ERJ145 is refused for space and not for coins.
        // Neither refusal changes the balance.
        FleetManager.instance.AddAircraftAtRandomGate(AircraftID.ERJ140, true);
        BuyButton(AircraftID.ERJ145).OnPointerClick(null);
        Assert.Equal((false, true), (DeniedDialog.instance.coinsLabel.activeSelf, DeniedDialog.instance.spaceLabel.activeSelf));
        Assert.Equal(2000, CoinsManager.Coins);
    }

    /// <summary>
    /// Identifies the livery by the name of the "_DetailAlbedoMap" texture on the first fuselage
    /// renderer's material, such as "Livery_00" for the default.
    /// </summary>
    static string Livery(Aircraft a) { return a.aircraftPersonalization.fuselageRenderer[0].material.GetTexture("_DetailAlbedoMap").name; }

    /// <summary>
    /// Opens the livery menu and runs a frame. It then clicks the item-th ItemButton under the
    /// parent of the menu's first button, where index 0 is the first of those buttons.
    /// </summary>
    static void Preview(int item)
    {
        MyFleetMenuManager.instance.ShowMenu(ItemMenu.liveryInstance);
        Host.Frame();
        ItemMenu.liveryInstance.firstButton.parent.GetComponentsInChildren<ItemButton>()[item].OnPointerClick(null);
    }

    [Fact]
    public void InTheHangarALiveryIsPreviewedBoughtAndKeptOrReverted()
    {
        Own(AircraftID.A320);
        Launch();
        Aircraft a320 = Focus();
        // After about 2.5 seconds the aircraft stands 10 units along -z from the hangar's
        // position, and the condition is HANGAR.
        ContextualMenu.instance.MoveToHangar();
        Host.Run(2.5f);
        Assert.Equal(Hangar.instance.transform.position - Vector3.forward * 10f, a320.transform.position);
        Assert.Equal(Condition.HANGAR, ConditionSwitcher.instance.actualCondition);

        // Item 1 is only previewed. Reverting and answering no to the dialog restores Livery_00
        // without a charge.
        Preview(1);
        Assert.Equal("Livery_01", Livery(a320));
        ItemMenu.liveryInstance.Revert();
        PurchaseDialog.instance.UserResponse(false);
        Assert.Equal("Livery_00", Livery(a320));
        Preview(2);
        // Item 2 is bought for PricesDefinitions.liveryPrice, so a revert afterwards keeps
        // Livery_02.
        ItemMenu.liveryInstance.buyButton.OnPointerClick(null);
        PurchaseDialog.instance.UserResponse(true);
        Assert.Equal(2000 - PricesDefinitions.liveryPrice, CoinsManager.Coins);
        ItemMenu.liveryInstance.Revert();
        Assert.Equal("Livery_02", Livery(a320));
        // Returning to the airport switches the condition back to DAY.
        CustomizeMenu.instance.ReturnToAirport();
        Host.Run(2.5f);
        Assert.Equal(Condition.DAY, ConditionSwitcher.instance.actualCondition);

        // After a restart the aircraft still wears Livery_02, and the menu marks item 2 as
        // acquired.
        Host.Restart();
        Launch();
        Assert.Equal("Livery_02", Livery(AtGate(0)));
        Assert.True(ItemMenu.liveryInstance.itemAcquired[2]);
    }

    /// <summary>
    /// Creates a condition button through Fill, sets its condition and activates it. It clicks the
    /// button and runs one frame, so either the switch or the purchase dialog is in place when the
    /// caller checks.
    /// </summary>
    static void ConditionButton(Condition condition)
    {
        var button = Fill(Add<BuyConditionButton>("Condition", null));
        button.condition = condition;
        button.gameObject.SetActive(true);
        button.OnPointerClick(null);
        Host.Frame();
    }

    [Fact]
    public void ALockedConditionIsBoughtAnUnlockedOneSwitchesAndLowVisibilitySwitchesTheLights()
    {
        Own(AircraftID.A320);
        Launch();
        // The nav lights' first child starts inactive under the default DAY condition.
        GameObject navLight = AtGate(0).aircraftPersonalization.navLightsObject.transform.GetChild(0).gameObject;
        Assert.False(navLight.activeSelf);
        // NIGHT is locked, so clicking it asks to buy. Accepting costs 500 coins (2000 to 1500),
        // lights the nav light and activates the object named "NIGHT".
        ConditionButton(Condition.NIGHT);
        Assert.Equal("Buy NIGHT?", PurchaseDialog.instance.label.text);
        PurchaseDialog.instance.UserResponse(true);
        Host.Frame();
        Assert.Equal(1500, CoinsManager.Coins);
        Assert.True(navLight.activeSelf && GameObject.Find("NIGHT").activeSelf);
        // DAY turns the nav light off. Clicking NIGHT again switches to it with no dialog and no
        // charge, since it is unlocked now.
        ConditionButton(Condition.DAY);
        Assert.False(navLight.activeSelf);
        ConditionButton(Condition.NIGHT);
        Assert.False(PurchaseDialog.instance.IsOpen);
        Assert.Equal(1500, CoinsManager.Coins);

        // The chosen condition survives a restart, while FOG, never bought, stays locked.
        Host.Restart();
        Launch();
        Assert.Equal(Condition.NIGHT, ConditionSwitcher.instance.actualCondition);
        Assert.False(ConditionSwitcher.instance.IsConditionUnlocked(Condition.FOG));
    }

    [Fact]
    public void TheSpecMenuShowsTheFiguresAndRetiringRefundsHalfAndFreesTheGate()
    {
        Own(AircraftID.A320);
        Launch();
        Aircraft a320 = Focus();
        ContextualMenu.instance.ShowSpec();
        SpecMenu spec = SpecMenu.instance;
        // The labels are compared in order: name, seats, speed, range and type.
        Assert.Equal(new[] { "AIRBUS A320", "180", "592 kn", "3078 nm", "Narrow Body" }, new[] { spec.nameLabel, spec.seatsLabel, spec.speedLabel, spec.rangeLabel, spec.typeLabel }.Select(t => t.text));

        // The retire dialog offers 5000 coins. A second after accepting, the balance is 2000 +
        // 5000 = 7000.
        ContextualMenu.instance.Retire();
        Assert.Equal("You will get 5000", GenericDialog.instance.coinLabel.text);
        GenericDialog.instance.UserResponse(true);
        Host.Run(1f);
        Assert.Equal(7000, CoinsManager.Coins);
        // Unity's bool conversion makes a destroyed object read false, so this checks the aircraft
        // object was destroyed.
        Assert.False(a320);
        // GetString returns "" for a missing key, so the aircraft's material key must be gone.
        // After a restart, gate 0 must be free.
        Assert.Equal("", PlayerPrefs.GetString("A320_1_Mat"));
        Host.Restart();
        Launch();
        Assert.False(FleetManager.instance.gates[0].Taken);
    }

    /// <summary>
    /// Finds the destination row whose city label reads city; First throws if no row matches.
    /// </summary>
    static DestinationButton Row(string city)
    {
        return Object.FindObjectsOfType<DestinationButton>().First(b => b.cityLabel.text == city);
    }

    /// <summary>
    /// Reads the FlightSlot on the arrivals list entry at index.
    /// </summary>
    static FlightSlot Slot(int index)
    {
        return ArrivalManager.instance.flightList[index].transform.GetComponent<FlightSlot>();
    }

    [Fact]
    public void ADestinationConfirmedSendsTheAircraftThroughItsDepartureAndSavesTheFlight()
    {
        Own(AircraftID.A320);
        Launch();
        Aircraft a320 = Focus();
        ContextualMenu.instance.DepartureMenu();
        Host.Frame();
        DestinationButton tulsa = Row("TULSA");
        // TULSA shows 1h 45m, a reward of 119 and 87 nm. The trailing space is part of the
        // expected time text.
        Assert.Equal(new[] { "1h 45m ", "119", "87 nm" }, new[] { tulsa.timeLabel.text, tulsa.rewardLabel.text, tulsa.distanceLabel.text });
        // TULSA's row is fully opaque while ROME's is at 0.3 alpha. The globe test gives ROME 4790
        // nm, and the spec menu gives the A320 a range of 3078 nm.
        Assert.Equal((1f, 0.3f), (tulsa.GetComponent<CanvasGroup>().alpha, Row("ROME").GetComponent<CanvasGroup>().alpha));

        // A 0.1-second press at screen pixel (110, 10) picks a letter on the letter strip. After
        // the release, the strip must no longer be in interaction.
        Host.Mouse(new Vector3(110f, 10f), 0, true);
        Host.Run(0.1f);
        Host.Mouse(new Vector3(110f, 10f), 0, false);
        Host.Frame(0.01f);
        Assert.False(LetterSelection.instance.inInteraction);
        // lettersIndex[11] is the first row of the twelfth letter, L, counting A as 0. The content
        // is scrolled 70 units per row to it; for example, if L starts at row 9, y is 630.
        int l = DepartureManager.instance.lettersIndex[11];
        Assert.Equal(70f * l, DepartureManager.instance.contentRect.localPosition.y, 3);
        Assert.StartsWith("L", DepartureManager.instance.firstButton.parent.GetChild(l).GetComponent<DestinationButton>().cityLabel.text);

        // sent is read right after the confirmation so the saved arrival can be measured from it.
        tulsa.OnPointerClick(null);
        Assert.Equal("Send your A320 to TULSA?", GenericDialog.instance.label.text);
        GenericDialog.instance.UserResponse(true);
        DateTime sent = OnlineTimeManager.instance.now;
        Host.Run(1.5f);
        // After 1.5 seconds the departure animation runs with its skip menu open, and the aircraft
        // is 1000 to 1004 units out along z.
        Assert.True(AircraftAnimation.instance.skipMenu.IsOpen);
        Assert.InRange(a320.transform.position.z, 1000f, 1004f);
        // Departure_0 holds which of the first animation's two cameras is in use. SetNextCam flips
        // it between 0 and 1 and puts the main camera on that child.
        int first = PlayerPrefs.GetInt("Departure_0");
        Transform cameras = AircraftAnimation.instance.animations[0].possibleCameras[0];
        AircraftAnimation.instance.SetNextCam();
        Host.Frame();
        Assert.Equal(1 - first, PlayerPrefs.GetInt("Departure_0"));
        Assert.Equal(cameras.GetChild(1 - first).position, Camera.main.transform.position);

        // Skipping brings the aircraft back to its gate position but hides its root for the length
        // of the flight.
        AircraftAnimation.instance.Skip();
        Host.Run(2.5f);
        Assert.Equal(a320.gate.transform.position, a320.transform.position);
        Assert.False(a320.aircraftRoot.gameObject.activeSelf);
        // The flight is saved as JSON under "A320_1_InFlight". Its arrival must lie 6323 to 6326
        // seconds after sent, while 1h 45m alone is 6300 seconds.
        var saved = JsonUtility.FromJson<ArrivalManager.Flight>(PlayerPrefs.GetString("A320_1_InFlight"));
        Assert.Equal("TULSA", saved.destination);
        Assert.InRange((Convert.ToDateTime(saved.arrivalString) - sent).TotalSeconds, 6323, 6326);
        Assert.Equal("TULSA", Slot(0).destinationLabel.text);
    }

    [Fact]
    public void AFlightCountsDownComesBackAfterARestartAndIsRedeemedAndViewed()
    {
        Own(AircraftID.A320);
        Launch();
        // A 6000-second flight shows 1h 40m 00s left. A 3000-second frame plus one more leaves
        // just under 50 minutes, so the label starts with "49m" and the bar is about half full
        // (3000 / 6000).
        AtGate(0).CreateFlight("TULSA", 6000, ArrivalManager.instance.GetFinalTime(6000), 119, 87);
        AtGate(0).SendToFlight(null, true);
        MyFleetMenuManager.instance.ArrivalMenu();
        Host.Frame();
        Assert.Equal("1h 40m 00s", Slot(0).timeLeftLabel.text);
        Host.Frame(3000f);
        Host.Frame();
        Assert.StartsWith("49m", Slot(0).timeLeftLabel.text);
        Assert.InRange(Slot(0).barRemaining.fillAmount, 0.49f, 0.5f);

        // Two hours, 7200 seconds, past the server clock the 6000-second flight has landed, so its
        // slot offers redeem.
        Host.Restart();
        ServerTime = ServerTime.Value.AddHours(2);
        Launch();
        MyFleetMenuManager.instance.ArrivalMenu();
        Host.Frame();
        FlightSlot slot = Slot(0);
        Assert.True(slot.redeemButton.gameObject.activeSelf);
        // Redeeming adds the reward of 119 (2000 to 2119) and the A320's 180 seats to
        // FleetPassengers, and shows the aircraft at its gate again.
        slot.Redeem();
        Assert.Equal(2119, CoinsManager.Coins);
        Assert.Equal(180, PlayerPrefs.GetInt("FleetPassengers"));
        Assert.True(AtGate(0).aircraftRoot.gameObject.activeSelf);

        // Viewing plays the arrival animation with its skip menu. When the animation ends, the
        // arrivals menu is open and the aircraft stands at its gate.
        slot.View();
        Host.Run(1.5f);
        Assert.True(AircraftAnimation.instance.skipMenu.IsOpen);
        Host.Run(7f);
        Assert.True(ArrivalManager.instance.IsOpen);
        Assert.Equal(AtGate(0).gate.transform.position, AtGate(0).transform.position);
    }

    /// <summary>
    /// Feeds one frame of touches, each with a phase, a position and a horizontal delta only, at a
    /// delta time of 1/30 second. With no fingers, the frame has no touches.
    /// </summary>
    static void Touch(params (TouchPhase phase, float x, float y, float dx)[] fingers)
    {
        Host.Touches(fingers.Select(f => new Touch { phase = f.phase, position = new Vector2(f.x, f.y), deltaPosition = new Vector2(f.dx, 0f), deltaTime = 1f / 30f }).ToArray());
        Host.Frame();
    }

    [Fact]
    public void TheGlobeShowsTheFlightsFiltersTurnsZoomsSelectsAndReturnsToTheAirport()
    {
        Own(AircraftID.A320, AircraftID.B737_800);
        Launch();
        DateTime now = OnlineTimeManager.instance.now;
        // TULSA lasts 4000 seconds and lands in 3000, so a quarter is flown. ROME lasts 40000 and
        // lands in 10000, so three quarters are flown. The rounded flightPercentage values below
        // must match 0.25 and 0.75.
        AtGate(0).CreateFlight("TULSA", 4000, now.AddSeconds(3000), 100, 87);
        AtGate(0).SendToFlight(null, true);
        AtGate(1).CreateFlight("ROME", 40000, now.AddSeconds(10000), 900, 4790);
        AtGate(1).SendToFlight(null, true);
        AirTrafficControl atc = AirTrafficControl.instance;
        FlightManager[] all = null;
        // Joins the filter button's label with one digit per globe flight, 1 when its airplane is
        // active. "SELECTED10" means the SELECTED filter with only TULSA shown.
        string Shown() { return atc.toggleShowFlightButton.text + string.Concat(all.Select(f => f.airplane.gameObject.activeSelf ? 1 : 0)); }
        // The first pass cycles SELECTED, OUTBOUND, INBOUND and ALL, then leaves the globe. The
        // second pass reopens it, must start at SELECTED again, and stops at INBOUND with the
        // globe still open.
        for (int shown = 0; shown < 2; shown++)
        {
            Slot(0).ShowOnEarth();
            Host.Run(0.2f);
            all = GameObject.Find("Earth").GetComponentsInChildren<FlightManager>();
            Assert.Equal("SELECTED10", Shown());
            atc.NextFlightShowing();
            Assert.Equal("OUTBOUND10", Shown());
            atc.NextFlightShowing();
            Assert.Equal("INBOUND01", Shown());
            if (shown == 0)
            {
                atc.NextFlightShowing();
                Assert.Equal("ALL11", Shown());
                atc.Hide3DWorld();
            }
        }
        // While the globe is open, the condition is HANGAR and the skybox is the earth skybox.
        Assert.Equal(Condition.HANGAR, ConditionSwitcher.instance.actualCondition);
        Assert.Same(atc.earthSkybox, RenderSettings.skybox);
        Assert.Equal(new[] { 0.25f, 0.75f }, all.Select(f => (float)Math.Round(f.flightPercentage, 2)));

        // A one-finger move of 50 pixels must change the camera rotation taken before the touch
        // began.
        Quaternion turned = TouchRotateCamera.instance.transform.rotation;
        Touch((TouchPhase.Began, 600f, 300f, 0f));
        Touch((TouchPhase.Moved, 650f, 300f, 50f));
        Assert.NotEqual(turned, TouchRotateCamera.instance.transform.rotation);
        Touch((TouchPhase.Ended, 650f, 300f, 0f));
        // Two fingers moving 20 pixels apart each way must bring the field of view into the 20 to
        // 59.5 range. The empty call afterwards lifts both fingers.
        Touch((TouchPhase.Moved, 580f, 360f, -20f), (TouchPhase.Moved, 720f, 360f, 20f));
        Touch();
        Assert.InRange(atc.currentCamera.fieldOfView, 20f, 59.5f);
        // A tap, began then ended, on ROME's airplane selects that flight, and the filter then
        // shows only it.
        Vector3 rome = atc.currentCamera.WorldToScreenPoint(all[1].GetAirplanePosition());
        Touch((TouchPhase.Began, rome.x, rome.y, 0f));
        Touch((TouchPhase.Ended, rome.x, rome.y, 0f));
        Assert.Same(all[1], atc.flightSelected);
        Assert.Equal("SELECTED01", Shown());
        // A size of 2 scales the selected airplane above 1.9 on x and its first child above 0.9.
        AirplaneSizeSlider.instance.SizeChanged(2f);
        Host.Frame();
        Assert.True(all[1].airplane.localScale.x > 1.9f);
        Assert.True(all[1].airplane.GetChild(0).localScale.x > 0.9f);

        // Leaving the globe removes every FlightManager, switches back to DAY, reactivates the
        // airport camera and clears the skybox.
        atc.Hide3DWorld();
        Host.Frame();
        Assert.Empty(Object.FindObjectsOfType<FlightManager>());
        Assert.Equal(Condition.DAY, ConditionSwitcher.instance.actualCondition);
        Assert.True(atc.airportCamera.activeSelf && RenderSettings.skybox == null);
    }

    [Fact]
    public void TheCabinTourPlaysItsPathAndReturnsWithTheAircraftFocused()
    {
        Own(AircraftID.A320);
        Launch();
        Focus();
        // After 1.5 seconds the CabinTour scene shows the aircraft's name. Two seconds later the
        // path plays with the camera between z = 0.5 and 5.5, and six seconds after that MyFleet
        // is back with A320_1 focused.
        ContextualMenu.instance.LoadCabinTour();
        Host.Run(1.5f);
        Assert.Equal("CabinTour", SceneManager.GetActiveScene().name);
        Assert.Equal("AIRBUS A320", Object.FindObjectOfType<CabinTourMenu>().titleLabel.text);
        Host.Run(2f);
        Assert.True(CameraPathPlayer.instance.isPlaying);
        Assert.InRange(Camera.main.transform.position.z, 0.5f, 5.5f);
        Host.Run(6f);
        Assert.Equal("MyFleet", SceneManager.GetActiveScene().name);
        Assert.Equal("A320_1", MyFleet.InteractionManager.ActiveAircraft.name);
        Assert.True(ContextualMenu.instance.IsOpen);
    }

    [Fact]
    public void WithoutNetworkTimeTheFlightPagesWaitAndRetryUntilTheServerAnswers()
    {
        // With no server time, both flight pages show their denied panels, and the slot hides its
        // time left.
        ServerTime = null;
        Own(AircraftID.A320);
        Launch();
        Focus();
        ContextualMenu.instance.DepartureMenu();
        Host.Frame();
        Assert.True(DepartureManager.instance.deniedPanel.activeSelf);
        AtGate(0).CreateFlight("TULSA", 6000, new DateTime(2024, 5, 1, 14, 0, 0), 119, 87);
        AtGate(0).SendToFlight(null, true);
        MyFleetMenuManager.instance.ArrivalMenu();
        Host.Frame();
        Assert.True(ArrivalManager.instance.deniedPanel.activeSelf);
        Assert.False(Slot(0).timeLeftLabel.gameObject.activeSelf);

        // Once the server answers 12:00, five seconds of frames give the pages their retry. The
        // flight lands at 14:00, so 2h 00m 00s remain.
        ServerTime = new DateTime(2024, 5, 1, 12, 0, 0);
        Host.Run(5f);
        WaitForTime();
        Host.Frame();
        Assert.False(ArrivalManager.instance.deniedPanel.activeSelf);
        Assert.True(Slot(0).timeLeftLabel.gameObject.activeSelf);
        Assert.Equal("2h 00m 00s", Slot(0).timeLeftLabel.text);
    }
}
