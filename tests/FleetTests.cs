// The fleet mode's airport jobs: focus, buy, customise, weather conditions, specs and retire.
using System.Linq;
using MyFleet;
using UnityEngine;
using Xunit;
using static MyFleet.AircraftDefinitions;

public class FleetTests : FleetTest
{
    static Aircraft AtGate(int gate) { return FleetManager.instance.gates[gate].AssignedAircraft; }

    [Fact]
    public void ClickingAnOwnedAircraftFocusesItAndBackResetsTheView()
    {
        Own(AircraftID.A320);
        Launch();
        Aircraft a320 = AtGate(0);
        Vector3 screen = Camera.main.WorldToScreenPoint(a320.transform.position + Vector3.up * 3f);
        Host.Mouse(screen, 0, true);
        Host.Frame();
        Host.Mouse(screen, 0, false);
        Host.Run(3f);
        Assert.Equal(InteractionManager.InterfaceStatus.PlaneContextual, InteractionManager.instance.interfaceStatus);
        Assert.Same(a320, InteractionManager.ActiveAircraft);
        Assert.Equal(a320.cameraPlace.transform.position, Camera.main.transform.position);
        Assert.True(ContextualMenu.instance.IsOpen);
        Assert.Equal("AIRBUS A320", ContextualMenu.instance.label.text);

        MyFleetMenuManager.instance.ResetView();
        Host.Run(3f);
        Assert.Equal(InteractionManager.InterfaceStatus.Air, InteractionManager.instance.interfaceStatus);
        Assert.Equal(GameObject.Find("Default").transform.position, Camera.main.transform.position);
        Assert.True(MyFleetMenuManager.instance.mainMenu.IsOpen);
    }

    static BuyAircraftButton BuyButton(AircraftID id)
    {
        var button = FleetScene.Add<BuyAircraftButton>("Buy", null);
        button.gameObject.AddComponent<UnityEngine.UI.Button>();
        button.aircraftId = id;
        FleetScene.Add<UnityEngine.UI.Image>("Frame", button.transform);
        Transform mask = FleetScene.Child("Mask", button.transform);
        foreach (string child in new[] { "PriceText", "Name" }) FleetScene.Add<UnityEngine.UI.Text>(child, mask);
        FleetScene.Add<UnityEngine.UI.Image>("AircraftImage", mask);
        FleetScene.Child("PriceCoin", mask);
        FleetScene.Child("OwnedIcon", mask).gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        Host.Frame();
        return button;
    }

    [Fact]
    public void BuyingAnAircraftPlacesItAtAGateChargesLogsAndKeepsIt()
    {
        Object.Instantiate(Resources.Load("ASWLogger"));
        Launch();
        BuyAircraftButton button = BuyButton(AircraftID.ERJ135);
        button.OnPointerClick(null);
        Assert.True(PurchaseDialog.instance.IsOpen);
        Assert.Equal("1460", PurchaseDialog.instance.priceLabel.text);
        PurchaseDialog.instance.UserResponse(true);
        Host.Frame();
        Aircraft erj = FleetManager.instance.GetAircraftByName("ERJ135_1");
        Assert.InRange(erj.aircraftRoot.localPosition.z, 13.5f, 14f);
        Host.Run(6.1f);
        Assert.Equal(10f, erj.aircraftRoot.localPosition.z, 3);
        Assert.Equal(erj.gate.transform.position, erj.transform.position);
        Assert.Equal(540, CoinsManager.Coins);
        DBManager.sendData();
        Assert.Contains("\"ItemType\":\"Aircraft\",\"ItemName\":\"EMBRAER ERJ-135\",\"CoinsSpent\":1460", System.IO.File.ReadAllText(DBManager.FilePath));

        Host.Restart();
        Launch();
        Assert.Equal(AircraftID.ERJ135, FleetManager.instance.GetAircraftByName("ERJ135_1").id);
        Assert.True(FleetManager.instance.AircraftOwned(AircraftID.ERJ135));
    }

    [Fact]
    public void TooFewCoinsOrNoFreeGateIsDenied()
    {
        Own(AircraftID.ERJ135);
        Launch();
        BuyButton(AircraftID.A320).OnPointerClick(null);
        Assert.True(DeniedDialog.instance.IsOpen);
        Assert.True(DeniedDialog.instance.coinsLabel.activeSelf);
        Assert.False(DeniedDialog.instance.spaceLabel.activeSelf);
        FleetManager.instance.AddAircraftAtRandomGate(AircraftID.ERJ140, true);
        Assert.Null(FleetManager.instance.GetRandomFreePlace());
        BuyButton(AircraftID.ERJ145).OnPointerClick(null);
        Assert.True(DeniedDialog.instance.spaceLabel.activeSelf);
        Assert.False(DeniedDialog.instance.coinsLabel.activeSelf);
        Assert.False(PurchaseDialog.instance.IsOpen);
        Assert.Equal(2000, CoinsManager.Coins);
    }

    static Texture Livery(Aircraft a) { return a.aircraftPersonalization.fuselageRenderer[0].material.GetTexture("_DetailAlbedoMap"); }

    static void Click(ItemMenu menu, int item)
    {
        menu.firstButton.parent.GetComponentsInChildren<ItemButton>()[item].OnPointerClick(null);
    }

