using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Lesson procedures; each name is also the name of its lesson scene.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public enum ProcedureType
    {
        Any,
        BracePosition,
        OxygenMask,
        LifeVest,
        Exits,
        DoorOperationsFloorLevelPullRotateAndPush,
        DoorOperationsFloorLevelPullRotateAuto,
        DoorOperationsFloorLevelWithStairs,
        DoorOperationsOverwingPullAuto,
        DoorOperationsOverwingPullAndThrow
    }
}
