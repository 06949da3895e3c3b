/*
 * Trigger that can turn a passing passenger into one that stands still and blocks the way, only
 * while the game is running.
 */
using UnityEngine;

namespace LuggageEscape
{
    public class LE_StopRunaway : MonoBehaviour
    {
        void OnTriggerEnter(Collider runaway)
        {
            if (GameManager.instance.currentState != GameManager.State.Game) return;
            MyAICharacterControl mAI = runaway.GetComponent<MyAICharacterControl>();

            // Only passengers that are not yet corrected and carry no luggage qualify, only when
            // the game setting allows it, and each entry has a 5% chance.
            if (mAI != null && !mAI.free && runaway.tag == "LuggageRunaway" && GameManager.instance.noLuggageForStillRunaways && !mAI.hasLuggage && Random.Range(0f, 1f) > 0.95f) mAI.SetAsStillRunaway();
        }
    }
}
