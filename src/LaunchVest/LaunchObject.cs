/*
 * Handles the single throwable held in the launcher. It draws a random prefab, paying one from
 * GameManager's stock, and lets the player grab it with a screen ray. While the player drags,
 * physics pulls it toward the pointer's hit point on a plane. On release, it throws the object
 * with a blend of the player's motion and an aim at the current row, clears it and at once draws
 * the next one. Input is read only while the game is in State.Game.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LaunchVest
{
    public class LaunchObject : MonoBehaviour
    {
        public static LaunchObject instance;

        public GameObject[] objPrefabs;
        public AudioClip[] launchSounds;
        private AudioClip designatedSound;
        public Transform objStartTransform;
        public GameObject draggingPlane;

        private Vector3 offset;

        private GameObject obj;
        private Rigidbody objBody;
        private Collider objCollider;
        /// <summary>
        /// Hit points of the previous and latest drag rays. FixedUpdate pulls the object toward
        /// oldPos, and LeaveObject aims from currentPos.
        /// </summary>
        private Vector3 oldPos, currentPos;
        private Vector3 objVelocity;
        
        /// <summary>
        /// 0 throws purely by the player's motion; 1 aims fully at the nearest point of the current
        /// row.
        /// </summary>
        [Range(0, 1f)]
        public float launchAssist;

        public bool isDragging;

        void Awake()
        {
            instance = this;
        }
        void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            draggingPlane.SetActive(false);
            // A new round destroys the held object, so the launcher starts empty.
            obj = null;
        }

        void Update()
        {
            if (GameManager.instance.currentState != GameManager.State.Game)
                return;

            // Press, release and hold are checked in that order, so a frame with a press never
            // also drags.
            if (Input.GetMouseButtonDown(0))
            {
                isDragging = CheckTouch();
            }
            else if (Input.GetMouseButtonUp(0) && isDragging)
            {
                isDragging = false;
                LeaveObject();
            }
            else if (Input.GetMouseButton(0) && isDragging)
            {
                DragObject();
            }
        }

        void FixedUpdate()
        {
            if (objBody && isDragging)
            {
                // Velocity toward the previous hit point, with depth zeroed so the object moves
                // only in x and y. For example, an offset of 0.1 units gives a speed of 2 units
                // per second.
                Vector3 dir = oldPos - objBody.position;
                dir.z = 0;
                dir *= 20;
                objBody.velocity = dir;
            }
        }

        public void InstantiateObject()
        {
            // Draws only into an empty launcher and while the stock can pay for it; at zero no
            // object appears until UpdateWakeUpObjectCount draws one on a later gain.
            if (obj == null && GameManager.instance.UpdateWakeUpObjectCount(-1))
            {
                // The same index picks the launch sound, so launchSounds must be at least as long
                // as objPrefabs.
                int idx = Random.Range(0, objPrefabs.Length);
                obj = Instantiate(objPrefabs[idx], objStartTransform.position, objStartTransform.rotation) as GameObject;
                designatedSound = launchSounds[idx];
                // Parented to the camera, the held object travels with it down the aisle.
                obj.transform.parent = Camera.main.transform;
                objBody = obj.GetComponent<Rigidbody>();
                objBody.isKinematic = true;
                objBody.useGravity = false;
                objCollider = obj.GetComponentInChildren<Collider>();
                obj.GetComponent<CheckBounce>().doCheck = false;
            }
        }

        bool CheckTouch()
        {
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(r, out hit))
            {
                if (hit.transform.tag == "Wake Up Obj")
                {
                    // Only the held object can be grabbed; thrown objects share the tag but are
                    // ignored.
                    if (obj != null && hit.transform == obj.transform)
                    {
                        // The screen offset between pointer and object keeps the grab point fixed
                        // during the drag.
                        offset = Input.mousePosition - Camera.main.WorldToScreenPoint(obj.transform.position);
                        draggingPlane.SetActive(true);
                        objBody.isKinematic = false;
                        objBody.velocity = Vector3.zero;
                        currentPos = hit.point;
                        oldPos = currentPos;
                        obj.transform.parent = draggingPlane.transform;
                        // With its collider off, the rays cast in DragObject hit the plane instead
                        // of the object.
                        objCollider.enabled = false;
                        return true;
                    }
                }
            }
            return false;
        }

        void LeaveObject()
        {
            if (objBody)
            {
                AudioManager.instance.Play(designatedSound);
                objBody.isKinematic = false;
                objBody.useGravity = true;
                obj.GetComponent<CheckBounce>().doCheck = true;
                // MoveThruRows must be on this same GameObject.
                SetupRow currentRow = GetComponent<MoveThruRows>().GetCurrentRowSetup();

                // Player's throw: release velocity plus a push of 5 from the camera toward the
                // last hit point, all scaled by 0.75.
                Vector3 normalV = (objBody.velocity + Vector3.Normalize(currentPos - Camera.main.transform.position) * 5) * 0.75f;

                // Assisted throw: the unit direction to the row's nearest point, raised by 0.75 in
                // y, then scaled by 5.
                Vector3 newDir = Vector3.Normalize(currentRow.NearestX(currentPos) - Camera.main.transform.position);
                newDir.y += 0.75f;
                newDir *= 5;
                objBody.velocity = Vector3.Lerp(normalV, newDir, launchAssist);

                objBody.angularVelocity = new Vector3(Random.Range(0f, 60f), Random.Range(0f, 60f), Random.Range(0f, 60f));
                objCollider.enabled = true;
                draggingPlane.SetActive(false);
                obj.transform.parent = null;
                // obj is cleared first so the draw below is allowed.
                obj = null;
                InstantiateObject();
            }
        }

        void DragObject()
        {
            // Subtracting the grab offset casts from where the object sits under the pointer. A
            // miss leaves both positions unchanged.
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition - offset);
            RaycastHit hit;
            if (Physics.Raycast(r, out hit))
            {
                oldPos = currentPos;
                currentPos = hit.point;
            }
        }
    }
}
