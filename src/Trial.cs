/// <summary>
/// Holds one trial's totals (duration, hints offered and given, errors, and two explanation counts)
/// alongside the Step records that make it up, using bare properties over backing fields.
/// </summary>
public class Trial
{

    /// <summary>
    /// These totals are kept apart from Steps, and nothing here sums the steps' values into them,
    /// so they can disagree with the array.
    /// </summary>
    private float durationField;
    
    private int offeredHintsField;

    private int givenHintsField;

    private int errorsField;

    private int interactionExplanationsField;

    private int procedureExplanationsField;

    /// <summary>
    /// Steps starts as null rather than an empty array, so readers must check for null before
    /// iterating.
    /// </summary>
    private Step[] stepsField;

    /// <remarks/>
    public float Duration
    {
        get
        {
            return this.durationField;
        }
        set
        {
            this.durationField = value;
        }
    }

    /// <remarks/>
    public int OfferedHints
    {
        get
        {
            return this.offeredHintsField;
        }
        set
        {
            this.offeredHintsField = value;
        }
    }

    /// <remarks/>
    public int GivenHints
    {
        get
        {
            return this.givenHintsField;
        }
        set
        {
            this.givenHintsField = value;
        }
    }

    /// <remarks/>
    public int Errors
    {
        get
        {
            return this.errorsField;
        }
        set
        {
            this.errorsField = value;
        }
    }

    /// <remarks/>
    public int InteractionExplanations
    {
        get
        {
            return this.interactionExplanationsField;
        }
        set
        {
            this.interactionExplanationsField = value;
        }
    }

    /// <remarks/>
    public int ProcedureExplanations
    {
        get
        {
            return this.procedureExplanationsField;
        }
        set
        {
            this.procedureExplanationsField = value;
        }
    }

    /// <remarks/>
    public Step[] Steps
    {
        get
        {
            return this.stepsField;
        }
        set
        {
            // The setter stores the caller's array reference, so later changes to that array's
            // elements show through this property.
            this.stepsField = value;
        }
    }
}
