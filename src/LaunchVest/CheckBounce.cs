/*
 * Sorts a thrown object's collisions during play. While doCheck is on, hitting a passenger without
 * a life vest counts as a hit; any other contact, except a wake-up object, only lets the object be
 * destroyed behind the camera. When doCheck is off, or the contact is a wake-up object, the pair's
 * collisions are ignored from then on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace LaunchVest {
    public class CheckBounce : MonoBehaviour {

        public bool doCheck;
        public Image hitImg;
        Rigidbody rb;
        public float waitTime = 0.5f;

        // Use this for initialization
        void Start() {
            hitImg.enabled = false;
            rb = GetComponent<Rigidbody>();
        }

        void OnCollisionEnter(Collision c) {
            if (GameManager.instance.currentState != GameManager.State.Game)
                return;

            if (!doCheck || c.gameObject.tag == "Wake Up Obj") {
                // IgnoreCollision makes later contacts between these two colliders pass through.
                Physics.IgnoreCollision(c.collider, GetComponent<Collider>());
            } else if (doCheck && c.gameObject.tag != "Wake Up Obj") {

                if (c.gameObject.tag == "Passenger" && !c.gameObject.GetComponent<LifeVestManager>().wearingLV) {
                    StartCoroutine(Hit(c.gameObject));
                } else {
                    GetComponent<Visibility>().AllowDestroyBehindCamera();
                }
            }
        }

        IEnumerator Hit(GameObject g) {
            // Clearing doCheck first keeps contacts made during the pause from scoring again.
            doCheck = false;
            hitImg.enabled = true;

            g.GetComponent<TargetHit>().PassengerHit();

            // The body is frozen in place while the hit image shows for waitTime.
            rb.isKinematic = true;

            AudioManager.instance.PlaySuccess();
            ScoreManager.instance.UpdateScore(100, 0.0f);

            yield return new WaitForSeconds(waitTime);

            rb.isKinematic = false;
            hitImg.enabled = false;

            GetComponent<Visibility>().AllowDestroyBehindCamera();
        }
    }
}
