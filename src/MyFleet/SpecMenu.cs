/*
 * Fills the spec sheet from an aircraft definition: ShowSpec first asks MyFleetMenuManager to show
 * this menu, then writes each figure into its label with its unit.
 */
using UnityEngine.UI;

namespace MyFleet
{
    /// <summary>
    /// The spec sheet of an aircraft type.
    /// </summary>
    public class SpecMenu : MyFleetMenu
    {
        public static SpecMenu instance;

        public Text nameLabel, seatsLabel, speedLabel, ceilingLabel, rangeLabel, lengthLabel, wingSpanLabel, heightLabel, weightLabel, typeLabel;

        private void Awake()
        {
            // Unity calls only this Awake, so MyFleetMenu's setup runs only through this call.
            base.Awake();
            instance = this;
        }

        public void ShowSpec(AircraftDefinitions.AircraftDefinition aircraft)
        {
            MyFleetMenuManager.instance.ShowMenu(this);
            nameLabel.text = aircraft.fullName;
            seatsLabel.text = aircraft.seats.ToString();
            speedLabel.text = aircraft.maxCruiseSpeed + " kn";
            ceilingLabel.text = aircraft.serviceCeiling + " ft";
            rangeLabel.text = aircraft.range + " nm";
            lengthLabel.text = aircraft.length + " ft";
            wingSpanLabel.text = aircraft.wingSpan + " ft";
            heightLabel.text = aircraft.tailHeight + " ft";
            // The cast drops any fraction, so 174200.9 shows as 174200 lb.
            weightLabel.text = (int)aircraft.maxTakeoffWeight + " lb";
            // Underscores in the enum name become spaces, so a value named Wide_Body would read
            // Wide Body.
            typeLabel.text = aircraft.jetType.ToString().Replace('_', ' ');
        }
    }
}
