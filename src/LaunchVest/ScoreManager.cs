using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace LaunchVest
{
    /// <summary>
    /// Singleton that tracks the round's score, the coins derived from it, the woken passengers
    /// and the streak of rows filled with vests, which multiplies the points.
    /// </summary>
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager instance;
        public int score;
        public int coins;
        public float coinMultiplicator = 0.1f;
        public int currentAwakenPassengers;
        public int scoreMultiplier = 1;
        public int winningStreak;

        [Tooltip("In-game score label")]
        public Text scoreDuringGame;
        public ComboUpdater combo;

        void Awake()
        {
            instance = this;
        }

        public void Initialize()
        {
            StopAllCoroutines();
            score = 0;
            coins = 0;
            currentAwakenPassengers = 0;
            scoreDuringGame.text = "0";
            ResetWinningStreak();
        }

        /// <summary>
        /// The score and coins change at once; the label shows the new score after the delay.
        /// </summary>
        public void UpdateScore(int points, float delay)
        {
            score += points * scoreMultiplier;
            coins = Mathf.RoundToInt(coinMultiplicator * score);
            StartCoroutine(ShowScore(delay));
        }

        IEnumerator ShowScore(float delay)
        {
            yield return new WaitForSeconds(delay);
            scoreDuringGame.text = string.Empty + score;
        }

        /// <summary>
        /// A row whose passengers all wear vests: the streak and the multiplier grow, and the row
        /// gives back as many objects as the streak is long.
        /// </summary>
        public void FullRow()
        {
            winningStreak++;
            scoreMultiplier = winningStreak + 1;
            AudioManager.instance.PlayFullRow();
            combo.UpdateComboNumber();
            combo.UpdateComboMessage();
            GameManager.instance.UpdateWakeUpObjectCount(winningStreak);
        }

        public void ResetWinningStreak()
        {
            winningStreak = 0;
            scoreMultiplier = 1;
            combo.UpdateComboNumber();
        }

        /// <summary>
        /// Adds the round's woken passengers to the lifetime count kept in "LV_awakenPassengers".
        /// </summary>
        public void SavePassengerAwakenCount()
        {
            PlayerPrefs.SetInt("LV_awakenPassengers", PlayerPrefs.GetInt("LV_awakenPassengers", 0) + currentAwakenPassengers);
            PlayerPrefs.Save();
        }
    }
}
