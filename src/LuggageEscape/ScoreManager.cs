using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace LuggageEscape
{
    /// <summary>
    /// Singleton that tracks the round's score, the coins derived from it, the corrected
    /// passengers and the errors of each kind.
    /// </summary>
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager instance;
        public int score;
        public int coins;
        public float coinMultiplicator = 0.1f;
        [Tooltip("Every this many points the bonus cue plays")]
        public int milestoneScore = 1000;
        public int correctedPassengers;

        public int correctPassengersErrors;
        public int passengersWithLuggageErrors;
        public int stillPassengersErrors;
        public int jumpingPassengersErrors;

        [Tooltip("In-game score label")]
        public Text scoreDuringGame;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Adds the points, shown after the delay, and returns how many milestones the score
        /// passed with them, so that the caller plays the bonus cue. Bonus points pass none.
        /// </summary>
        public int UpdateScore(int points, float delay, bool isBonus)
        {
            int milestones = score / milestoneScore;
            score += points;
            coins = Mathf.RoundToInt(coinMultiplicator * score);
            StartCoroutine(ShowScore(delay));
            return isBonus ? 0 : score / milestoneScore - milestones;
        }

        IEnumerator ShowScore(float delay)
        {
            yield return new WaitForSeconds(delay);
            scoreDuringGame.text = string.Empty + score;
        }

        public void NewPassengerCorrected()
        {
            correctedPassengers++;
        }
    }
}
