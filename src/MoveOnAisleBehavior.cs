/*
 * Walks a person along the aisle to the AislePlace child of the object named by target. A
 * NavMeshAgent supplies the path and ASLocomotion drives the gait. Update runs a small state
 * machine: pick the destination and compute a path, apply it on the next frame, steer each frame,
 * and on arrival switch the agent off and the obstacle on before setting completed. Steering is
 * paced by DetectCollisions, which samples nearby colliders on a timer. It sets stopped when the
 * player, another person, a crew member or a step cube stands between the person and the
 * destination.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveOnAisleBehavior : ElevaidBehavior {

    public Transform currentDestination = null;	
	public bool stopped = false;

	protected UnityEngine.AI.NavMeshAgent agent;
	protected UnityEngine.AI.NavMeshObstacle obstacle;
	protected Animator myAnimator;
	protected Person myPerson;
	protected Passenger myPassenger;
	protected ASLocomotion locomotion;
	protected float detectCollisionTime;
	public Transform user;
	public bool hitByUser = false;
	protected List<Passenger> collidedPassengers;
	protected List<CrewMember> collidedCrewMembers;
	protected List<Transform> collidedStepCubes;
	protected Transform targetDestination;
	protected bool shouldReduceRadius = false;
	protected UnityEngine.AI.NavMeshPath path;
	protected bool pathToApply = false;
	protected Vector3 desiredVelocity;
	protected float movingSphereSize;
	protected float stoppedSphereSize;
	public Collider[] collidedObjects;

	protected void Start() {

		// Prepare variables
		user = GameObject.FindGameObjectWithTag("Player").transform;
		collidedPassengers = new List<Passenger>();
		collidedCrewMembers = new List<CrewMember>();
		collidedStepCubes = new List<Transform>();
		obstacle = GetComponent<UnityEngine.AI.NavMeshObstacle>();
		// The obstacle stays off while the agent walks. It is switched on, with the agent off, on
		// arrival or in SafelyDestroy.
		obstacle.enabled = false;

		myPerson = GetComponent<Person>();
		myPassenger = myPerson as Passenger;

		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		agent.enabled = true;
		agent.radius = 0.2f;
		agent.updateRotation = false;
		// Speed starts at zero, and Update ramps it up each frame from a floor that depends on the
		// kind of person.
		agent.speed = 0;
		targetDestination = GameObject.Find(this.target).transform.FindChild("AislePlace").transform;
		path = new UnityEngine.AI.NavMeshPath();
		pathToApply = false;

		myAnimator = GetComponent<Animator>();
		myAnimator.enabled = true;
		myAnimator.SetBool("OnSeatBlock", false);
		myAnimator.SetInteger("IdleVariant", 0);
		locomotion = new ASLocomotion(myAnimator);
		locomotion.Stop();
		// MaxValue makes the first timed collision check fire at once if steering starts before a
		// path has been applied; applying a path resets the timer to zero.
		detectCollisionTime = float.MaxValue;
		movingSphereSize = 0.25f;
		// The wider sphere while stopped means a blocker must move further away before the person
		// sets off again.
		stoppedSphereSize = 0.4f;

	}

    protected virtual void Update() {
		
		float distance = Utils.FloorDistance(user.transform.position, transform.position);

		// The first frame only computes the path into path; it is handed to the agent on the
		// following frame.
		if (currentDestination == null) {

			currentDestination = targetDestination;

			if (currentDestination != null) {
				agent.CalculatePath(currentDestination.position, path);
				pathToApply = true;
			}

		} else if (pathToApply) {

			agent.SetPath(path);
			pathToApply = false;
			myAnimator.enabled = true;
			// Collisions are checked right away, so the first steering frame already knows whether
			// the person is blocked.
			detectCollisionTime = 0f;
			DetectCollisions();

		} else if (agent.enabled && AgentDone()) {
			
			// Arrival means the path is no longer pending and the remaining distance is at or
			// below stoppingDistance. That distance is 0.2 while walking and 0.7 while stopped in
			// a full-width aisle.
			myAnimator.enabled = true;
			locomotion.Stop();
			agent.radius = 0.2f;
			agent.speed = 1.5f;
			agent.enabled = false;
			obstacle.enabled = true;
			myAnimator.SetInteger("IdleVariant", 0);
			myAnimator.CrossFade("Locomotion.Idle", 0f);

			completed = true;

		} else {
			
			detectCollisionTime += Time.deltaTime;
			
			// The check interval is max(0.5, ln(distance) / noAnimDistance) seconds. With
			// noAnimDistance 10 and the player 20 m away, ln 20 is about 3.0, giving 0.3, so the
			// interval is 0.5 s. It grows beyond 0.5 only when ln(distance) exceeds half of
			// noAnimDistance.
			if (detectCollisionTime > Mathf.Max(0.5f,Mathf.Log(distance)/SimulationManager.simulationManagerInstance.noAnimDistance)) {
				
				detectCollisionTime = 0f;
				DetectCollisions();
				
			}
			
			// After a head-on meeting the radius shrinks by 0.05 per frame (0.2, 0.15, 0.1, 0.05)
			// and speed is capped at 1.6, so both people can squeeze past. DetectCollisions
			// restores 0.2 and clears the flag on its next run.
			if (shouldReduceRadius && agent.radius > 0.05f) {
				agent.radius -= 0.05f;
				agent.speed = Mathf.Min(agent.speed, 1.6f);
			}
			
			// Far from the player the animator is switched off and the agent turns the body
			// itself. That switch waits until no transition is running.
			if (distance > SimulationManager.simulationManagerInstance.noAnimDistance && ! myAnimator.IsInTransition(0)) {
				agent.updateRotation = true;
				myAnimator.enabled = false;
			} else {
				agent.updateRotation = false;
				myAnimator.enabled = true;
			}
			
			if (stopped) {

				agent.speed = 0;
				// Inside a full-width aisle, a stopped person counts as arrived within 0.7 m, so
				// someone blocked near the destination can still finish.
				if (myPerson.currentAisles.Find(x => x.aislePosition == Aisle.AislePosition.FullWidth))
					agent.stoppingDistance = 0.7f;
				desiredVelocity = Vector3.zero;
				locomotion.Do(0, 0);
				
				float destinationYRotation = Quaternion.LookRotation(currentDestination.position - this.transform.position).eulerAngles.y;
				float yOffset = destinationYRotation - this.transform.rotation.eulerAngles.y;
				
				// yOffset is wrapped into -180..180. A destination yaw of 10 with a facing of 350
				// gives -340, which wraps to 20.
				if (yOffset < -180) {
					
					yOffset += 360;
					
				} else if (yOffset > 180) {
					
					yOffset -= 360;
					
				}
				
				// Beyond 30 degrees the person turns toward the destination while standing still.
				// Within 30 degrees it plays a random idle variant from -1 to 7, because the
				// integer Random.Range excludes its upper bound.
				if (yOffset > 30f || yOffset < -30f) {
					
					// Without the animator the body is rotated directly. Any offset larger than
					// 180 degrees per second of frame time is replaced by a random 90 to 180
					// degrees per second. For a 0.02 s frame that means at most 3.6 degrees.
					if ( myAnimator.enabled ) {
						locomotion.Do(0, yOffset);
					} else {
						// Last minute hack
						if (yOffset > 0 && yOffset > 180*Time.deltaTime) {
							yOffset = Random.Range(90.0f, 180.0f)*Time.deltaTime;
						}
						if (yOffset < 0 && yOffset < -180*Time.deltaTime) {
							yOffset = -Random.Range(90.0f, 180.0f)*Time.deltaTime;
						}
						this.transform.Rotate(this.transform.up, yOffset);
					}
						
				} else {
					
					if ( myAnimator.enabled ) {
						myAnimator.SetInteger("IdleVariant", Random.Range(-1, 8));
					}
					
				}
				
			} else {
				
				agent.stoppingDistance = 0.2f;
				myAnimator.SetInteger("IdleVariant", 0);
				
				// Speed ramps from a floor toward a cap: with luggage 0.1 to 0.4 at 0.15 per
				// second, with an inflated vest 0.3 to 1.3 at 0.5 per second, and anyone else,
				// including crew, 1 to 4 at 1.5 per second. Starting at 1, the last group reaches
				// 4 after 2 s.
				if (myPassenger) {
					
					if (myPassenger.hasLuggage) {
						
						agent.speed = Mathf.Max(agent.speed, 0.1f);
						// Increase speed by small amount each frame
						agent.speed += 0.15f*Time.deltaTime;
						agent.speed = Mathf.Min(agent.speed, 0.4f);

					} else if (myPassenger.hasInflatedLiveVest) {

						agent.speed = Mathf.Max(agent.speed, 0.3f); 
						// Increase speed by small amount each frame
						agent.speed += 0.5f*Time.deltaTime;
						agent.speed = Mathf.Min(agent.speed, 1.3f);
						
					} else {
						
						agent.speed = Mathf.Max(agent.speed, 1f); 
						// Increase speed by small amount each frame
						agent.speed += 1.5f*Time.deltaTime;
						agent.speed = Mathf.Min(agent.speed, 4f);
						
					}
						
				} else {
					
					agent.speed = Mathf.Max(agent.speed, 1f);
					// Increase speed by small amount each frame
					agent.speed += 1.5f*Time.deltaTime;
					agent.speed = Mathf.Min(agent.speed, 4f);
					
				}
				
				desiredVelocity = agent.desiredVelocity;
				float magnitude = desiredVelocity.magnitude;
				// The desired velocity is turned into the person's local frame, so deltaRotation
				// is the heading error in degrees, from -180 to 180. Straight ahead gives 0;
				// directly to the right gives atan2(1, 0) = 90.
				Vector3 worldDeltaPosition = Quaternion.Inverse(transform.rotation)*desiredVelocity.normalized;
				Vector3 groundDeltaPosition = worldDeltaPosition.normalized;
				float deltaRotation = Mathf.Atan2 (groundDeltaPosition.x, groundDeltaPosition.z) * 180.0f/3.14159f;

				// Above 1.6 m/s the person keeps walking while turning unless the target direction
				// is more than 90 degrees off. At lower speeds, anything beyond 40 degrees makes
				// the person stop and turn in place first.
				if (magnitude > 1.6f) {
					
					if ( deltaRotation > 90f || deltaRotation < -90f ) {
						desiredVelocity = Vector3.zero;
						agent.speed = 0;
						
						if (myAnimator.enabled) {
							locomotion.Do(0, deltaRotation);
						} else {
							this.transform.Rotate (new Vector3 (0f, deltaRotation, 0f) );
						}
					} else {
						
						locomotion.Do(magnitude, deltaRotation);

					}
						
				} else if ( deltaRotation > 40f || deltaRotation < -40f ) {
					
					desiredVelocity = Vector3.zero;
					agent.speed = 0;
					
					if (myAnimator.enabled) {
						locomotion.Do(0, deltaRotation);
					} else {
						this.transform.Rotate (new Vector3 (0f, deltaRotation, 0f) );
					}
						
				} else {
						
					if (myAnimator.enabled) {
						locomotion.Do(magnitude, 0);
					}
						
				}
				
				// The radius shrinks by 0.002 each walking frame until DetectCollisions resets it
				// to 0.2, so between checks the person takes up slightly less room.
				agent.radius -= 0.002f;
			}
			
			// desiredVelocity is zero when stopped or turning in place, which halts the agent for
			// this frame.
			agent.velocity = desiredVelocity;
			
        }
    }

    /// <summary>
    /// Only the root rotation is copied. With this handler present, the animation's root movement
    /// is not applied automatically, so the agent alone moves the body.
    /// </summary>
    protected void OnAnimatorMove() {
        transform.rotation = myAnimator.rootRotation;
    }

	protected bool AgentDone() 
	{
		return !agent.pathPending && AgentStopping ();
	}

	protected bool AgentStopping()
	{
		return agent.remainingDistance <= agent.stoppingDistance;
	}

	/// <summary>
	/// Rebuilds the neighbour lists from an overlap sphere one metre above the feet and recomputes
	/// stopped. Each collider goes into one list at most, checked in order: another passenger, then
	/// another crew member, then a step cube by name, then the player.
	/// </summary>
	protected void DetectCollisions() {

		agent.radius = 0.2f;

		collidedPassengers.Clear();
		collidedCrewMembers.Clear();
		collidedStepCubes.Clear();

		hitByUser = false;
		float sphereSize = movingSphereSize;
		if (stopped) 
			sphereSize = stoppedSphereSize;
		collidedObjects = Physics.OverlapSphere(transform.position + new Vector3(0f,1f,0f), sphereSize);

		for (int i = 0; i < collidedObjects.Length; i++) {
			
			Passenger pass = collidedObjects[i].GetComponent<Passenger>();

			if (pass && pass != myPerson) {
				
				collidedPassengers.Add(pass);
				
			} else {
				
				CrewMember crewmen = collidedObjects[i].GetComponent<CrewMember>();
				
				if (crewmen && crewmen != myPerson) {
					
					collidedCrewMembers.Add(crewmen);
					
				} else if (collidedObjects[i].name.Contains("StepCube")) {
					
					collidedStepCubes.Add(collidedObjects[i].transform);
					
				} else if (collidedObjects[i].transform == user) {
					
					hitByUser = true;
					
				}
				
			}
			
		}
		
		// The flag is reset before the checks because only IsStoppedByPerson sets it again. The
		// checks short-circuit, so once an earlier one stops the person, later ones and any radius
		// reduction they would request are skipped.
		shouldReduceRadius = false;
		
		stopped = IsStoppedByUser() || IsStoppedByOtherPassenger() || IsStoppedByCrewMember() || IsStoppedByStepCube();

	}

	protected bool IsStoppedByUser()
	{
		// The player blocks only when touching this person and more than 0.1 m closer to the
		// destination, that is, ahead of them.
		return hitByUser && Utils.FloorDistance(transform.position, targetDestination.position) > Utils.FloorDistance(user.position, targetDestination.position) + 0.1f;
	}

	protected bool IsStoppedByOtherPassenger()
	{
		foreach (Passenger pass in collidedPassengers) {
			if (IsStoppedByPerson(pass))
				return true;
		}
		return false;
	}

	protected bool IsStoppedByPerson(Person otherPerson)
	{
		UnityEngine.AI.NavMeshObstacle otherObstacle = otherPerson.GetComponent<UnityEngine.AI.NavMeshObstacle>();
		MoveOnAisleBehavior otherMove = otherPerson.GetComponent<MoveOnAisleBehavior>();
		
		if ( (!otherObstacle.enabled && !otherMove) || otherPerson.currentSeat != null ) 	//Es un tripulante que no se ha insertado a la simulacion
		{
			return false;
		}
		
		// A standing person (obstacle on), or one without a destination yet, is treated as a fixed
		// obstacle that blocks only when in the way. The short-circuit also keeps otherMove from
		// being read when it is absent and the obstacle is on.
		if ( otherObstacle.enabled || otherMove.currentDestination == null ) 		// Ojo, que cuando está stopped, el obstacle, en vez de estar enabled, tiene su collider trigger habilitado
		{
			if (IsPersonOnMyWay(otherPerson)) 
				return true;       //me paro si está delante mia y no animado
			return false;
		}
		
		// Two walking people who are each in the other's way are meeting head-on. Neither stops,
		// and both shrink their radius to pass. Otherwise the one behind stops.
		if (IsPersonOnMyWay(otherPerson)) 
		{
			if (otherMove.IsPersonOnMyWay(this.myPerson))
			{
				shouldReduceRadius = true;
				return false;
			}
			return true;
		}
		return false;
	}

	protected bool IsStoppedByCrewMember()
	{
		foreach (CrewMember crewmen in collidedCrewMembers) {

			// Crew in Wait, or in BlockExit, StandBack or OpenFloorLevelDoor for the same target,
			// block only when closer to the destination than this person. Crew in ManageFlowOnExit
			// never block, and crew in MoveOnAisle are judged like walking people. Because &&
			// binds tighter than ||, each target test pairs with its own behavior name.
			if (crewmen.currentLeafBehavior.Name != null) {
				if (crewmen.currentLeafBehavior.Name == "Wait" ||
					crewmen.currentLeafBehavior.Name == "BlockExit" && crewmen.GetComponent<BlockExitBehavior>().target.Equals(target) ||
					crewmen.currentLeafBehavior.Name == "StandBack" && crewmen.GetComponent<StandBackBehavior>().target.Equals(target) ||
					crewmen.currentLeafBehavior.Name == "OpenFloorLevelDoor" && crewmen.GetComponent<OpenFloorLevelDoorBehavior>().target.Equals(target))
				{
					if(Utils.FloorDistance(crewmen.transform.position, currentDestination.position) < Utils.FloorDistance(transform.position, currentDestination.position))
						return true;
					continue;
				}
				if (crewmen.currentLeafBehavior.Name == "ManageFlowOnExit") {
					continue;
				} else if(crewmen.currentLeafBehavior.Name == "MoveOnAisle"){
					if(IsStoppedByPerson(crewmen))
						return true;
				}
			}
		}
		return false;
	}

	protected bool IsStoppedByStepCube()
	{
		foreach (Transform stepCube in collidedStepCubes) {
			// A destroyed step cube tests false and is skipped. A live one blocks when it is
			// nearer the destination than this person.
			if (stepCube)
			{ 
				if (Utils.FloorDistance(transform.position, targetDestination.position) > Utils.FloorDistance(stepCube.position, targetDestination.position)) {
					return true;
				}
			}
		}
		return false;
	}

    /// <summary>
    /// Leaves the person idle, as on arrival, with root motion on and the agent swapped for the
    /// obstacle.
    /// </summary>
    public override void SafelyDestroy() {
        locomotion.Stop();
        myAnimator.applyRootMotion = true;
        myAnimator.SetInteger("IdleVariant", 0);
		myAnimator.CrossFade("Locomotion.Idle", 0f);
        agent.radius = 0.2f;
        agent.speed = 1.5f;
        agent.stoppingDistance = 0.15f;
        agent.enabled = false;
        obstacle.enabled = true;
        base.SafelyDestroy();
    }

	/// <summary>
	/// On the way means strictly between this person and the destination along z. With this person
	/// at z = 5 and the destination at z = 1, the range is 1..5, so someone at z = 3 is on the way.
	/// When the destination lies in the full-width aisle the person stands in, lying between them
	/// on x also counts.
	/// </summary>
	public bool IsPersonOnMyWay(Person otherPerson) 
	{
		float minZ = currentDestination.transform.position.z;
		float maxZ = transform.position.z;
		
		if (minZ > maxZ)
		{
			float swap = minZ;
			minZ = maxZ;
			maxZ = swap;
		}
		
		Aisle theAisle =  myPerson.currentAisles.Find(x => x.aislePosition == Aisle.AislePosition.FullWidth);
		
		if (theAisle != null) {
			if (theAisle.GetComponent<Collider> ().bounds.Contains (currentDestination.position)) {
				
				float minX = currentDestination.transform.position.x;
				float maxX = transform.position.x;
				
				if (minX > maxX)
				{
					float swapX = minX;
					minX = maxX;
					maxX = swapX;
				}
				
				return otherPerson.transform.position.z > minZ && otherPerson.transform.position.z < maxZ
					|| otherPerson.transform.position.x > minX && otherPerson.transform.position.x < maxX;
			}
		}
		
		return (otherPerson.transform.position.z > minZ && otherPerson.transform.position.z < maxZ);
	}

}
