using UnityEngine;

namespace DoorNinja
{
    /// <summary>
    /// One door, on the door prefab beside its Animator. Once it is the current door (SetActive),
    /// it counts as Completed and opens ("Open") as soon as all its handles are turned.
    /// </summary>
    public class DoorManager : MonoBehaviour
    {
        public ControlRotation[] controllers;

        /// <summary>
        /// Where the camera stands in front of the door, and the point whose passing while the
        /// door is shut ends the run.
        /// </summary>
        public Transform cameraPlace;
        public Transform cameraPlaceEnd;

        /// <summary>
        /// Spots beside the door where an assistant may cheer.
        /// </summary>
        public Transform[] assistantPos;

        /// <summary>
        /// The hints that a tutorial door shows once the camera stands in front of it.
        /// </summary>
        public GameObject tutorialUI;

        public bool Completed { get; private set; }

        private bool isCurrent;

        public void SetActive()
        {
            isCurrent = true;
        }

        public void StartTutorialUI()
        {
            tutorialUI.SetActive(true);
        }

        void Update()
        {
            if (!isCurrent || Completed)
                return;
            foreach (ControlRotation c in controllers)
                if (!c.turned)
                    return;
            Completed = true;
            GetComponent<Animator>().SetTrigger("Open");
        }
    }
}
