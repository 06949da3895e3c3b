/*
 * Runs a looping demo. It swaps the main camera for a demo camera that glides forward. Each time
 * that camera passes the next door's camera place, it starts a coroutine that spins the door's
 * controllers in turn, triggers its opening, and four seconds later moves the door further ahead
 * and resets it. The pointer picks doors modulo their count, so the same set recycles without end.
 * Show and Stop switch the cameras and door activity.
 */
using UnityEngine;

namespace DoorNinja {
    public class ShowDemo : MonoBehaviour {
        public GameObject[] doors;
        DoorManager[] doorManagers;
        Animator[] doorAnimators;
        /// <summary>
        /// Grows without limit; each use takes it modulo doors.Length.
        /// </summary>
        int pointer;

        Camera camera;
        public Camera demoCamera;

        bool started;

        void Start() {
            camera = Camera.main;
            started = false;

            doorManagers = new DoorManager[doors.Length];
            doorAnimators = new Animator[doors.Length];

            for (int i = 0; i < doors.Length; i++) {
                doorManagers[i] = doors[i].GetComponent<DoorManager>();
                doorAnimators[i] = doors[i].GetComponent<Animator>();
            }
        }

        void Update() {
            if (started) {
                demoCamera.transform.Translate(
                        Vector3.forward * Time.deltaTime * 0.6f,
                        Space.World
                        );

                Vector3 pos = demoCamera.transform.position;

                // Only z is compared, so the demo assumes the doors lie along the world forward
                // axis.
                if (pos.z >= doorManagers[pointer % doors.Length].cameraPlace.position.z) {
                    StartCoroutine(OpenDoor(pointer));
                    pointer++;
                }
            }
        }

        public void Show() {
            if (!started) {
                // Start may not have run yet, or may have found no main camera.
                if (camera == null) {
                    camera = Camera.main;
                }
                camera.enabled = false;
                demoCamera.enabled = true;

                pointer = 0;
                started = true;

                foreach (GameObject a in doors) {
                    a.SetActive(true);
                }
            }
        }

        public void Stop() {
            StopAllCoroutines();
            started = false;

            foreach (GameObject a in doors) {
                a.SetActive(false);
            }

            camera.enabled = true;
            demoCamera.enabled = false;

            // Disabling the component also stops Update.
            enabled = false;
        }

        System.Collections.IEnumerator OpenDoor(int p) {
            DoorManager door = doorManagers[p % doors.Length];

            // The started checks stop new rotations and the opening once the demo is no longer
            // running.
            foreach (ControlRotation c in door.controllers) {
                if (started) {
                    c.StartAutoRotation(true);
                    yield return new WaitForSeconds(0.4f);
                }
            }

            if (started)
                doorAnimators[p % doors.Length].SetTrigger("Open");

            yield return new WaitForSeconds(4.0f);

            // The shift is 3 × the door count, for example 12 units for 4 doors, which moves this
            // door ahead of the others along the path.
            door.transform.Translate(Vector3.forward * 3.0f * doors.Length, Space.World);

            // Rebind returns the animator to its default state so the door can open again on its
            // next pass.
            doorAnimators[p % doors.Length].Rebind();

            foreach (ControlRotation c in door.controllers) {
                c.StartAutoRotation(false);
                yield return null;
            }

        }
    }
}
