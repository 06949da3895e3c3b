using UnityEngine;
using Schemas;

/// <summary>
/// Base of every person behaviour that BehaviorManager adds: the parameters it is given, the
/// completed flag its owner polls, and the running child of a composite.
/// </summary>
public abstract class ElevaidBehavior : MonoBehaviour
{
    public string behaviorName;
    public string target;
    public BooleanConditionType booleanConditionType;
    public HealthConditionType healthCondition;
    public bool completed;

    protected ElevaidBehavior subBehavior;

    /// <summary>
    /// Ends this behaviour and any child it runs, and reports the end as a runtime event.
    /// </summary>
    public virtual void SafelyDestroy()
    {
        if (subBehavior)
        {
            subBehavior.SafelyDestroy();
        }
        SimulationManager.simulationManagerInstance.EnqueueRuntimeEvent(gameObject, behaviorName, target, false);
        Destroy(this);
    }
}