    [Fact]
    public void InTheHangarALiveryIsPreviewedBoughtAndKeptOrReverted()
    {
        Own(AircraftID.A320);
        Launch();
        Aircraft a320 = AtGate(0);
        InteractionManager.instance.SetActivePlane(a320, true);
        Host.Frame();
        ContextualMenu.instance.MoveToHangar();
        Host.Run(2.5f);
        Assert.True(CustomizeMenu.instance.IsOpen);
        Assert.Equal(Hangar.instance.transform.position - Vector3.forward * 10f, a320.transform.position);
        Assert.Equal(ConditionSwitcher.Condition.HANGAR, ConditionSwitcher.instance.actualCondition);

        ItemMenu liveries = ItemMenu.liveryInstance;
        MyFleetMenuManager.instance.ShowMenu(liveries);
        Host.Frame();
        Click(liveries, 1);
        Assert.Equal("Livery_01", Livery(a320).name);
        Assert.True(liveries.buyButton.gameObject.activeSelf);
        liveries.Revert();
        PurchaseDialog.instance.UserResponse(false);
        Assert.Equal("Livery_00", Livery(a320).name);
        Assert.Equal(2000, CoinsManager.Coins);

        MyFleetMenuManager.instance.ShowMenu(liveries);
        Host.Frame();
        Click(liveries, 2);
        liveries.buyButton.OnPointerClick(null);
        PurchaseDialog.instance.UserResponse(true);
        Assert.Equal(2000 - PricesDefinitions.liveryPrice, CoinsManager.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("Livery_02"));
        liveries.Revert();
        Assert.Equal("Livery_02", Livery(a320).name);
        CustomizeMenu.instance.ReturnToAirport();
        Host.Run(2.5f);
        Assert.Equal(a320.gate.transform.position, a320.transform.position);
        Assert.Equal(ConditionSwitcher.Condition.DAY, ConditionSwitcher.instance.actualCondition);

        Host.Restart();
        Launch();
        Assert.Equal("Livery_02", Livery(AtGate(0)).name);
        Assert.True(ItemMenu.liveryInstance.itemAcquired[2]);
    }

    [Fact]
    public void ALockedConditionIsBoughtAnUnlockedOneSwitchesAndLowVisibilitySwitchesTheLights()
    {
        Own(AircraftID.A320);
        Launch();
        BuyConditionButton Button(ConditionSwitcher.Condition condition)
        {
            var button = FleetScene.Fill(FleetScene.Add<BuyConditionButton>("Condition", null));
            button.condition = condition;
            button.gameObject.SetActive(true);
            return button;
        }
        GameObject navLight = AtGate(0).aircraftPersonalization.navLightsObject.transform.GetChild(0).gameObject;
        Assert.False(navLight.activeSelf);
        Button(ConditionSwitcher.Condition.NIGHT).OnPointerClick(null);
        Assert.Equal("NIGHT", PurchaseDialog.instance.label.text.Substring(4, 5));
        PurchaseDialog.instance.UserResponse(true);
        Host.Frame();
        Assert.Equal(2000 - PricesDefinitions.ConditionPrice(false), CoinsManager.Coins);
        Assert.True(ConditionSwitcher.instance.reducedVisibility);
        Assert.True(navLight.activeSelf);
        Assert.True(GameObject.Find("NIGHT").activeSelf);

        Button(ConditionSwitcher.Condition.DAY).OnPointerClick(null);
        Host.Frame();
        Assert.False(PurchaseDialog.instance.IsOpen);
        Assert.False(navLight.activeSelf);
        Button(ConditionSwitcher.Condition.NIGHT).OnPointerClick(null);
        Assert.False(PurchaseDialog.instance.IsOpen);
        Assert.Equal(2000 - PricesDefinitions.ConditionPrice(false), CoinsManager.Coins);

        Host.Restart();
        Launch();
        Assert.Equal(ConditionSwitcher.Condition.NIGHT, ConditionSwitcher.instance.actualCondition);
        Assert.True(ConditionSwitcher.instance.IsConditionUnlocked(ConditionSwitcher.Condition.NIGHT));
        Assert.False(ConditionSwitcher.instance.IsConditionUnlocked(ConditionSwitcher.Condition.FOG));
    }

    [Fact]
    public void TheSpecMenuShowsTheFiguresAndRetiringRefundsHalfAndFreesTheGate()
    {
        Own(AircraftID.A320);
        Launch();
        Aircraft a320 = AtGate(0);
        InteractionManager.instance.SetActivePlane(a320, true);
        Host.Frame();
        ContextualMenu.instance.ShowSpec();
        SpecMenu spec = SpecMenu.instance;
        Assert.True(spec.IsOpen);
        Assert.Equal(new[] { "AIRBUS A320", "180", "592 kn", "3078 nm", "Narrow Body" }, new[] { spec.nameLabel, spec.seatsLabel, spec.speedLabel, spec.rangeLabel, spec.typeLabel }.Select(t => t.text));

        ContextualMenu.instance.Retire();
        Assert.Equal("Retire AIRBUS A320?", GenericDialog.instance.label.text);
        Assert.Equal("You will get 5000", GenericDialog.instance.coinLabel.text);
        GenericDialog.instance.UserResponse(true);
        Host.Run(1f);
        Assert.Equal(7000, CoinsManager.Coins);
        Assert.False(a320);
        Assert.False(FleetManager.instance.gates[0].Taken);
        Assert.Equal("", PlayerPrefs.GetString("A320_1_Mat"));
        Assert.Equal(InteractionManager.InterfaceStatus.Air, InteractionManager.instance.interfaceStatus);
        Host.Restart();
        Launch();
        Assert.False(FleetManager.instance.gates[0].Taken);
    }
}
