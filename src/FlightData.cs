/// <summary>
/// Flight records of the world map.
/// </summary>
public class FlightData
{
    /// <summary>
    /// A flight on the world map, with its length in seconds.
    /// </summary>
    [System.Serializable]
    public class WorldMapFlight
    {
        public int duration;
    }
}
