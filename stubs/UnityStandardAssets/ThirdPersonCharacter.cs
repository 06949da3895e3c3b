// Stand-in for the Standard Assets ThirdPersonCharacter: Move walks the character by the given velocity and turns
// it to face where it goes (no animation, crouch or jump).
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public void Move(Vector3 move, bool crouch, bool jump)
        {
            transform.position += move * Time.deltaTime;
            var flat = new Vector3(move.x, 0f, move.z);
            if (flat.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
