/*
 * Trigger volume at the exit that removes passengers. A passenger entering with the LuggageRunaway
 * or SeatRunaway tag is scored first if the game is running, and then returned to the passenger
 * pool.
 */
using UnityEngine;

namespace LuggageEscape
{
    public class LE_DestroyCharacters : MonoBehaviour
    {
        void OnTriggerEnter(Collider character)
        {
            // A passenger who still holds luggage costs an error; one who dropped it earns 10
            // points.
            if (character.tag == "LuggageRunaway")
            {
                if (GameManager.instance.currentState == GameManager.State.Game)
                {
                    if (character.GetComponent<MyAICharacterControl>().hasLuggage)
                    {
                        GameManager.instance.AddError(Camera.main.WorldToScreenPoint(character.transform.position + Vector3.up  * 0.5f), "A passenger evacuated still carrying his luggage!");
                        LE_ManageAudio.instance.PlayAudioErrorExit();
                        ScoreManager.instance.passengersWithLuggageErrors++;
                    }
                    else
                    {
                        ScoreManager.instance.UpdateScore(10, 0, false);
                    }
                }
                // Pooling happens in every state, so passengers who reach the exit after the game
                // has ended are still cleared.
                ObjectPooler.instance.DisposePooledPassenger(character.gameObject);
            }

            // A passenger still tagged SeatRunaway was never corrected, so it always costs an
            // error; a corrected seat jumper is retagged LuggageRunaway and takes the branch
            // above.
            if (character.tag == "SeatRunaway")
            {
                if (GameManager.instance.currentState == GameManager.State.Game)
                {
                    GameManager.instance.AddError (Camera.main.WorldToScreenPoint(character.transform.position + Vector3.up  * 0.5f), "A passenger evacuated jumping on seats!");
                    LE_ManageAudio.instance.PlayAudioErrorExit();
                    ScoreManager.instance.jumpingPassengersErrors++;
                }
                ObjectPooler.instance.DisposePooledPassenger(character.gameObject);
            }
        }
    }
}
