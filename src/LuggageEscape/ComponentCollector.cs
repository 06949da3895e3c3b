/*
 * Fills each field in Awake with the component of the same type on this GameObject. A component
 * that is absent leaves its field null, and any value set in the Inspector is replaced.
 */
using UnityEngine;
using UnityEngine.AI;

namespace LuggageEscape
{
    /// <summary>
    /// Gathers a passenger's components in one place for the tap handlers.
    /// </summary>
    public class ComponentCollector : MonoBehaviour
    {
        public IKControl ikController;
        public MyAICharacterControl aiController;
        public ThirdPersonCharacter thirdPersonController;
        public NavMeshAgent navMeshController;
        public Animator animatorController;

        void Awake()
        {
            ikController = GetComponent<IKControl>();
            aiController = GetComponent<MyAICharacterControl>();
            thirdPersonController = GetComponent<ThirdPersonCharacter>();
            navMeshController = GetComponent<NavMeshAgent>();
            animatorController = GetComponent<Animator>();
        }
    }
}
