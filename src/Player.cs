/*
 * Publishes the single player and its transform through static fields set in Awake, and turns the
 * player about the vertical axis to face a point.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public static Player instance;
    public static Transform transform;

    private void Awake()
    {
        instance = this;
        transform = GetComponent<Transform>();
    }

    public void ReorientPlayer(Vector3 position)
    {
        Vector3 lookAtVector = position - transform.position;
        lookAtVector.y = 0;
        transform.rotation = Quaternion.LookRotation(lookAtVector);
    }
}
