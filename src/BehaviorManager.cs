/*
 * Turns behavior names into running behaviors on character objects. Start builds two tables of
 * built-in (atomic) names from the static groups and deserializes every XML text asset under
 * Resources/XML/ComplexBehaviors into complex sequence or choice definitions. AddElevaidBehavior
 * attaches a matching component and reports it to SimulationManager, InitializeUserBehavior builds
 * plain data objects for a person's listed behavior, and IsAtomic says whether a name is built in.
 * All three read the tables filled in Start, so they must not be called before this component's
 * Start has run; other code reaches them through the static instance set there.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Schemas;

public class BehaviorManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start; if several managers start, the last one wins.
	/// </summary>
	public static BehaviorManager	behaviorManagerInstance;

	/// <summary>
	/// Names from the all-characters, AI and passenger groups, in that order: 19 + 5 + 5 = 29
	/// entries. Crew names are left out, so InitializeUserBehavior does not treat them as atomic.
	/// </summary>
	private string[] allPassengerAtomicBehaviorNames;
	/// <summary>
	/// The passenger table followed by the 3 crew names, 32 entries; used by AddElevaidBehavior and
	/// IsAtomic.
	/// </summary>
	private string[] allAtomicBehaviorNames;

	/// <summary>
	/// One deserialized definition per XML asset, looked up by Name.
	/// </summary>
	private ComplexBehaviorType[] complexBehaviors;

	/// <summary>
	/// Names shared by every character kind. Each name here and in the three groups below needs a
	/// matching case in AddElevaidBehavior's switch; otherwise it passes the table check but no
	/// component is added.
	/// </summary>
	public static readonly string[] atomicBehaviorsForAllCharacters =
	{
		"EnterFLDoor",
		"ExitFLDoorOnRaft",
		"ExitFLDoorOnWings",
		"ExitOverwingDoor",
		"ExitOverwingDoorAndInflate",
		"EvacuationCompleted",
		"HesitateAtExit",
		"InflateAndExitFLDoorOnRaft",
		"InflateLifeVest",
		"OpenFloorLevelDoor",
		"OpenOverwingDoor",
		"SideStep",
		"SitDown",
		"StandUp",
		"StepOnAisle",
		"StepOnSeatBlock",
		"TakeAndWearLifeVest",
		"Unbrace",
		"UnfastenSeatBelt"
	};

	public static readonly string[] atomicBehaviorsForAICharacters =
	{
		"Idle",
		"IdleKO",
		"MoveOnAisle",
		"ThinkAbout",
		"Wait"
	};

	public static readonly string[] atomicBehaviorsForPassengerCharacters =
	{
		"DropLuggage",
		"IdleHesitating",
		"IdleWithLifeVest",
		"TakeLuggage",
		"TryTakingLifeVest"
	};

	public static readonly string[] atomicBehaviorsForCrewCharacters =
	{
		"BlockExit",
		"ManageFlowOnExit",
		"StandBack"
	};
		
	// Use this for initialization
	void Start ()
	{
		behaviorManagerInstance = this;

		// Offsets: all-characters names fill indices 0–18, AI names 19–23, passenger names 24–28.
		allPassengerAtomicBehaviorNames = new string[atomicBehaviorsForAllCharacters.Length +
			atomicBehaviorsForAICharacters.Length + atomicBehaviorsForPassengerCharacters.Length];

		atomicBehaviorsForAllCharacters.CopyTo(allPassengerAtomicBehaviorNames, 0);
		atomicBehaviorsForAICharacters.CopyTo (allPassengerAtomicBehaviorNames, atomicBehaviorsForAllCharacters.Length);
		atomicBehaviorsForPassengerCharacters.CopyTo (allPassengerAtomicBehaviorNames, atomicBehaviorsForAllCharacters.Length + atomicBehaviorsForAICharacters.Length);

		allAtomicBehaviorNames = new string[atomicBehaviorsForAllCharacters.Length +
			atomicBehaviorsForAICharacters.Length + atomicBehaviorsForPassengerCharacters.Length + atomicBehaviorsForCrewCharacters.Length];

		// Copying the finished passenger table first keeps its order, so crew names land at
		// indices 29–31.
		allPassengerAtomicBehaviorNames.CopyTo (allAtomicBehaviorNames, 0);
		atomicBehaviorsForCrewCharacters.CopyTo (allAtomicBehaviorNames, allPassengerAtomicBehaviorNames.Length);

		// One serializer is reused for every asset; the kind of each result is tested later with
		// is.
		XmlSerializer xmlSerializer = new XmlSerializer (typeof(ComplexBehaviorType));

		// The path is relative to a Resources folder; with no assets the array is empty and no
		// complex behaviors exist.
		TextAsset[] complexBehaviorTextAssets = Resources.LoadAll<TextAsset> ("XML/ComplexBehaviors");
		complexBehaviors = new ComplexBehaviorType[complexBehaviorTextAssets.Length];

		for (int i = 0; i < complexBehaviorTextAssets.Length; ++i)
		{
			// A malformed asset makes Deserialize throw, which ends Start before the remaining
			// assets are read.
			using (StringReader reader = new StringReader (complexBehaviorTextAssets[i].text))
			{
				complexBehaviors[i] = (ComplexBehaviorType) xmlSerializer.Deserialize (reader);
			}
		}
	}

	/// <summary>
	/// Returns the added component, or null when the name is neither atomic nor a known sequence or
	/// choice. The atomic table is checked first, then the complex definitions. On success the
	/// name, target, condition and health condition are copied onto the component and a runtime
	/// event is queued; on null nothing is queued.
	/// </summary>
	public ElevaidBehavior AddElevaidBehavior(GameObject personGameObject, string behaviorName, string target,
		BooleanConditionType booleanCondition = null, HealthConditionType healthCondition = HealthConditionType.Healthy)
	{
		ElevaidBehavior elevaidBehavior = null;
		for (int i = 0; i < allAtomicBehaviorNames.Length; ++i)
		{
			// The table check guards the switch, so a name missing from the static groups never
			// reaches it even if a case exists.
			if (allAtomicBehaviorNames[i] == behaviorName)
			{
				switch (behaviorName)
				{
				case "EnterFLDoor":
					elevaidBehavior = personGameObject.AddComponent<EnterFLDoorBehavior> ();
					break;
				case "ExitFLDoorOnRaft":
					elevaidBehavior = personGameObject.AddComponent<ExitFLDoorOnRaftBehavior> ();
					break;
				case "ExitFLDoorOnWings":
					elevaidBehavior = personGameObject.AddComponent<ExitFLDoorOnWingsBehavior> ();
					break;
				case "ExitOverwingDoor":
					elevaidBehavior = personGameObject.AddComponent<ExitOverwingDoorBehavior> ();
					break;
				case "ExitOverwingDoorAndInflate":
					elevaidBehavior = personGameObject.AddComponent<ExitOverwingDoorAndInflateBehavior> ();
					break;
				case "EvacuationCompleted":
					elevaidBehavior = personGameObject.AddComponent<EvacuationCompletedBehavior> ();
					break;
				case "HesitateAtExit":
					elevaidBehavior = personGameObject.AddComponent<HesitateAtExitBehavior> ();
					break;
				case "InflateAndExitFLDoorOnRaft":
					elevaidBehavior = personGameObject.AddComponent<InflateAndExitFLDoorOnRaftBehavior> ();
					break;
				case "InflateLifeVest":
					elevaidBehavior = personGameObject.AddComponent<InflateLifeVestBehavior> ();
					break;
				case "OpenFloorLevelDoor":
					elevaidBehavior = personGameObject.AddComponent<OpenFloorLevelDoorBehavior> ();
					break;
				case "OpenOverwingDoor":
					elevaidBehavior = personGameObject.AddComponent<OpenOverwingDoorBehavior> ();
					break;
				case "SideStep":
					elevaidBehavior = personGameObject.AddComponent<SideStepBehavior> ();
					break;
				case "SitDown":
					elevaidBehavior = personGameObject.AddComponent<SitDownBehavior> ();
					break;
				case "StandUp":
					elevaidBehavior = personGameObject.AddComponent<StandUpBehavior> ();
					break;
				case "StepOnAisle":
					elevaidBehavior = personGameObject.AddComponent<StepOnAisleBehavior> ();
					break;
				case "StepOnSeatBlock":
					elevaidBehavior = personGameObject.AddComponent<StepOnSeatBlockBehavior> ();
					break;
				case "TakeAndWearLifeVest":
					elevaidBehavior = personGameObject.AddComponent<TakeAndWearLifeVestBehavior> ();
					break;
				case "Unbrace":
					elevaidBehavior = personGameObject.AddComponent<UnbraceBehavior> ();
					break;
				case "UnfastenSeatBelt":
					elevaidBehavior = personGameObject.AddComponent<UnfastenSeatBeltBehavior> ();
					break;
				case "Idle":
					elevaidBehavior = personGameObject.AddComponent<IdleBehavior> ();
					break;
				case "IdleKO":
					elevaidBehavior = personGameObject.AddComponent<IdleKOBehavior> ();
					break;
				case "MoveOnAisle":
					elevaidBehavior = personGameObject.AddComponent<MoveOnAisleBehavior> ();
					break;
				case "ThinkAbout":
					elevaidBehavior = personGameObject.AddComponent<ThinkAboutBehavior> ();
					break;
				case "Wait":
					elevaidBehavior = personGameObject.AddComponent<WaitBehavior> ();
					break;
				case "DropLuggage":
					elevaidBehavior = personGameObject.AddComponent<DropLuggageBehavior> ();
					break;
				case "IdleHesitating":
					elevaidBehavior = personGameObject.AddComponent<IdleHesitatingBehavior> ();
					break;
				case "IdleWithLifeVest":
					elevaidBehavior = personGameObject.AddComponent<IdleWithLifeVestBehavior> ();
					break;
				case "TakeLuggage":
					elevaidBehavior = personGameObject.AddComponent<TakeLuggageBehavior> ();
					break;
				case "TryTakingLifeVest":
					elevaidBehavior = personGameObject.AddComponent<TryTakingLifeVestBehavior> ();
					break;
				case "BlockExit":
					elevaidBehavior = personGameObject.AddComponent<BlockExitBehavior> ();
					break;
				case "ManageFlowOnExit":
					elevaidBehavior = personGameObject.AddComponent<ManageFlowOnExitBehavior> ();
					break;
				case "StandBack":
					elevaidBehavior = personGameObject.AddComponent<StandBackBehavior> ();
					break;
				// Reached only for a table name without a case here; the result stays null.
				default:
					break;
				}
			}
		}

		// The definition's XML is handed to the new component through SetXML right after
		// AddComponent, before Unity calls that component's Start.
		for (int i = 0; i < complexBehaviors.Length; ++i)
		{
			if (complexBehaviors[i].Name == behaviorName)
			{
				// Definitions that are neither sequence nor choice add no component.
				if (complexBehaviors[i] is SequenceBehaviorType)
				{
					SequenceBehavior sequenceBehavior = personGameObject.AddComponent<SequenceBehavior> ();
					sequenceBehavior.SetXML (complexBehaviors [i] as SequenceBehaviorType);
					elevaidBehavior = sequenceBehavior;
				}
				else if (complexBehaviors[i] is ChoiceBehaviorType)
				{
					ChoiceBehavior choiceBehavior = personGameObject.AddComponent<ChoiceBehavior> ();
					choiceBehavior.SetXML (complexBehaviors [i] as ChoiceBehaviorType);
					elevaidBehavior = choiceBehavior;
				}
			}
		}

		if (elevaidBehavior)
		{
			elevaidBehavior.behaviorName = behaviorName;
			elevaidBehavior.target = target;
			elevaidBehavior.booleanConditionType = booleanCondition;
			elevaidBehavior.healthCondition = healthCondition;
			// Queued for every behavior added through this method, atomic or complex, including
			// sub-behaviors that ChoiceBehavior adds.
			SimulationManager.simulationManagerInstance.EnqueueRuntimeEvent (personGameObject, behaviorName, target, true);
		}

		return elevaidBehavior;
	}

	/// <summary>
	/// Builds a data object for a behavior listed in a person's XML without adding any component.
	/// Passenger-table names give a UserBehavior; sequence and choice definitions give
	/// UserSequenceBehavior or UserChoiceBehavior carrying their XML. Crew-only or unknown names
	/// give null.
	/// </summary>
	public UserBehavior InitializeUserBehavior(PersonBehaviorType personBehavior)
	{
		for (int i = 0; i < allPassengerAtomicBehaviorNames.Length; ++i)
		{
			if (allPassengerAtomicBehaviorNames[i] == personBehavior.Name)
			{
				UserBehavior userBehavior = new UserBehavior ();
				userBehavior.name = personBehavior.Name;
				userBehavior.target = personBehavior.Target;
				userBehavior.booleanCondition = personBehavior.BooleanCondition;
				return userBehavior;
			}
		}

		for (int i = 0; i < complexBehaviors.Length; ++i)
		{
			if (complexBehaviors[i].Name == personBehavior.Name)
			{
				if (complexBehaviors[i] is SequenceBehaviorType)
				{
					UserSequenceBehavior userSequenceBehavior = new UserSequenceBehavior ();
					userSequenceBehavior.currentStepNumber = 0;
					userSequenceBehavior.name = personBehavior.Name;
					userSequenceBehavior.target = personBehavior.Target;
					userSequenceBehavior.booleanCondition = personBehavior.BooleanCondition;
					userSequenceBehavior.SetXML (complexBehaviors [i] as SequenceBehaviorType);

					return userSequenceBehavior;
				}
				
				else if (complexBehaviors[i] is ChoiceBehaviorType)
				{
					UserChoiceBehavior userChoiceBehavior = new UserChoiceBehavior ();
					userChoiceBehavior.name = personBehavior.Name;
					userChoiceBehavior.target = personBehavior.Target;
					userChoiceBehavior.booleanCondition = personBehavior.BooleanCondition;
					userChoiceBehavior.SetXML (complexBehaviors [i] as ChoiceBehaviorType);

					return userChoiceBehavior;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Checks the full 32-name table, crew names included, unlike InitializeUserBehavior. A null
	/// name returns false.
	/// </summary>
	public bool IsAtomic(string behaviorName)
	{
		for (int i = 0; i < allAtomicBehaviorNames.Length; ++i)
		{
			if (allAtomicBehaviorNames [i].Equals (behaviorName))
				return true;
		}
		return false;
	}
}
