/*
 * Lets the player drag objects on the Handler layer with the mouse. A press on one within 10 units
 * picks it up, and while it is held it follows the cursor at its original camera distance, keeping
 * the grab offset. The static enableInteraction flag turns off the whole behaviour.
 */
using UnityEngine;

namespace DoorNinja {
    public class WorldInteraction : MonoBehaviour {
        public static WorldInteraction instance;
        
        public static  bool enableInteraction;

        Camera camera;

        Vector3 mouseWorld;

        Transform objectToMove;
        float distance;
        Vector3 offset;

        void Awake() {
            instance = this;

            enableInteraction = true;
        }

        // Use this for initialization
        void Start() {
            camera = Camera.main;
        }

        // Update is called once per frame
        void Update() {
            if (!enableInteraction)
                return;

            RaycastHit hit;
            // The mask holds only the Handler layer, so other colliders are ignored by the ray.
            int mask = 1 << LayerMask.NameToLayer("Handler");
            // The raycast runs every frame, and a pick happens only on the frame of the press.
            if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 10.0f, mask) && Input.GetMouseButtonDown(0)) {
                objectToMove = hit.collider.GetComponent<Transform>();
                // This distance later becomes the z given to ScreenToWorldPoint, so the object
                // stays at the same depth from the camera while dragged.
                distance = Vector3.Distance(objectToMove.position, camera.GetComponent<Transform>().position);
                // The offset keeps the grabbed point under the cursor instead of snapping the
                // object's pivot to it.
                offset = objectToMove.position - camera.ScreenToWorldPoint(Input.mousePosition + new Vector3(0.0f, 0.0f,distance));
            } else if(Input.GetMouseButtonUp(0)){
                // Any button-up drops the target, wherever the cursor is.
                ReleaseTarget();
            }

            if (objectToMove != null) {
                Vector3 mousePosition = Input.mousePosition + new Vector3(0.0f, 0.0f, distance);
                mouseWorld = camera.ScreenToWorldPoint(mousePosition);

                objectToMove.position = mouseWorld + offset;
            }
        }

        public void ReleaseTarget() {
            if (objectToMove) {
                objectToMove = null;
            }
        }
    }
} 
