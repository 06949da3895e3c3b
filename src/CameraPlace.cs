/*
 * In the editor outside play mode, turns this object each frame to face the target; the cached
 * transform set in Awake is fetched again in LateUpdate if it is missing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraPlace : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    public Transform target;

    void Awake()
	{
        Init();
	}

    void Init()
    {
        transform = GetComponent<Transform>();
    }

	void LateUpdate()
	{
        if (!transform)
        {
            Init();
        }
        if (target && !Application.isPlaying)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position),
                                                 Application.isPlaying ? Time.deltaTime * 6 : 1);
        }
	}
}
