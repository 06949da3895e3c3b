/*
 * Runs the first choice whose condition holds as a single sub-behavior and completes when that one
 * finishes. SetXML must supply the definition before the first Update; CustomStart lets subclasses
 * add setup to Start.
 */
using UnityEngine;
using Schemas;

public class ChoiceBehavior : ElevaidBehavior
{
	private ChoiceBehaviorType choiceBehaviorType;

	// Use this for initialization
	void Start ()
	{
		completed = false;
		CustomStart ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (subBehavior == null)
		{
			// Choices are tried in XML order each frame until one passes; if none does, it
			// completes without a sub-behavior.
			for (int i = 0; i < choiceBehaviorType.Choice.Length; ++i)
			{
				if (BooleanCondition.Evaluate(choiceBehaviorType.Choice[i].BooleanCondition, GetComponent<Person>(), target))
				{
					string choiceTarget = choiceBehaviorType.Choice [i].SubBehavior.Target;
					// "ParentTarget" passes this behavior's own target down.
					if (choiceTarget == "ParentTarget")
						choiceTarget = target;

					subBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior (
						gameObject, choiceBehaviorType.Choice [i].SubBehavior.Name,
						choiceTarget, choiceBehaviorType.Choice [i].SubBehavior.BooleanCondition,
						choiceBehaviorType.Choice [i].SubBehavior.HealthCondition);
					// Records the chosen leaf on the Person.
					GetComponent<Person> ().currentLeafBehavior = choiceBehaviorType.Choice [i].SubBehavior;
					return;
				}
			}
			completed = true;
		}
		else if (subBehavior.completed)
		{
			subBehavior.SafelyDestroy ();
			completed = true;
		}
	}

	protected virtual void CustomStart()
	{
	}

	protected virtual void CustomChoice()
	{
	}

	public void SetXML(ChoiceBehaviorType choiceBehaviorType)
	{
		this.choiceBehaviorType = choiceBehaviorType;
	}
}
