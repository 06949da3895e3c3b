/*
 * Advances the camera one row at a time. A timer based on GameManager's currentSpeed moves a
 * target transform three units forward and counts a passed row, and the camera eases toward the
 * target each frame. Initialize restores both to their start positions.
 */
using UnityEngine;

namespace LaunchVest
{
    public class MoveCamera : MonoBehaviour
    {

        public static MoveCamera instance;

        private Vector3 startPosition;
        public Transform target;
        private Vector3 targetStartPosition;

        public bool isMoving;
        public int nextRow;

        private float timer;

        void Awake()
        {
            instance = this;
        }
        void Start()
        {
            startPosition = transform.position;
            targetStartPosition = target.position;
            Initialize();
        }

        public void Initialize()
        {
            timer = 0;
            nextRow = 0;
            target.position = targetStartPosition;
            transform.position = startPosition;
            isMoving = false;
        }

        void Update()
        {
            if (GameManager.instance.currentState == GameManager.State.Game)
            {
                timer += Time.deltaTime;
                transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * 8);
                if (isMoving && Vector3.Distance(transform.position, target.position) < 0.01f)
                {
                    isMoving = false;
                    nextRow++;
                }
                // The interval shrinks as speed rises; at speed 2 the camera advances every 4
                // seconds.
                if (timer > 8 / GameManager.instance.currentSpeed)
                {
                    MoveForward(GameManager.instance.passedRows);
                }
            }
        }

        public void MoveForward(int fromWhatRow)
        {
            // A request takes effect only for the current row and only while the camera is not
            // already moving, so repeated calls cannot skip rows.
            if (!isMoving && fromWhatRow == GameManager.instance.passedRows)
            {
                isMoving = true;
                GameManager.instance.passedRows++;
                target.position += Vector3.forward * 3;
                timer = 0f;
            }
        }
    }
}
