/*
 * Records how a bag is carried and rotates the bag to match.
 */
using UnityEngine;

namespace LuggageEscape
{
    public class LuggageCarriage : MonoBehaviour
    {
        public enum Location { left, right, top }
        public Location carryLocation;
        public Transform handleSide;
        public Transform leftHandTop;
        public Transform rightHandTop;

        /// <summary>
        /// Sets the world rotation: left keeps the identity rotation, right turns 180° about Y, and
        /// top adds a -90° tilt about X to the same 180° turn. Because the rotation is in world
        /// space, the result does not depend on the parent's orientation.
        /// </summary>
        public void SetLuggageRotation(Location l)
        {
            switch (l)
            {
                case Location.left:
                    carryLocation = Location.left;
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                    break;

                case Location.right:
                    carryLocation = Location.right;
                    transform.rotation = Quaternion.Euler(0, 180f, 0);
                    break;
                case Location.top:
                    carryLocation = Location.top;
                    transform.rotation = Quaternion.Euler(-90f, 180f, 0);
                    break;
            }
        }
    }
}
