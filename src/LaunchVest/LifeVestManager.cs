using UnityEngine;

namespace LaunchVest
{
    /// <summary>
    /// A seated passenger's life vest: whether the passenger wears it.
    /// </summary>
    public class LifeVestManager : MonoBehaviour
    {
        public bool wearingLV;
    }
}
