/*
 * Places this object two units past a given row along world forward.
 */
using UnityEngine;

namespace LaunchVest
{
    public class MoveAirplaneBack : MonoBehaviour
    {
        public void Move(Transform t)
        {
            transform.position = t.position + Vector3.forward * 2f;
        }
    }
}
