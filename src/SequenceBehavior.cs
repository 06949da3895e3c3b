using UnityEngine;
using Schemas;

/// <summary>
/// Composite behaviour that runs its steps one after the other, each once the previous has
/// completed, and completes after the last.
/// </summary>
public class SequenceBehavior : ElevaidBehavior
{
    private SequenceBehaviorType sequenceBehaviorType;
    private int currentStepNumber;

    void Start()
    {
        completed = false;
        currentStepNumber = 0;
    }

    void Update()
    {
        if (subBehavior != null)
        {
            if (!subBehavior.completed)
            {
                return;
            }
            subBehavior.SafelyDestroy();
            subBehavior = null;
            currentStepNumber++;
        }

        if (currentStepNumber >= sequenceBehaviorType.SubBehavior.Length)
        {
            completed = true;
            return;
        }

        // As in ChoiceBehavior, "ParentTarget" hands this behaviour's target on to the step, and an
        // unknown step name leaves subBehavior null so the step is tried again next frame.
        PersonBehaviorType step = sequenceBehaviorType.SubBehavior[currentStepNumber];
        string stepTarget = step.Target == "ParentTarget" ? target : step.Target;
        subBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior(gameObject, step.Name, stepTarget,
            step.BooleanCondition, step.HealthCondition);
        GetComponent<Person>().currentLeafBehavior = step;
    }

    public void SetXML(SequenceBehaviorType sequenceBehaviorType)
    {
        this.sequenceBehaviorType = sequenceBehaviorType;
    }
}
