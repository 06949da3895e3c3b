/*
 * Turns a horizontal drag that starts in the bottom tenth of the screen into a letter index from 0
 * to 25. It snaps the marker to one of 26 evenly spaced stops between min and max.
 * DepartureManager reads letterIndex and inInteraction.
 */
using UnityEngine;

namespace MyFleet {
    public class LetterSelection : MonoBehaviour
    {
        public static LetterSelection instance;
        public Transform min;
        public Transform max;
        public Transform index;
        public RectTransform activeZone;
        public int letterIndex = 0;
        public bool inInteraction;

        bool allowInteraction;

        void Awake()
        {
            instance = this;
            index.localPosition = min.localPosition;
        }

        private void Update()
        {
            Vector3 mousePos = Input.mousePosition;
            // Mouse y counts from the bottom, so only presses in the lowest tenth start a drag; a
            // release anywhere ends it.
            if (Input.GetMouseButtonDown(0) && mousePos.y < Screen.height * 0.1f)
            {
                allowInteraction = true;
            }else if (Input.GetMouseButtonUp(0))
            {
                allowInteraction = false;
            }
            
            if (allowInteraction)
            {
                inInteraction = true;
                Vector3 minPos = min.localPosition;
                Vector3 maxPos = max.localPosition;

                index.position = mousePos;
                Vector3 newPos = index.localPosition;
                newPos.y = minPos.y;
                float offSet = (maxPos.x - minPos.x) / 25;
                // Rounds to the nearest stop. With a span of 500 the step is 20, and x 31 past min
                // gives 2, so the index is 2, the letter C.
                int chosenOffset = Mathf.Clamp((int)((newPos.x + offSet * 0.5f - minPos.x) / offSet), 0, 25);
                newPos.x = minPos.x + offSet * chosenOffset;
                index.localPosition = newPos;
                letterIndex = chosenOffset;

            }
            else
            {
                inInteraction = false;
            }

        }
    }
}
