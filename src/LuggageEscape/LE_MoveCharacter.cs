/*
 * Walks a character straight along its own forward direction every frame at walkingSpeed, using
 * ThirdPersonCharacter.Move and no navigation.
 */
using UnityEngine;

namespace LuggageEscape
{
    public class LE_MoveCharacter : MonoBehaviour
    {
        public float walkingSpeed;

        UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter character;

        void Start()
        {
            character = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
        }

        void Update()
        {
            character.Move(transform.forward * walkingSpeed, false, false);
        }
    }
}
