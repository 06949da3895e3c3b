using Schemas;

/// <summary>
/// A behaviour the user is asked to perform, as named in a scenario.
/// </summary>
public class UserBehavior
{
    public string name;
    public string target;
    public BooleanConditionType booleanCondition;
}
