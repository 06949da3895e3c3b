/*
 * Steers a passenger toward target with a NavMeshAgent and passes the agent's velocity to
 * ThirdPersonCharacter for movement. Its layer, tag and flags mark what kind of misbehaving
 * passenger it is; ManageControls and the triggers read them, and the SetAs methods switch between
 * kinds. Reset turns a pooled passenger back into a standing, uncorrected luggage runaway. A
 * standing-still passenger costs an error after five seconds unless a click clears isStandingStill
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

namespace LuggageEscape
{
    public class MyAICharacterControl : MonoBehaviour
    {
        public NavMeshAgent agent { get; private set; }
        public ThirdPersonCharacter character { get; private set; }
        public Transform target;

        /// <summary>
        /// Base speed; Update multiplies it by the character's move multiplier before giving it to
        /// the agent.
        /// </summary>
        public float walkingSpeed;
        public LE_DressUp colorization;

        public bool hasLuggage;
        public bool isStandingStill;
        /// <summary>
        /// Set once the passenger has been corrected or released; LE_StopRunaway never stops a
        /// passenger with this flag set.
        /// </summary>
        public bool free;

        void Start()
        {
            agent = GetComponent<NavMeshAgent>();
            character = GetComponent<ThirdPersonCharacter>();

            // The agent moves the position, and the turning comes from ThirdPersonCharacter.Move.
            agent.updateRotation = false;
            agent.updatePosition = true;
            agent.speed = walkingSpeed;
        }

        public void Reset()
        {
            gameObject.tag = "LuggageRunaway";
            colorization.SetDefault();
            gameObject.layer = 20;
            hasLuggage = false;
            isStandingStill = false;
            // Zero speed keeps a reused passenger standing until a SetAs method or a click handler
            // gives it a speed.
            walkingSpeed = 0f;
            free = false;
        }

        void Update()
        {
            if (gameObject.activeInHierarchy && agent.enabled)
            {
                // The destination is refreshed every frame, so a moving target is followed.
                if (target != null) agent.SetDestination(target.position);

                // For example, walkingSpeed 1 with a multiplier of 1.5 gives an agent speed of
                // 1.5.
                agent.speed = walkingSpeed * character.m_MoveSpeedMultiplier;

                // Within the stopping distance the character gets a zero move, so it stops instead
                // of pushing against the target.
                if (agent.remainingDistance > agent.stoppingDistance)
                    character.Move(agent.desiredVelocity, false, false);
                else
                    character.Move(Vector3.zero, false, false);
            }
        }

        public void SetTarget(Transform target)
        {
            this.target = target;
        }

        public void SetAsSeatRunaway()
        {
            // The SeatRunaway tag makes the exit trigger count an error unless a click retags the
            // passenger first.
            gameObject.layer = 21;
            gameObject.tag = "SeatRunaway";
            GetComponent<ThirdPersonCharacter>().JumpOnSeats();
        }

        public void SetAsRunaway()
        {
            gameObject.layer = 20;
            GetComponent<ThirdPersonCharacter>().RunAway();
            walkingSpeed = 1f;
        }

        public void SetAsRunawayFromSeat()
        {
            gameObject.layer = 20;
            GetComponent<ThirdPersonCharacter>().JumpOffSeats();
            walkingSpeed = 1f;
        }

        public void SetAsStillRunaway()
        {
            StartCoroutine(SetAsStillRunawayCoroutine());
        }

        /// <summary>
        /// During the five-second window, a click through StillRunawaySelected clears
        /// isStandingStill, which skips the error below; the error is also skipped once the game
        /// has left the Game state.
        /// </summary>
        IEnumerator SetAsStillRunawayCoroutine()
        {
            isStandingStill = true;
            gameObject.layer = 22;
            walkingSpeed = 0f;
            character.LookAround(true);

            colorization.SetHighlighted();
            yield return new WaitForSeconds(5f);
            if (isStandingStill == true && GameManager.instance.currentState == GameManager.State.Game) 
            {
                GameManager.instance.AddError (Camera.main.WorldToScreenPoint(character.transform.position + Vector3.up  * 0.5f), "A confused passenger blocked the evacuation for too long.");
                LE_ManageAudio.instance.PlayAudioErrorExit();

                ScoreManager.instance.stillPassengersErrors++;

                // After the error the passenger is freed and walks again, so LE_StopRunaway cannot
                // stop it a second time.
                colorization.SetDefault();
                isStandingStill = false;
                free = true;
                walkingSpeed = 1f;
                if (character != null)
                {
                    character.LookAround(false);
                }
                
                gameObject.layer = 20;

            }
        }
    }
}
