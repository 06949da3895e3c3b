namespace AirSafetyWorld
{
    /// <summary>
    /// The game's own namespace, which DoorNinja.GameManager imports; no type of it is used yet.
    /// </summary>
    internal static class Namespace
    {
    }
}
