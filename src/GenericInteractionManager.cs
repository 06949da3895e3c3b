/*
 * Builds the step list for the training procedure the rule engine reports, binding each step to a
 * controller on this object and, for every case but BracePosition, a sight mode. It runs in Start,
 * after the Awake calls of scene objects, and reads RuleEngineAI.instance once. The inherited
 * InteractionManager methods then drive the steps by index. The order of same-type components on
 * the object decides which controller lands in which step.
 */
using UnityEngine;
using Schemas;

public class GenericInteractionManager : InteractionManager
{
    /// <summary>
    /// Any is only the initial value; Start overwrites it, and a procedure with no case below
    /// leaves steps and lookModes unassigned.
    /// </summary>
    ProcedureType procedureType = ProcedureType.Any;

    void Start()
    {
        animator = GetComponent<Animator>();

        // No step is active until ActivateStepInteraction gets a valid index.
        activePhase = -1;

        procedureType = RuleEngineAI.instance.CurrentProcedure;

        switch (procedureType)
        {
            // One touch step followed by two animation steps, the layout
            // BoeingOWInteractionManager also uses; the body turns for the touch, then only the
            // head follows.
            case ProcedureType.DoorOperationsOverwingPullAuto:
                steps = new Step[3];
                steps[0].controller = GetComponent<TouchController>();
                steps[1].controller = GetComponents<AnimStateController>()[0];
                steps[2].controller = GetComponents<AnimStateController>()[1];

                lookModes = new SightManager.LookMode[3];
                lookModes[0] = SightManager.LookMode.Body;
                lookModes[1] = SightManager.LookMode.Head;
                lookModes[2] = SightManager.LookMode.Head;
                break;

            // Touch and animation steps interleave here, so TouchController index 1 is step 2, and
            // AnimStateController indices 0 to 3 map to steps 1, 3, 4 and 5.
            case ProcedureType.DoorOperationsOverwingPullAndThrow:
                steps = new Step[6];
                steps[0].controller = GetComponents<TouchController>()[0];
                steps[1].controller = GetComponents<AnimStateController>()[0];
                steps[2].controller = GetComponents<TouchController>()[1];
                steps[3].controller = GetComponents<AnimStateController>()[1];
                steps[4].controller = GetComponents<AnimStateController>()[2];
                steps[5].controller = GetComponents<AnimStateController>()[3];

                lookModes = new SightManager.LookMode[6];
                lookModes[0] = SightManager.LookMode.Body;
                lookModes[1] = SightManager.LookMode.Head;
                lookModes[2] = SightManager.LookMode.Head;
                lookModes[3] = SightManager.LookMode.Head;
                lookModes[4] = SightManager.LookMode.Head;
                lookModes[5] = SightManager.LookMode.Head;
                break;

            // GetComponent takes the first touch and the first animation controller found.
            case ProcedureType.DoorOperationsFloorLevelPullRotateAuto:
                steps = new Step[2];
                steps[0].controller = GetComponent<TouchController>();
                steps[1].controller = GetComponent<AnimStateController>();

                lookModes = new SightManager.LookMode[2];
                lookModes[0] = SightManager.LookMode.Body;
                lookModes[1] = SightManager.LookMode.Head;
                break;
            case ProcedureType.DoorOperationsFloorLevelPullRotateAndPush:
                steps = new Step[3];
                steps[0].controller = GetComponent<TouchController>();
                steps[1].controller = GetComponents<AnimStateController>()[0];
                steps[2].controller = GetComponents<AnimStateController>()[1];

                lookModes = new SightManager.LookMode[3];
                lookModes[0] = SightManager.LookMode.Body;
                lookModes[1] = SightManager.LookMode.Head;
                lookModes[2] = SightManager.LookMode.Head;
                break;

            // No touch step: both steps are animations, with the head following from the start.
            case ProcedureType.DoorOperationsFloorLevelWithStairs:
                steps = new Step[2];
                steps[0].controller = GetComponents<AnimStateController>()[0];
                steps[1].controller = GetComponents<AnimStateController>()[1];

                lookModes = new SightManager.LookMode[2];
                lookModes[0] = SightManager.LookMode.Head;
                lookModes[1] = SightManager.LookMode.Head;
                break;

            // No look modes are assigned, so lookModes stays null and SetLookMode leaves the
            // SightManager unchanged for every step.
            case ProcedureType.BracePosition:
                steps = new Step[3];
                steps[0].controller = GetComponent<IKFeetController>();
                steps[1].controller = GetComponent<HeadController>();
                steps[2].controller = GetComponent<IKHandController>();
                break;

            // A right-hand IK reach comes first, then two animations; the last step switches the
            // sight to Eyes mode.
            case ProcedureType.OxygenMask:
                steps = new Step[3];
                steps[0].controller = GetComponent<IKRightHandController>();
                steps[1].controller = GetComponents<AnimStateController>()[0];
                steps[2].controller = GetComponents<AnimStateController>()[1];

                lookModes = new SightManager.LookMode[3];
                lookModes[0] = SightManager.LookMode.Body;
                lookModes[1] = SightManager.LookMode.Head;
                lookModes[2] = SightManager.LookMode.Eyes;
                break;

            // Same layout as LifeVestInteractionManager: six animation steps, with body sight on
            // steps 0, 3, 4 and 5.
            case ProcedureType.LifeVest:
                steps = new Step[6];
                steps[0].controller = GetComponents<AnimStateController>()[0];
                steps[1].controller = GetComponents<AnimStateController>()[1];
                steps[2].controller = GetComponents<AnimStateController>()[2];
                steps[3].controller = GetComponents<AnimStateController>()[3];
                steps[4].controller = GetComponents<AnimStateController>()[4];
                steps[5].controller = GetComponents<AnimStateController>()[5];

                lookModes = new SightManager.LookMode[6];
                lookModes[0] = SightManager.LookMode.Body;
                lookModes[1] = SightManager.LookMode.Head;
                lookModes[2] = SightManager.LookMode.Head;
                lookModes[3] = SightManager.LookMode.Body;
                lookModes[4] = SightManager.LookMode.Body;
                lookModes[5] = SightManager.LookMode.Body;
                break;
        }
    }

}
