/*
 * Moves toward the target with SmoothDamp, speed capped at maxVelocity, while always facing it.
 * Awake sets the facing so the first frame is already aimed.
 */
using UnityEngine;

public class LimitFollow : MonoBehaviour {

    public Transform target;
    private Vector3 velocity;
    public float smoothTime = 1f;
    public float maxVelocity = 1f;

    void Awake(){
        transform.rotation = Quaternion.LookRotation(target.position - transform.position);
    }

    void Update(){
        transform.position = Vector3.SmoothDamp(transform.position, target.position, ref velocity, smoothTime, maxVelocity);
        transform.rotation = Quaternion.LookRotation(target.position - transform.position);
    }
}
