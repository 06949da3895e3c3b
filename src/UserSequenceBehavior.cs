using Schemas;

/// <summary>
/// A user behaviour made of steps done in order; currentStepNumber is the step being done.
/// </summary>
public class UserSequenceBehavior : UserBehavior
{
    public int currentStepNumber;
    public SequenceBehaviorType sequenceBehaviorType;

    public void SetXML(SequenceBehaviorType sequenceBehaviorType)
    {
        this.sequenceBehaviorType = sequenceBehaviorType;
    }
}
