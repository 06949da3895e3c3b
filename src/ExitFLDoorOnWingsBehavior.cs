/// <summary>
/// Leaves through a floor-level door onto the wing, where no slide is deployed: the same turn,
/// door claim and exit clip as the raft exit.
/// </summary>
public class ExitFLDoorOnWingsBehavior : ExitFLDoorOnRaftBehavior
{
}
