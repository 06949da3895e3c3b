using System.Collections.Generic;
using UnityEngine;
using Schemas;

/// <summary>
/// Evaluates the conditions of composite behaviours against a person and a target exit.
/// </summary>
public static class BooleanCondition
{
    /// <summary>
    /// Doors found by exit name; they belong to one scene, so a new session clears them.
    /// </summary>
    private static Dictionary<string, Door> doors = new Dictionary<string, Door>();

    public static void ResetDictionaries()
    {
        doors.Clear();
    }

    /// <summary>
    /// No condition holds always.
    /// </summary>
    public static bool Evaluate(BooleanConditionType booleanCondition, Person person, string target)
    {
        AtomicBooleanConditionType atomic = booleanCondition as AtomicBooleanConditionType;
        if (atomic == null)
        {
            return true;
        }

        switch (atomic.Name)
        {
            case AtomicBooleanConditionNameType.DoorIsOpen:
                if (!doors.ContainsKey(target))
                {
                    doors[target] = GameObject.Find(target).GetComponent<Door>();
                }
                return doors[target].open;
            case AtomicBooleanConditionNameType.EvacuationIsOnWater:
                return SimulationManager.simulationManagerInstance.evacuationIsOnWater;
            case AtomicBooleanConditionNameType.IsOnSeatBlock:
                return person.IsOnSeatBlock();
            case AtomicBooleanConditionNameType.IsSeated:
                return person.isSeated;
            case AtomicBooleanConditionNameType.HasNoLifeVest:
                return !person.hasLifeVest;
            // A seat between the person and the aisle: the aisle of a left block is on its right.
            case AtomicBooleanConditionNameType.CanSideStepLeft:
                return person.IsOnSeatBlock() && (person.IsOnRightSeat() || person.IsOnCentralSeatCloserToLeft())
                    && person.GetSeatOnLeft() != null;
            case AtomicBooleanConditionNameType.CanSideStepRight:
                return person.IsOnSeatBlock() && (person.IsOnLeftSeat() || person.IsOnCentralSeatCloserToRight())
                    && person.GetSeatOnRight() != null;
        }
        return false;
    }
}
