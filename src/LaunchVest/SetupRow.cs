using UnityEngine;

namespace LaunchVest
{
    /// <summary>
    /// A row of seats that seats GameManager.newPassengerAmount passengers on random seats when it
    /// starts. The passengers are not its children, so the row destroys them itself.
    /// </summary>
    public class SetupRow : MonoBehaviour
    {
        public int rowID;
        public Transform[] seats;
        public GameObject passengerPrefab;

        /// <summary>
        /// The passenger on each seat; empty seats stay null.
        /// </summary>
        LifeVestManager[] passengers;

        void Awake()
        {
            passengers = new LifeVestManager[seats.Length];
        }

        void Start()
        {
            // Picks the seats in order, each with the chance of the passengers still to seat over
            // the seats still left, so exactly that many seats are taken.
            int left = Mathf.Min(GameManager.instance.newPassengerAmount, seats.Length);
            for (int i = 0; i < seats.Length; i++)
            {
                if (Random.Range(0, seats.Length - i) >= left)
                    continue;
                left--;
                GameObject passenger = Instantiate(passengerPrefab, seats[i].position, seats[i].rotation);
                passengers[i] = passenger.GetComponent<LifeVestManager>();
                passengers[i].wearingLV = Random.value < GameManager.instance.lifeVestTaking;
                passenger.GetComponent<TargetHit>().row = this;
            }
        }

        /// <summary>
        /// An empty seat counts as having its vest, so it never counts as missing one.
        /// </summary>
        public bool HasLifeVest(int seat)
        {
            return passengers[seat] == null || passengers[seat].wearingLV;
        }

        public int PassengersWithNoLV()
        {
            int count = 0;
            for (int i = 0; i < seats.Length; i++)
            {
                if (!HasLifeVest(i))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// The seat whose x is nearest to the given point, as the point a throw aims at.
        /// </summary>
        public Vector3 NearestX(Vector3 point)
        {
            Vector3 nearest = seats[0].position;
            foreach (Transform seat in seats)
            {
                if (Mathf.Abs(seat.position.x - point.x) < Mathf.Abs(nearest.x - point.x))
                    nearest = seat.position;
            }
            return nearest;
        }

        public void DestroyPassengers()
        {
            foreach (LifeVestManager passenger in passengers)
            {
                if (passenger != null)
                    Destroy(passenger.gameObject);
            }
        }
    }
}
