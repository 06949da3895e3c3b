/*
 * Marks a passenger-triggered audio zone with the aisle section it covers and where across the
 * aisle width it sits.
 */
using UnityEngine;
public class Aisle : PassengerTriggeredAudioSource {
	public enum AisleName { Doors1, WingsTo1, WingDoors, WingsTo2, From1To2L, From1To2R, Doors2, From2To3L, From2To3R, Doors3, From3To4L, From3To4R, Doors4, From4To5L, From4To5R, Doors5 };
	public enum AislePosition { Right, Left, Center, FullWidth };
	public AisleName aisleName;
	public AislePosition aislePosition;
}
