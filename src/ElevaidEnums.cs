/// <summary>
/// Enumerations shared by the simulation settings.
/// </summary>
public static class ElevaidEnums
{
    public enum FlightPhasesToSimulate
    {
        AfterImpact,
        AllPhases
    }
}
