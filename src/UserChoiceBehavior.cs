using Schemas;

/// <summary>
/// A user behaviour made of alternatives, each open while its condition holds.
/// </summary>
public class UserChoiceBehavior : UserBehavior
{
    public ChoiceBehaviorType choiceBehaviorType;

    public void SetXML(ChoiceBehaviorType choiceBehaviorType)
    {
        this.choiceBehaviorType = choiceBehaviorType;
    }
}
