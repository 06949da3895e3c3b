/// <summary>
/// Holds the measurements for one numbered step as plain get/set properties over private backing
/// fields, with no validation and no derived values; Trial keeps an array of these. Until a setter
/// runs, the number and counters read 0 and both timestamps read default(DateTime).
/// </summary>
public class Step
{

    private int stepNumberField;

    private System.DateTime startDateTimeField;

    /// <summary>
    /// StopDateTime is not checked against StartDateTime, so a stop earlier than the start is
    /// accepted.
    /// </summary>
    private System.DateTime stopDateTimeField;

    /// <summary>
    /// Duration is stored on its own and is not computed from StartDateTime and StopDateTime.
    /// Setting the two dates leaves Duration unchanged, so whoever fills a Step must keep the three
    /// values consistent.
    /// </summary>
    private float durationField;

    /// <summary>
    /// The hint, error and explanation counters are plain ints with no range check. Their setters
    /// accept negative values, and nothing in this class increments them.
    /// </summary>
    private int offeredHintsField;

    private int givenHintsField;

    private int errorsField;

    private int interactionExplanationsField;

    private int procedureExplanationsField;

    /// <remarks/>
    public int StepNumber
    {
        get
        {
            return this.stepNumberField;
        }
        set
        {
            this.stepNumberField = value;
        }
    }

    /// <remarks/>
    public System.DateTime StartDateTime
    {
        get
        {
            return this.startDateTimeField;
        }
        set
        {
            this.startDateTimeField = value;
        }
    }

    /// <remarks/>
    public System.DateTime StopDateTime
    {
        get
        {
            return this.stopDateTimeField;
        }
        set
        {
            this.stopDateTimeField = value;
        }
    }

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
}
