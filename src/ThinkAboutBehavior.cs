/*
 * Keeps a passenger standing and hesitating for a fixed thinking time, showing a thought bubble
 * chosen by target. For the first second Update stops locomotion and sets HesitatingAtExit. After
 * that it only culls the animator by distance from the player, and after 12 seconds it sets
 * completed. SafelyDestroy turns the animator back on and clears the hesitation flag.
 */
using UnityEngine;

public class ThinkAboutBehavior : ElevaidBehavior {
    private Animator animator;
    private ASLocomotion locomotion;
    private Transform user;
    private float timeFromStart;
    private float thinkTime;

    void Start() {
        completed = false;
        animator = GetComponent<Animator>();
        animator.enabled = true;
        locomotion = new ASLocomotion(animator);
        user = GameObject.FindGameObjectWithTag("Player").transform;
        timeFromStart = 0f;
		// Every case waits 12 seconds; only the bubble sheet differs. The two life-vest cases
		// share one sheet, and each case takes the second asset that LoadAll returns.
		switch (target) { 
		case "TakingLifeVest":	
			GetComponent<Passenger>().aeroThoughtRenderer.sprite = (Sprite)Resources.LoadAll ("GUI/LifeVestBubble") [1];
			thinkTime = 12f;
			break;
		case "InflatingLifeVest":
			GetComponent<Passenger>().aeroThoughtRenderer.sprite = (Sprite)Resources.LoadAll ("GUI/LifeVestBubble") [1];
			thinkTime = 12f;
			break;
        default:
			GetComponent<Passenger>().aeroThoughtRenderer.sprite = (Sprite)Resources.LoadAll ("GUI/Bubble") [1];
			thinkTime = 12f;
			break;
		}
    }

    void Update() {
        timeFromStart += Time.deltaTime;
        if (timeFromStart > thinkTime) {
            completed = true;
        } else if (timeFromStart > 1) {
            float distance = Utils.FloorDistance(user.transform.position, transform.position);
            // Beyond noAnimDistance the animator is paused, but never in the middle of a
            // transition.
            if (distance > SimulationManager.simulationManagerInstance.noAnimDistance && !animator.IsInTransition(0)) {
                animator.enabled = false;
            } else {
                animator.enabled = true;
            }
        } else {
            locomotion.Do(0, 0);
            animator.SetBool("HesitatingAtExit", true);
        }
    }

    public override void SafelyDestroy() {
        animator.enabled = true;
        animator.SetBool("HesitatingAtExit", false);
        base.SafelyDestroy();
    }
}
