/*
 * Holds a person in a hesitating pose at the AislePlace child of the target object and tells the
 * person when the player is close and looking at them. Start enlarges the obstacle and capsule
 * radii and remembers the capsule's original size. During the first second, Update keeps the
 * person still and sets HesitatingAtExit, and LateUpdate blends the pose onto AislePlace. After
 * that, the Animator is switched off beyond noAnimDistance from the player. SafelyDestroy resets
 * the Animator flag, the radii and lookAtUser.
 */
using UnityEngine;
using UnityEngine.AI;

public class HesitateAtExitBehavior : ElevaidBehavior
{

    // +++ Animator +++
    private Animator animator;
	private ASLocomotion locomotion; // animation control

    private Transform user;
    private float timeFromStart;
    private NavMeshObstacle obstacle;
    private CapsuleCollider capsule;
    private AudioSource myAudioSource;
    private float originalCapsuleRadius;

    private Person myPerson;
    Transform aislePlace;



    void Start()
    {
        completed = false;
        animator = GetComponent<Animator>();
        animator.enabled = true;
        locomotion = new ASLocomotion(animator);
        user = GameObject.FindGameObjectWithTag("Player").transform;
        timeFromStart = 0f;
        obstacle = GetComponent<NavMeshObstacle>();
        // Start widens the obstacle to 0.3 and the capsule to 0.35, and keeps the capsule's radius
        // so SafelyDestroy can restore it.
        obstacle.radius = 0.3f;
        capsule = GetComponent<CapsuleCollider>();
        originalCapsuleRadius = capsule.radius;
        capsule.radius = 0.35f;
        myPerson = GetComponent<Person>();
        aislePlace = GameObject.Find(target).transform.FindChild("AislePlace");


    }

    void Update()
    {
        float distanceFromUser = Utils.FloorDistance(user.transform.position, transform.position);
        // timeFromStart stops growing once it passes 1. From then on it only gates the
        // distance-based Animator toggle.
        if (timeFromStart > 1)
        {
            if (distanceFromUser > SimulationManager.simulationManagerInstance.noAnimDistance && !animator.IsInTransition(0))
            {
                // The Animator is never switched off during a transition, so a blend in progress
                // finishes first.
                animator.enabled = false;
            }
            else
            {
                animator.enabled = true;
            }
        }
        else
        {
            timeFromStart += Time.deltaTime;
			locomotion.Do(0f, 0f);
            animator.SetBool("HesitatingAtExit", true);
        }

        // The angle is measured between the player's forward direction and the direction to this
        // person. Within 1.2 and under 30 degrees, lookAtUser is set.
        float angleFromUserView = Vector3.Angle(user.transform.forward, transform.position - user.transform.position);
        if (distanceFromUser < 1.2f && angleFromUserView < 30)
        {
            myPerson.lookAtUser = true;
        }
        else
        {
            myPerson.lookAtUser = false;
        }

    }
    void LateUpdate() {
        // timeFromStart is the lerp weight. Since it ends just above 1 and Lerp clamps its weight,
        // the person stays pinned to AislePlace afterwards.
        transform.position = Vector3.Lerp(transform.position, aislePlace.position, timeFromStart);
        transform.rotation = Quaternion.Lerp(transform.rotation, aislePlace.rotation, timeFromStart);
    }

    override public void SafelyDestroy()
    {
        animator.enabled = true;
        animator.SetBool("HesitatingAtExit", false);
        // The obstacle is set to a fixed 0.2 here, not to a stored value.
        obstacle.radius = 0.2f;
        capsule.radius = originalCapsuleRadius;
        myPerson.lookAtUser = false;
        base.SafelyDestroy();
    }
}
