using UnityEngine;

namespace DoorNinja
{
    //WARNING: this script is obsolete, it has been used for a first example of how the new tutorial should have looked like. Now it is of no use. 
    public class ManageTutorial : MonoBehaviour
    {
        public Animator anim;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
