using System.Collections.Generic;
using UnityEngine;

namespace LuggageEscape
{
    /// <summary>
    /// Keeps passengers and bags that have left play, inactive, to hand them out again; new ones
    /// are made from the prefabs when none is free.
    /// </summary>
    public class ObjectPooler : MonoBehaviour
    {
        public static ObjectPooler instance;
        public GameObject passengerPrefab;
        public GameObject luggagePrefab;

        readonly List<GameObject> passengers = new List<GameObject>();
        readonly List<GameObject> luggages = new List<GameObject>();

        void Awake()
        {
            instance = this;
        }

        public GameObject GetPooledPassenger()
        {
            return Take(passengers, passengerPrefab);
        }

        public GameObject GetPooledLuggage()
        {
            return Take(luggages, luggagePrefab);
        }

        GameObject Take(List<GameObject> pool, GameObject prefab)
        {
            if (pool.Count == 0)
                return Instantiate(prefab);
            GameObject pooled = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            pooled.SetActive(true);
            return pooled;
        }

        /// <summary>
        /// Gives the passenger's bags back and resets its role before it waits in the pool.
        /// </summary>
        public void DisposePooledPassenger(GameObject passenger)
        {
            passenger.GetComponent<IKControl>().Reset();
            passenger.GetComponent<MyAICharacterControl>().Reset();
            passenger.SetActive(false);
            passengers.Add(passenger);
        }

        public void DisposePooledLuggage(GameObject luggage)
        {
            luggage.SetActive(false);
            luggages.Add(luggage);
        }
    }
}
