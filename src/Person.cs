/*
 * Drives one passenger in the cabin simulation. It keeps the person's posture and equipment flags,
 * owns the active ElevaidBehavior created through BehaviorManager, and tracks the seat it occupies
 * in the shared Plane model. Update gives an idle person an Idle behavior and can redirect an
 * overwing-exit behavior to the twin exit. Seat, aisle and direction queries are forwarded to
 * Plane using currentSeat. Trigger callbacks keep currentAisles in step, and OnAnimatorIK fades
 * the head look-at in and out.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Schemas;

public class Person : MonoBehaviour
{
	public bool isFemale;

	public Queue<PersonBehaviorEventType> behaviorEventQueue;
	/// <summary>
	/// Only one behavior is kept at a time: SetTrackBehavior and the overwing redirect in Update
	/// call SafelyDestroy on the old one before storing the new one.
	/// </summary>
	public ElevaidBehavior mainBehavior;

	/// <summary>
	/// Set by AssignSeat to the seat just left and read by UnLockAisle; it stays unchanged when
	/// AssignSeat runs while currentSeat is null.
	/// </summary>
	public Seat prevSeat;
	public Seat currentSeat;

	protected Animator personAnimator;
	public Plane plane;

	public bool isSeated;
	public bool hasSeatBeltFastened;
	public bool isBracing;
	public bool hasLifeVest;
	public bool hasInflatedLiveVest;
	public bool isBentDown;

	public PersonBehaviorType currentLeafBehavior;
	public List<Aisle> currentAisles;

	public string chosenExit;
	public bool lookAtUser;
	private float lookAtWeight;
	private Transform defaultParent;

	#region MonoBehaviors

	protected virtual void Awake()
	{
		isSeated = true;
		hasSeatBeltFastened = true;
		hasLifeVest = false;
		hasInflatedLiveVest = false;
		isBracing = false;
		isBentDown = false;

		personAnimator = GetComponent<Animator>();
		currentAisles = new List<Aisle>();
		chosenExit = string.Empty;
		// A scene object named Characters must exist when Awake runs; it becomes the parent
		// whenever the person holds no seat.
		defaultParent = GameObject.Find("Characters").transform;
	}

	protected virtual void Update()
	{
		if (mainBehavior != null) {
			// upon completing a track, delete mainBehavior
			if (mainBehavior.completed) {
				// Returning here skips the overwing check for this frame; the idle branch below
				// runs on a later frame, and only once mainBehavior compares equal to null.
				mainBehavior.SafelyDestroy();
				return;
			// update overwing exit behavior based on seat tracking data,
			// e.g., cancel went to overwing exit X behavior, and
			// assign went to overwing exit Y behavior
			} else if (mainBehavior.behaviorName.Contains("ExitPlane")
				&& mainBehavior.target.Contains("Overwing")
				&& currentLeafBehavior.Name.Contains("StepOnSeatBlock")) {
				StepOnSeatBlockBehavior stepOnSeatBlockBehavior = GetComponent<StepOnSeatBlockBehavior>();
				// give person some time to sit on the correct seat
				if (stepOnSeatBlockBehavior && stepOnSeatBlockBehavior.timeWaiting > 2.0f) {
					string target = mainBehavior.target;
					// The last character of target is treated as a one-character suffix. For
					// example, Overwing1 gives targetID Overwing and suffix 1, which flips to 2,
					// so the candidate is Overwing2; any suffix other than 1 flips to 1.
					string targetID = target.Substring(0, target.Length - 1);
					string targetSuffix = target.Substring(target.Length - 1, 1);
					if (targetSuffix == "1") {
						targetSuffix = "2";
					} else {
						targetSuffix = "1";
					}

					// The switch happens only if the aisle seat next to the twin exit is free;
					// otherwise the person keeps the current exit.
					if (plane.GetSeatOnAisleNearOverwingExit(targetID + targetSuffix).free) {
						string exitOverwingBehaviorName = mainBehavior.behaviorName;
						if (mainBehavior) {
							mainBehavior.SafelyDestroy();
						}
						// The rebuilt behavior keeps the old name and gets the new target, with
						// HealthConditionType.Healthy whatever the previous condition was.
						mainBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior(gameObject,
							exitOverwingBehaviorName,
							targetID + targetSuffix,
							null,
							HealthConditionType.Healthy);
					}
				}
			}
		} else {
			// if mainBehavior is null, it means person is idling, do not update until assignment
			mainBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior(gameObject,
				"Idle",
				null,
				null,
				HealthConditionType.Healthy);

			// currentLeafBehavior mirrors the Idle assignment, so the Name checks in Update see a
			// matching value.
			PersonBehaviorType idleBehavior = new PersonBehaviorType();
			idleBehavior.Name = "Idle";
			idleBehavior.Target = string.Empty;
			currentLeafBehavior = idleBehavior;
		}
	}

	#endregion

	/// <summary>
	/// Replaces the running behavior with one built from the schema entry and records that entry as
	/// currentLeafBehavior, which Update inspects by Name.
	/// </summary>
	public virtual void SetTrackBehavior(PersonBehaviorType personBehavior)
	{
		if (mainBehavior) {
			mainBehavior.SafelyDestroy();
		}

		mainBehavior = BehaviorManager.behaviorManagerInstance.AddElevaidBehavior(gameObject,
			personBehavior.Name,
			personBehavior.Target,
			personBehavior.BooleanCondition,
			personBehavior.HealthCondition);
		currentLeafBehavior = personBehavior;
	}

	public bool IsOnSeatNearOverwingExit(string target)
	{
		if (currentSeat == null) {
			return false;
		}

		return plane.IsSeatOnOverwingExitBlock(currentSeat, target);
	}

	public bool IsOnSeatBlock()
	{
		return (currentSeat != null);
	}

	public bool IsOnLeftSeat()
	{
		return currentSeat.columnBlock == SeatColumnBlockType.Left;
	}

	public bool IsOnRightSeat()
	{
		return currentSeat.columnBlock == SeatColumnBlockType.Right;
	}

	public bool IsOnCentralSeat()
	{
		return currentSeat.columnBlock == SeatColumnBlockType.Central;
	}

	public bool IsOnCentralSeatCloserToRight()
	{
		return currentSeat.columnBlock == SeatColumnBlockType.Central
			&& plane.IsSeatCloserToRight(currentSeat);
	}

	public bool IsOnCentralSeatCloserToLeft()
	{
		return currentSeat.columnBlock == SeatColumnBlockType.Central
			&& plane.IsSeatCloserToLeft(currentSeat);
	}

	public Seat GetSeatOnLeft()
	{
		return plane.GetSeatOnLeft(currentSeat);
	}

	public Seat GetSeatOnRight()
	{
		return plane.GetSeatOnRight(currentSeat);
	}

	/// <summary>
	/// Frees the old seat before claiming the new one, so reassigning the same seat leaves it
	/// marked taken. Parenting to the seat makes the person follow its transform, and passing null
	/// returns the person to defaultParent.
	/// </summary>
	public void AssignSeat(Seat seat)
	{
		if (currentSeat != null) {
			prevSeat = currentSeat;
			currentSeat.free = true;
		}

		currentSeat = seat;
		if (currentSeat != null) {
			currentSeat.free = false;
			transform.parent = currentSeat.gameObject.transform;
		} else {
			transform.parent = defaultParent;
		}
	}

	public Seat GetCurrentSeat()
	{
		return currentSeat;
	}

	public Seat GetSeatOnAisleNearOverwingExit(string target)
	{
		return plane.GetSeatOnAisleNearOverwingExit(target);
	}

	public Seat GetSeatOnAisleOnSide(string side, Aisle.AislePosition aislePosition)
	{
		return plane.GetSeatOnAisleNearPositionAndOnSide(transform.position, side, aislePosition);
	}

	public bool IsNearbyAisleFree()
	{
		return plane.IsAisleNearSeatFree(currentSeat);
	}

	public void LockNearbyAisle()
	{
		plane.LockAisleNearSeat(currentSeat);
	}

	/// <summary>
	/// Releases the aisle next to the seat held before the latest AssignSeat, while LockNearbyAisle
	/// locks the one next to currentSeat.
	/// </summary>
	public void UnLockAisle()
	{
		if (prevSeat != null) {
			plane.UnlockAisleNearSeat(prevSeat);
		}
	}

	public bool IsFacedTowardsFront()
	{
		// An angle under 90 degrees means AircraftFront lies in the half-space ahead of the
		// person; the object is looked up by name on every call.
		return Vector3.Angle(transform.forward, GameObject.Find("AircraftFront").transform.position - transform.position) < 90.0f;
	}

	public bool IsExitForward(string target)
	{
		return Vector3.Angle(transform.forward, GameObject.Find(target).transform.position - transform.position) < 90.0f;
	}

	#region Collision

	/// <summary>
	/// Aisle triggers can overlap, so the person may be in several aisles at once; List.Remove in
	/// OnTriggerExit drops one matching entry per exit.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		Aisle aisle = other.GetComponent<Aisle>();
		if (aisle) {
			currentAisles.Add(aisle);
		}
	}

	void OnTriggerExit(Collider other)
	{
		Aisle aisle = other.GetComponent<Aisle>();
		if (aisle) {
			currentAisles.Remove(aisle);
		}
	}

	#endregion

	#region Animators

	/// <summary>
	/// The weight moves by 0.05 per IK pass, so a full fade between 0 and 1 takes 20 passes; once
	/// faded out, SetLookAtWeight is no longer called.
	/// </summary>
	void OnAnimatorIK()
	{
		if (lookAtUser) {
			lookAtWeight = Mathf.Min(lookAtWeight + 0.05f, 1.0f);
			personAnimator.SetLookAtWeight(lookAtWeight);
		} else if (lookAtWeight > 0.0f) {
			lookAtWeight = Mathf.Max(lookAtWeight - 0.05f, 0.0f);
			personAnimator.SetLookAtWeight(lookAtWeight);
		}
	}

	#endregion
}
