using UnityEngine;
using UnityEngine.UI;

namespace LaunchVest {
    /// <summary>
    /// Shows the score multiplier as, for example, "x3" and blanks the label at 1 or below. The
    /// combo message shows the current full-row streak.
    /// </summary>
    public class ComboUpdater : MonoBehaviour {
        public Text comboLabel;
        public Text comboMessage;

        // Use this for initialization
        void Start() {
            UpdateComboNumberImmediate();
        }

        void OnEnable() {
            UpdateComboNumberImmediate();
        }

        public void UpdateComboNumber() {
            int num = ScoreManager.instance.scoreMultiplier;

            if (num <= 1) {
                comboLabel.text = string.Empty;
            } else {
                comboLabel.text = "x" + num;                
            }
        }

        void UpdateComboNumberImmediate() {
            UpdateComboNumber();
            // Reset to unit scale so the label never starts from a leftover size.
            comboLabel.rectTransform.localScale = Vector3.one;
        }

        public void UpdateComboMessage() {
            comboMessage.text = ScoreManager.instance.winningStreak + " FULL ROWS!";
        }

    }
}
