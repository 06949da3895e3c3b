/*
 * Controls one parked aircraft. While the aircraft is away on a flight, it hides the model and
 * blocks selection. It saves that flight in PlayerPrefs under the GameObject name plus
 * "_InFlight", so Start can restore it on the next launch. CreateFlight builds the flight from the
 * current livery and definition, SendToFlight registers it with ArrivalManager, and
 * ReturnFromFlight undoes both and deletes the saved entry. In the editor outside play mode it
 * draws the configured dimensions as coloured lines every frame, and a coroutine slides the model
 * root along local z for an entry or exit motion.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DevionGames.UIWidgets;
using TrailsFX;
using static MyFleet.AircraftDefinitions;

namespace MyFleet
{
    [ExecuteInEditMode]
    public class Aircraft : MonoBehaviour {
        public AircraftID id;
        public Vector3 dimensions = new Vector3(40, 30, 50);
        [HideInInspector]
        public CameraPlace cameraPlace;
        [HideInInspector]
        public Gate gate;

        AircraftDefinition aircraftDefinition;
        public AircraftDefinition AircraftDefinition
        {
            get {
                // Looked up once and cached; if the lookup returns null, it is retried on every
                // access.
                if (aircraftDefinition == null)
                {
                    aircraftDefinition = AircraftDefinitions.instance.GetAircraftDefinitionById(id);
                }
                return aircraftDefinition;
            }
        }

        public Transform aircraftRoot;

        [HideInInspector]
        public Transform transform;
        [HideInInspector]
        public AircraftPersonalization aircraftPersonalization;
        Vector3 startPosition;
        public int numericId;
        public ArrivalManager.Flight flight;
        bool interactable = true;
        [HideInInspector]
        public GameObject[] connectedVehicles;
        public ArrivalManager.Flight Flight
        {
            get { return flight; }
        }

        void Awake () {
            transform = GetComponent<Transform>();
            cameraPlace = GetComponentInChildren<CameraPlace>();
            aircraftPersonalization = GetComponent<AircraftPersonalization>();
            // Resting spot of the model root. The entry animation offsets from it, and
            // StopInitialAnimation snaps back to it.
            startPosition = aircraftRoot.localPosition;
        }

        public bool Interactable
        {
            get
            {
                return interactable;
            }
            set
            {
                interactable = value;
            }
        }

        void Update () {
            DrawGizmos();
        }

        void Start()
        {

            string flightString = PlayerPrefs.GetString(name + "_InFlight", string.Empty);
            // Gated on play mode because ExecuteInEditMode also runs Start in the editor.
            if (flightString != string.Empty && Application.isPlaying)
            {
                ArrivalManager.Flight receivedFlight = JsonUtility.FromJson<ArrivalManager.Flight>(flightString);
                // JsonUtility does not serialize DateTime, so arrival is rebuilt from its string
                // form, and the aircraft link is pointed back at this instance.
                receivedFlight.arrival = System.Convert.ToDateTime(receivedFlight.arrivalString);
                receivedFlight.aircraft = this;
                // Not saved again, since this string is already the stored one.
                SendToFlight(receivedFlight, false);
            }

            if (Application.isPlaying)
            {
                aircraftPersonalization.Initialize();
            }
        }

        public void ReturnFromFlight()
        {
            aircraftRoot.gameObject.SetActive(true);
            interactable = true;
            if (aircraftPersonalization) aircraftPersonalization.SetStatus(AircraftPersonalization.Status.standing, false);

            PlayerPrefs.DeleteKey(name + "_InFlight");
            PlayerPrefs.Save();
        }

        public void SendToFlight(ArrivalManager.Flight toFlight = null, bool save = false)
        {
            // With no argument, the flight prepared by CreateFlight is used, so on that path
            // CreateFlight must run first.
            if (toFlight == null)
            {
                toFlight = flight;
            }
            flight = toFlight;
            aircraftRoot.gameObject.SetActive(false);
            interactable = false;
            ArrivalManager.instance.AddFlight(toFlight);

            if (save)
            {
                // The key comes from the GameObject name, so two aircraft with the same name would
                // share one saved flight.
                PlayerPrefs.SetString(name + "_InFlight", JsonUtility.ToJson(toFlight));
                PlayerPrefs.Save();
            }
        }


        public void CreateFlight(string destination, int duration, System.DateTime arrival, int reward, int miles)
        {
            flight = new ArrivalManager.Flight(this, aircraftPersonalization.settedLivery.livery, aircraftPersonalization.settedLivery.sticker, destination, duration, arrival, reward, miles, AircraftDefinition.seats);
        }

        public void SetPlaneTransform(Transform destinationTransform)
        {
            transform.position = destinationTransform.position;
            transform.rotation = destinationTransform.rotation;
        }

        void OnMouseDown()
        {
            InteractionManager.instance.SetSelectedPlane(this);
        }

        public void InitialAnimation(bool getIn)
        {
            StartCoroutine(InitialAnimationAnim(getIn));
        }

        private void DrawGizmos()
        {
            if (Application.isEditor && !Application.isPlaying)
            {
                if (!transform)
                {
                    transform = GetComponent<Transform>();
                }

                if (aircraftRoot)
                {
                    // The lines cross at the model root along the aircraft's own axes. Height
                    // (green) goes only upward, by half of y. Width (red) and length (blue) span
                    // the full x and z, centred on the root.
                    Debug.DrawLine(aircraftRoot.position, aircraftRoot.position + transform.up * dimensions.y * 0.5f, Color.green);
                    Debug.DrawLine(aircraftRoot.position - transform.right * dimensions.x * 0.5f, aircraftRoot.position + transform.right * dimensions.x * 0.5f, Color.red);
                    Debug.DrawLine(aircraftRoot.position - transform.forward * dimensions.z * 0.5f, aircraftRoot.position + transform.forward * dimensions.z * 0.5f, Color.blue);
                }
              
            }
        }

        public void StopInitialAnimation()
        {
            // Stops every coroutine on this component, not only the animation, then puts the root
            // back at rest.
            StopAllCoroutines();
            aircraftRoot.localPosition = startPosition;
        }

        IEnumerator InitialAnimationAnim(bool getIn)
        {
            float alpha = 0;
            while (alpha < 1)
            {
                // Rises by a sixth per second, so the motion lasts about six seconds.
                alpha += Time.deltaTime / 6f;
                alpha = Mathf.Clamp01(alpha);
                // When getting in, the curve runs 0 to 1, so the root starts offset by 0.4 of its
                // rest z along local forward and ends at rest. Getting out runs the reverse and
                // ends offset. A rest z of 0 gives no motion.
                aircraftRoot.localPosition = startPosition + Vector3.forward * Mathf.Lerp(startPosition.z * 0.4f, 0, GetAnimationCurve(getIn == false ? (1-alpha) : alpha));
                yield return null;
            }
        }

        float GetAnimationCurve(float alpha)
        {
            // Uses only the upper half of SmoothStep, stretched to 0–1, so motion starts fast and
            // eases out: 0 gives 0, 0.5 gives 0.6875, 1 gives 1.
            return (Mathf.SmoothStep(0, 1, 0.5f + alpha * 0.5f) - 0.5f) * 2;
        }
    }
}
