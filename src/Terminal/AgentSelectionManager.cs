/*
 * Tracks which standing agent is selected. It places an animated circle under that agent, reports
 * the gender to the main menu and stores the index in PlayerPrefs. Turning selection on restores
 * the stored agent, and turning it off hides the circle, with or without an animation.
 */
using UnityEngine;
using System.Collections;

namespace Terminal
{
    public class AgentSelectionManager : MonoBehaviour
    {

        public static AgentSelectionManager instance;

        public StandingAgent[] agents;
        public Transform selectionCircle;
        Animator selectionCircleAnimator;

        /// <summary>
        /// Awake sets this to the stored index before any SetAgent call.
        /// </summary>
        int selectedAgent = -1;


        bool isEnabled = true;

        float lastSetted = -1f;

        public bool IsMaleSelected()
        {
            return selectedAgent == 0;
        }

        private void Awake()
        {
            instance = this;
            selectionCircleAnimator = selectionCircle.GetComponent<Animator>();

            // Hides the circle at once, with no animation, before the stored choice is read.
            SetActiveSelection(false, true);
            selectedAgent = PlayerPrefs.GetInt("GenderSelected", 0);
        }

        public void SetAgent(int agentIndex)
        {
            if (!isEnabled)
                return;

            if (selectedAgent != agentIndex)
            {
                // The "Ok" gesture plays only if the last change was more than one second ago,
                // though the circle animates on every change.
                if (lastSetted + 1f < Time.time)
                {
                    agents[agentIndex].Animate("Ok");
                }
                lastSetted = Time.time;
                selectionCircleAnimator.SetTrigger("Select");
            }

            selectedAgent = agentIndex;
            // agentIndex must be a valid index into agents; any other value throws.
            selectionCircle.position = agents[selectedAgent].centerPoint.position;

            MainMenuManager.instance.SetGender(selectedAgent == 0);

            // The index is saved at once, so the choice survives a restart.
            PlayerPrefs.SetInt("GenderSelected", selectedAgent);
            PlayerPrefs.Save();

        }



        public void SetActiveSelection(bool value, bool immediate = false)
        {
            isEnabled = value;
            if (value)
            {
                // Stops a pending hide, so the circle isn't switched off after it has just been
                // shown.
                StopAllCoroutines();
                selectionCircle.gameObject.SetActive(true);
                // The stored index usually equals selectedAgent, so no gesture or "Select" trigger
                // fires here.
                SetAgent(PlayerPrefs.GetInt("GenderSelected", 0));
            }
            else
            {
                // The hide coroutine can't run on an inactive object, so it is hidden at once
                // instead.
                if(!immediate && gameObject.activeSelf)
                    StartCoroutine(DisableSelectionCircleAnimation());
                else
                    selectionCircle.gameObject.SetActive(false);
            }
        }


        IEnumerator DisableSelectionCircleAnimation()
        {
            // The trigger is set only when the animator is initialized.
            if(selectionCircleAnimator.isInitialized)
                 selectionCircleAnimator.SetTrigger("Disable");
            yield return new WaitForSeconds(0.5f);
           selectionCircle.gameObject.SetActive(false);
        }

        public void GetCool()
        {
            // Needs at least two agents.
            agents[0].Animate("Cool");
            agents[1].Animate("Cool");
        }
    }
}
