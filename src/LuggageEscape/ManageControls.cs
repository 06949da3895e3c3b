/*
 * Turns left clicks during play into passenger corrections. A click casts rays in a fixed order,
 * luggage, still passenger, seat jumper, then any runaway, and the first cast that hits decides
 * the handler. The correcting handlers score the click, free the passenger and put it on the same
 * layer that Reset and SetAsRunaway use; clicks on runaways without luggage count as errors.
 * Dropped bags are thrown with physics, blink, and go back to the pool. Seat jumpers are moved off
 * the seats and sent to a random exit from targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace LuggageEscape
{
    public class ManageControls : MonoBehaviour
    {
        public LayerMask luggageMask;
        public LayerMask runawayMask;
        public LayerMask seatRunawayMask;
        public LayerMask stillRunawayMask;
        /// <summary>
        /// Shared by every cast in ManageInputInGame; each cast overwrites it.
        /// </summary>
        RaycastHit hitInfo;

        /// <summary>
        /// Exits for corrected seat jumpers; JumpDown picks one at random, so the array must not be
        /// empty.
        /// </summary>
        public Transform[] targets;

        void Update()
        {
            // Only a left-button press during the Game state is handled; other states ignore
            // clicks.
            if (Input.GetMouseButtonDown(0))
            {
                GameManager.State state = GameManager.instance.currentState;

                switch (state)
                {
                    case GameManager.State.Game:
                        ManageInputInGame();
                        break;
        
                }
            }
        }

        void ManageInputInGame()
        {
            
            // Luggage is tested first, so a click that hits a carried bag counts as a drop even if
            // the carrier's body is also under the cursor. Each cast reaches 50 units.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 50f, luggageMask))
            {
                LuggageSelected(hitInfo.collider.gameObject, hitInfo.transform.parent);
            }
            else if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 50f, stillRunawayMask))
            {
                LE_ManageAudio.instance.PlayAudioSuccess();
                StillRunawaySelected(hitInfo.collider.gameObject);
            }
            else if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 50f, seatRunawayMask))
            {
                LE_ManageAudio.instance.PlayAudioSuccess();
                SeatRunawaySelected(hitInfo.collider.gameObject);
            }
            else if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 50f, runawayMask))
            {
                // Clicking a passenger who still carries luggage but missing the bag does nothing;
                // only luggage-free passengers are penalized.
                if (hitInfo.transform.GetComponent<IKControl>().hasLuggage == false)
                {
                    LE_ManageAudio.instance.PlayAudioErrorFall();
                    InnocentRunawaySelected(hitInfo.transform.gameObject);
                    ScoreManager.instance.correctPassengersErrors++;
                    GameManager.instance.AddError (Input.mousePosition, "You tried to correct too many passengers behaving correctly!");
                }
            }
        }

        /// <summary>
        /// The passenger is taken to be the parent of the hit transform; if it has no
        /// ComponentCollector, the click is ignored and nothing is scored.
        /// </summary>
        public void LuggageSelected(GameObject luggage, Transform runaway)
        {
            ComponentCollector comps = runaway.GetComponent<ComponentCollector>();
            if (comps == null) return;
               
            // count how many correct action was taken
            GameManager.instance.luggagesDropped++;
            ScoreManager.instance.NewPassengerCorrected();

            // The returned count is the number of score milestones this update crossed, and it
            // selects the sound below.
            int milestones = ScoreManager.instance.UpdateScore(100, 0, false);
            
            // The drop coroutine runs up to its first wait right away and detaches the bag, before
            // the IK slots are cleared below.
            DropIt(luggage, runaway);

            // update IK; the thrown bag leaves its slot, so the passenger's reset cannot pool it again
            comps.ikController.hasLuggage = false;
            comps.ikController.ikActive = false;
            comps.ikController.rightHandObj = comps.ikController.leftHandObj = comps.ikController.overHeadObj = null;

            // update aiController
            comps.aiController.free = true;
            comps.aiController.hasLuggage = false;
            comps.aiController.walkingSpeed = 1f;

            // About a 3.5% chance plays the bonus sound with a wheel or moonwalk animation, split
            // 50/50; otherwise the bonus sound marks a crossed milestone and success covers the
            // rest.
            if (Random.Range(0f, 1f) > 0.965f)
            {
                LE_ManageAudio.instance.PlayAudioBonus();

                if (Random.Range(0f, 1f) > 0.5f) comps.thirdPersonController.DoWheel();
                else comps.thirdPersonController.DoMoonwalk();
            }
            else if(milestones >= 1)
            {
                LE_ManageAudio.instance.PlayAudioBonus();
            }
            else
            {
                LE_ManageAudio.instance.PlayAudioSuccess();
            }
            runaway.gameObject.layer = 20;
        }

        /// <summary>
        /// Retagging as LuggageRunaway makes the exit trigger treat this passenger as an ordinary
        /// runaway without luggage.
        /// </summary>
        public void SeatRunawaySelected(GameObject runaway)
        {
            ComponentCollector comps = runaway.GetComponent<ComponentCollector>();
            if (comps == null) return;
            

            ScoreManager.instance.UpdateScore(100, 0, false);
            ScoreManager.instance.NewPassengerCorrected();

            comps.aiController.free = true;
            StartCoroutine(JumpDown(comps));
            runaway.tag = "LuggageRunaway";
            runaway.layer = 20;
        }

        /// <summary>
        /// The agent is turned off so it does not pull the character back while the script moves
        /// it. After a 0.25 s wait the character is slid over 0.2 s by (1, -1.244115, -1); at time
        /// 0.1 it is halfway, at (0.5, -0.622, -0.5) from the start. Then the agent is turned back
        /// on and the passenger runs to a random exit.
        /// </summary>
        IEnumerator JumpDown(ComponentCollector comp)
        {
            comp.navMeshController.enabled = false;
            comp.animatorController.applyRootMotion = false;
            comp.animatorController.SetTrigger("GoOffSeats");
            yield return new WaitForSeconds(0.25f);
            float totalTime = 0.2f;
            float time = 0;
            Vector3 startPos = comp.transform.position;
            Vector3 targetPos = startPos + new Vector3(1f, -1.244115f, -1f);
            // The null checks stop the slide if the passenger object is destroyed mid-jump.
            while (comp != null && time <= totalTime)
            {
                comp.transform.position = Vector3.Lerp(startPos, targetPos, time / totalTime);
                time += Time.deltaTime;
                yield return null;
            }
            if (comp != null)
            {
                comp.navMeshController.enabled = true;
                
                comp.aiController.target = targets[Random.Range(0, targets.Length)];
                comp.aiController.SetAsRunaway();
            }
            yield return null;
        }

        /// <summary>
        /// Clearing isStandingStill before the 5-second wait in MyAICharacterControl ends also
        /// cancels the error that wait would raise.
        /// </summary>
        public void StillRunawaySelected(GameObject runaway)
        {
            ComponentCollector comps = runaway.GetComponent<ComponentCollector>();
            if (comps == null) return;

            ScoreManager.instance.UpdateScore(100, 0, false);
            ScoreManager.instance.NewPassengerCorrected();
            comps.aiController.isStandingStill = false;
            comps.aiController.free = true;
            comps.aiController.colorization.SetDefault();
            comps.aiController.walkingSpeed = 1f;
            comps.thirdPersonController.LookAround(false);
            runaway.layer = 20;
        }

        /// <summary>
        /// Only plays the fall; the error and score for the wrong click are handled by
        /// ManageInputInGame.
        /// </summary>
        public void InnocentRunawaySelected(GameObject runaway)
        {
            ComponentCollector comps = runaway.GetComponent<ComponentCollector>();
            if (comps != null)
            {
                comps.thirdPersonController.Fall();
            }
            
        }

        public void DropIt(GameObject luggage, Transform runaway)
        {
            StartCoroutine(DropItCoroutine(luggage, runaway));
        }

        /// <summary>
        /// The clicked collider's parent is the bag root with the Rigidbody. It is detached from
        /// the passenger and the collider goes to Unity's built-in Ignore Raycast layer so it
        /// cannot be clicked again. The impulse of 10 on a mass of 2 gives a 5 units/s push away
        /// from the passenger.
        /// </summary>
        IEnumerator DropItCoroutine(GameObject luggage, Transform runaway)
        {
            Transform luggageFather = luggage.transform.parent;
            luggageFather.transform.parent = null;
            luggage.gameObject.layer = 2;
            

            Rigidbody rb = luggageFather.GetComponent<Rigidbody>();

            rb.isKinematic = false;
            rb.mass = 2f;
            rb.AddForce(Vector3.Normalize(luggage.transform.position - runaway.position) * 10f, ForceMode.Impulse);

            Visibility v = luggageFather.gameObject.GetComponent<Visibility>();
            // 0.5 s of flight, then three hide/show blinks of 0.1 s each, so the bag is pooled 1.1
            // s after the click.
            yield return new WaitForSeconds(0.5f);
            v.Hide();
            yield return new WaitForSeconds(0.1f);
            v.Show();
            yield return new WaitForSeconds(0.1f);
            v.Hide();
            yield return new WaitForSeconds(0.1f);
            v.Show();
            yield return new WaitForSeconds(0.1f);
            v.Hide();
            yield return new WaitForSeconds(0.1f);
            v.Show();
            yield return new WaitForSeconds(0.1f);
            // Restores the collider's layer and kinematic state before pooling, so a reused bag
            // starts out as a carried bag again.
            if (luggageFather != null)
            {
                luggage.gameObject.layer = 18;
                rb.isKinematic = true;
                ObjectPooler.instance.DisposePooledLuggage(luggageFather.gameObject);
            }
        }

        /// <summary>
        /// Ends jumps and drops in progress; a bag stopped mid-drop is not returned to the pool by
        /// this script.
        /// </summary>
        public void StopCoroutines()
        {
            StopAllCoroutines();
        }
    }
}
