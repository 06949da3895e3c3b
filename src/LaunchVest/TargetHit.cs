using UnityEngine;

namespace LaunchVest
{
    /// <summary>
    /// A passenger that a thrown object can wake: the woken passenger puts the life vest on.
    /// </summary>
    public class TargetHit : MonoBehaviour
    {
        /// <summary>
        /// The row that seated this passenger; set by the row when it spawns the passenger.
        /// </summary>
        public SetupRow row;

        /// <summary>
        /// Wakes the passenger into the vest; waking the last one without a vest fills the row.
        /// </summary>
        public void PassengerHit()
        {
            GetComponent<LifeVestManager>().wearingLV = true;
            ScoreManager.instance.currentAwakenPassengers++;
            if (row.PassengersWithNoLV() == 0)
                ScoreManager.instance.FullRow();
        }
    }
}
