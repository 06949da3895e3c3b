using UnityEngine;

namespace DoorNinja
{
    public class ManageHangar : MonoBehaviour
    {
        public static ManageHangar instance;

        public Transform[] slices;
        public float distanceBetweenSlices;
        public GameObject slicePrefab;

        public int lastSlice = -1;

        // Use this for initialization
        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // Eight slices at start; with fewer slots, the earlier slices are destroyed as the
            // ring wraps.
            for(int x = 0; x < 8; x++)
                AddHangarSlice();
        }

        public void AddHangarSlice()
        {
            lastSlice++;

            // Uses Unity's object bool test, so a destroyed slot reads as empty.
            if(slices[lastSlice % slices.Length])
                Destroy(slices[lastSlice % slices.Length].gameObject);

            slices[lastSlice % slices.Length] = Instantiate(slicePrefab).transform;
            slices[lastSlice % slices.Length].position = Vector3.forward * lastSlice * distanceBetweenSlices; //if distancebetweenslices == 2 and lastslice == 1, then we need a z offset of [2] to correctly place a quad over [0]|[1]
        }
    }
}
