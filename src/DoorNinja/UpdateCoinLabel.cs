/*
 * Mirrors CoinsManager's animated coin count into the attached Text every physics step, and resets
 * that animation whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DoorNinja{
    public class UpdateCoinLabel : MonoBehaviour {

        Text label;
        // Use this for initialization
        void Awake () {
            label = GetComponent<Text>();
        }

        void OnEnable() {
            CoinsManager.ResetCoinsAnim();
        }
	
        void FixedUpdate() {
            label.text = string.Empty + CoinsManager.GetCoinsAnim();
        }
    }
}
