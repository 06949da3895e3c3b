/*
 * Passes a movement speed multiplier to the ThirdPersonCharacter; MyAICharacterControl also
 * multiplies it into the agent's speed.
 */
using UnityEngine;

namespace LuggageEscape
{
    public class LE_characterSpeedManager : MonoBehaviour
    {
        public ThirdPersonCharacter tpc;
        public float speedMultiplier = 1f;
        public void UpdateSpeed(float speed)
        {
            speedMultiplier = speed;
            tpc.m_MoveSpeedMultiplier = speedMultiplier;
        }
    }
}
