using System;
using System.Linq;
using UnityEngine;

namespace MyFleet
{
    /// <summary>
    /// The owned fleet: at most one aircraft at each gate. It is kept in PlayerPrefs ("Fleet": id, number and gate
    /// of each aircraft) and rebuilt at the gates when the scene starts. The number makes each aircraft's name, and
    /// so its saved livery and flight keys, unique and stable.
    /// </summary>
    public class FleetManager : MonoBehaviour
    {
        public static FleetManager instance;

        public Gate[] gates;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            foreach (string entry in PlayerPrefs.GetString("Fleet", "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] field = entry.Split(',');
                Spawn((AircraftDefinitions.AircraftID)int.Parse(field[0]), int.Parse(field[1]), gates[int.Parse(field[2])]);
            }
            // Back from another scene (the cabin tour), the aircraft that was focused is focused again.
            InteractionManager.instance.CheckSavedAircraft();
        }

        Aircraft Spawn(AircraftDefinitions.AircraftID id, int number, Gate gate)
        {
            Aircraft aircraft = Instantiate(AircraftDefinitions.instance.GetAircraftById(id), gate.transform.position, gate.transform.rotation);
            aircraft.name = id + "_" + number;
            aircraft.numericId = number;
            gate.AssignedAircraft = aircraft;
            return aircraft;
        }

        void Save()
        {
            PlayerPrefs.SetString("Fleet", string.Join(";", gates.Where(g => g.Taken).Select(g => (int)g.AssignedAircraft.id + "," + g.AssignedAircraft.numericId + "," + Array.IndexOf(gates, g))));
            PlayerPrefs.Save();
        }

        public bool AircraftOwned(AircraftDefinitions.AircraftID id)
        {
            return gates.Any(g => g.Taken && g.AssignedAircraft.id == id);
        }

        /// <summary>
        /// A free gate picked at random, or null when every gate is taken.
        /// </summary>
        public Gate GetRandomFreePlace()
        {
            Gate[] free = gates.Where(g => !g.Taken).ToArray();
            return free.Length > 0 ? free[UnityEngine.Random.Range(0, free.Length)] : null;
        }

        /// <summary>
        /// Places a new aircraft at a free gate and keeps it; unless immediate, it rolls in to its place.
        /// </summary>
        public void AddAircraftAtRandomGate(AircraftDefinitions.AircraftID id, bool immediate)
        {
            int number = PlayerPrefs.GetInt("FleetNumber", 0) + 1;
            PlayerPrefs.SetInt("FleetNumber", number);
            Aircraft aircraft = Spawn(id, number, GetRandomFreePlace());
            Save();
            if (!immediate)
            {
                aircraft.InitialAnimation(true);
            }
        }

        /// <summary>
        /// Sells the aircraft for half its price, frees its gate and returns to the airport view.
        /// </summary>
        public void RetireFromFleet(Aircraft aircraft)
        {
            CoinsManager.Add((int)(aircraft.AircraftDefinition.price * .5f), AirSafetyWorldLogger.CoinSource.MyFleetSale);
            aircraft.gate.AssignedAircraft = null;
            Save();
            MyFleetMenuManager.instance.ResetView();
            Destroy(aircraft.gameObject);
        }

        /// <summary>
        /// Adds a landed flight to the fleet's totals.
        /// </summary>
        public void UpdateStats(int passengers, int miles)
        {
            PlayerPrefs.SetInt("FleetPassengers", PlayerPrefs.GetInt("FleetPassengers", 0) + passengers);
            PlayerPrefs.SetInt("FleetMiles", PlayerPrefs.GetInt("FleetMiles", 0) + miles);
            PlayerPrefs.Save();
        }

        public Aircraft GetAircraftByName(string aircraftName)
        {
            Gate gate = gates.FirstOrDefault(g => g.Taken && g.AssignedAircraft.name == aircraftName);
            return gate ? gate.AssignedAircraft : null;
        }
    }
}
