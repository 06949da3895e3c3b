/*
 * Tracks the current round's score and coins, drives the in-game score labels and popups, keeps
 * the best score and the lifetime opened-door count in PlayerPrefs, and unlocks door-count
 * achievements. Add raises the score, recomputes coins from the whole score, bounces the label and
 * shows a "+n" popup. The delayed variant used by the bonus methods updates the totals at once but
 * holds the bounce and popup for 1.8 s. Update pushes the score to the labels and raises the best
 * score only while the game state is Game. Initialize resets the per-round values and cancels
 * pending popups and coin animations. CheckCheeringThreshold records the matched threshold index,
 * which GetThreshold and GetThresholdScore read back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DoorNinja {
    public class ScoreManager : MonoBehaviour {
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one other scripts reach.
        /// </summary>
        public static ScoreManager instance;
        public int coins;
        /// <summary>
        /// Counter that SetCoinAnim steps toward its target; it accumulates across calls until
        /// Initialize zeroes it.
        /// </summary>
        public int visualizedCoins;
        public float GLOBAL_multiplicator;
        public float DN_multiplicator;
        [Space(10)]
        public int score;
        /// <summary>
        /// Static, so it is shared by all instances; it is loaded in Awake and raised in Update.
        /// </summary>
        private static int bestScore;
        public int openedDoors;

        /// <summary>
        /// Door counts at which the three achievements unlock, compared against openedDoors.
        /// </summary>
        public int junior;
        public int senior;
        public int master;

        public Text counter_TEST;

        [Tooltip("Final score of the game")]
        public Text finalScoreText;

        [Tooltip("Global best score")]
        public Text[] bestScoreText;

        [Tooltip("In-game score label")]
        public Text scoreDuringGame;

        Animator currentScoreAnim;

        [Tooltip("Labels showing how many coins the player earned during the current game")]
        public Text[] earnedCoins;

        [Tooltip("Thresholds for assistant cheering")]
        public int[] cheeringThresholds;
        //  After reaching the latest of the thresholds, assistant cheers after every few additional hit
        public int furtherThresholds;
        [Tooltip("Scores for each threshold for assistant cheering")]
        public int[] thresholdsScores;

        /// <summary>
        /// The index of the current threshold. -1 if a threshold was not achieved yet
        /// </summary>
        int currentThreshold = -1;

        public GameObject bonusPrefab;

        public DN_Menu inGameUI;

        public Animator doorBonusObj;
        public Animator closeCallBonusObj;

        public GameObject plusPrefab;
        public Transform plusParent;
        public Animator plusObj;

        Text plusObjTxt;

        void Awake() {
            instance = this;
            currentScoreAnim = scoreDuringGame.GetComponent<Animator>();

            bestScore = PlayerPrefs.GetInt("DN_bestScore", 0);
            openedDoors = PlayerPrefs.GetInt("DN_openedDoors", 0);
        }

        void Start() {
            if (GameManager.instance.debugMode) {
                counter_TEST.text = openedDoors.ToString();
            }
            plusObjTxt = plusObj.GetComponent<Text>();

            //  Update the best score, so we see the best score during the first Menu
            foreach (Text b in bestScoreText) {
                b.text = bestScore.ToString();
            }

        }

        public void Add(int num) {
            score += num;
            // Coins come from the whole score, not the increment, so a changed multiplier
            // re-prices earlier points too. Example: multipliers 1.0 and 1.5 with score 7 give
            // 10.5, which RoundToInt turns into 10 (halves round to even).
            coins = Mathf.RoundToInt(GLOBAL_multiplicator * DN_multiplicator * score);
            // The bounce is skipped when the animator isn't initialized, for instance while its
            // object is inactive.
            if (currentScoreAnim.isInitialized) {
                currentScoreAnim.SetTrigger("Bounce");
            }

            ShowScoreIncrease(num);
        }

        /// <summary>
        /// The totals change immediately, so Update shows the new number right away; only the
        /// bounce and the popup wait.
        /// </summary>
        void Add(int num, float waitTime) {
            score += num;
            coins = Mathf.RoundToInt(GLOBAL_multiplicator * DN_multiplicator * score);
            StartCoroutine(AddWait(num, waitTime));
        }

        System.Collections.IEnumerator AddWait(int num, float waitTime) {
            yield return new WaitForSeconds(waitTime);
            if (currentScoreAnim.isInitialized) {
                currentScoreAnim.SetTrigger("Bounce");
            }

            ShowScoreIncrease(num);
        }

        /// <summary>
        /// The score parameter hides the field of the same name; the bonus text goes straight into
        /// the door-bonus label.
        /// </summary>
        public void ShowDoorBonus(string bonus, int score) {
            Add(score, 1.8f);

            doorBonusObj.GetComponent<Text>().text = bonus;
            doorBonusObj.SetTrigger("ShowBonus");
        }

        public void ShowCloseCallBonus(int score) {
            Add(score, 1.8f);

            closeCallBonusObj.SetTrigger("ShowBonus");
        }

        void ShowScoreIncrease(int score) {
            plusObjTxt.text = "+" + score;
            plusObj.SetTrigger("Add");
        }

        /// <summary>
        /// StopAllCoroutines drops pending AddWait popups and any running coin count-up. The best
        /// score and openedDoors are left as they are.
        /// </summary>
        public void Initialize() {
            StopAllCoroutines();
            score = 0;
            coins = 0;
            visualizedCoins = 0;
            currentThreshold = -1;
        }

        void Update() {
            if (GameManager.instance.currentState == GameManager.State.Game) {
                // PlayerPrefs is written on every frame in which the best score rises, and all
                // best-score labels are refreshed then.
                if (score > bestScore) {
                    bestScore = score;
                    PlayerPrefs.SetInt("DN_bestScore", bestScore);
                    foreach (Text b in bestScoreText) {
                        b.text = bestScore.ToString();
                    }
                }
                finalScoreText.text = string.Empty + score;
                scoreDuringGame.text = string.Empty + score;
            }
        }

        /// <summary>
        /// Return true if the number is a cheering threshold, false otherwise
        /// </summary>
        public bool CheckCheeringThreshold(int n) {
            //  Check if the threshold is one of the initial ones
            int latestThreshold = cheeringThresholds[cheeringThresholds.Length - 1];
            // The last array entry is treated as the largest initial threshold. Up to it, only an
            // exact match counts, and that match sets currentThreshold.
            if (n <= latestThreshold) {
                for (int i = 0; i < cheeringThresholds.Length; i++) {
                    if (n == cheeringThresholds[i]) {
                        currentThreshold = i;
                        return true;
                    }
                }
                return false;
            } else {
                //  Check if the threshold is one following the initial ones
                if ((n - latestThreshold) % furtherThresholds == 0) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns -1 until a threshold has been matched since the last Initialize.
        /// </summary>
        public int GetThreshold() {
            if (currentThreshold >= 0 && currentThreshold < cheeringThresholds.Length)
                return cheeringThresholds[currentThreshold];
            return -1;
        }

        /// <summary>
        /// thresholdsScores is read with the same index as cheeringThresholds; an index past its
        /// end yields -1.
        /// </summary>
        public int GetThresholdScore() {
            if (currentThreshold >= 0 && currentThreshold < thresholdsScores.Length) {
                return thresholdsScores[currentThreshold];
            }
            return -1;
        }

        public void ShowEarnedCoins() {
            StartCoroutine(SetCoinAnim(coins));
        }

        /// <summary>
        /// Counts visualizedCoins from its current value to that value plus amount in 15 equal
        /// steps, with each wait 1.2 times the last, starting at 0.01 s. Example: 0 to 30 steps 0,
        /// 2, …, 28 and then lands on 30.
        /// </summary>
        System.Collections.IEnumerator SetCoinAnim(int amount, float delay = 0f) {
            int startValue = visualizedCoins;
            int endValue = visualizedCoins + amount;

            yield return new WaitForSeconds(delay);

            float wait = 0.01f;
            // The loop condition follows the sign of amount, so negative amounts count down. An
            // amount of 0 skips the loop.
            for (float i = startValue; amount > 0 ? i < endValue : i > endValue; i += (endValue - startValue) / 15.0f) {
                visualizedCoins = Mathf.RoundToInt(i);
                yield return new WaitForSeconds(wait);
                wait *= 1.2f;
            }

            // The end value is set exactly, because the rounded steps stop short of it.
            visualizedCoins = endValue;
        }

        public void NewDoorOpened() {
            openedDoors++;
            if (GameManager.instance.debugMode) {
                counter_TEST.text = openedDoors.ToString();
            }

            // Equality requests each achievement only at the moment the count crosses its exact
            // threshold. CheckAchievements covers counts that were reached earlier.
            if (openedDoors == junior) {
                SocialWrapper.UnlockAchievement("<ACHIEVEMENT_JUNIOR_ID>");
            } else if (openedDoors == senior) {
                SocialWrapper.UnlockAchievement("<ACHIEVEMENT_SENIOR_ID>");
            } else if (openedDoors == master) {
                SocialWrapper.UnlockAchievement("<ACHIEVEMENT_MASTER_ID>");
            }
        }

        void CheckAchievements() {
            if (openedDoors >= junior) {
                SocialWrapper.UnlockAchievement("<ACHIEVEMENT_JUNIOR_ID>");
            }
            if (openedDoors >= senior) {
                SocialWrapper.UnlockAchievement("<ACHIEVEMENT_SENIOR_ID>");
            }
            if (openedDoors >= master) {
                SocialWrapper.UnlockAchievement("<ACHIEVEMENT_MASTER_ID>");
            }
        }

        /// <summary>
        /// Persists the lifetime count, then re-requests every achievement already reached using
        /// the &gt;= checks.
        /// </summary>
        public void SaveOpenedDoorsCount() {
            PlayerPrefs.SetInt("DN_openedDoors", openedDoors);
            CheckAchievements();
        }
    }
}
