/*
 * Clicking this agent's collider selects the agent at agentIndex, unless the pointer is over the
 * UI.
 */
using UnityEngine;

namespace Terminal
{
    public class AgentSelection : MonoBehaviour
    {
        public int agentIndex;

        private void OnMouseDown()
        {
            if (!MainMenuManager.instance.IsTouchingUI)
                AgentSelectionManager.instance.SetAgent(agentIndex);
        }
    }
}
