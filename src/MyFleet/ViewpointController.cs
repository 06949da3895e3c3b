using UnityEngine;

namespace MyFleet
{
    /// <summary>
    /// Reads the player's drag and pinch for the cameras, in screen fractions per frame, and holds the point the
    /// airport view turns around.
    /// </summary>
    public class ViewpointController : MonoBehaviour
    {
        public static ViewpointController instance;

        private Vector2 swipe;
        private float pitch;
        private Vector3 lastMousePosition;

        void Awake()
        {
            instance = this;
        }

        void Update()
        {
            Vector3 move = Input.mousePosition - lastMousePosition;
            lastMousePosition = Input.mousePosition;
            swipe = Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) ? new Vector2(move.x / Screen.width, move.y / Screen.height) : Vector2.zero;
            pitch = 0f;
            if (Input.touchCount == 2)
            {
                Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
                // Positive when the fingers spread.
                pitch = ((a.position - b.position).magnitude - (a.position - a.deltaPosition - b.position + b.deltaPosition).magnitude) / Screen.height;
            }
        }

        public Vector2 GetSwipe()
        {
            return swipe;
        }

        public float GetPitch()
        {
            return pitch;
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }
    }
}
