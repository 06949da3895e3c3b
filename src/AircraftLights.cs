/*
 * Switches every child object of this object on or off together, either once through SetActive or
 * repeatedly as a strobe whose timing FixedUpdate works out from a repeating cycle.
 */
using UnityEngine;

public class AircraftLights : MonoBehaviour
{
    GameObject gameobject;
    public float period = 1f;
    public float percent = .5f;
    public bool activated = true;
    public bool strobo = false;
    public float offset = 0f;
    /// <summary>
    /// Position in the cycle, from 0 to 1, starting at offset. With offset 0, period 1 and percent
    /// 0.5, the children are off for the first half-second of each cycle and on for the second
    /// half.
    /// </summary>
    float timer;
    GameObject[] children;

    void Awake()
    {
        gameobject = gameObject;
        children = new GameObject[transform.childCount];
        for(int i =0; i < children.Length; i ++)
        {
            children[i] = transform.GetChild(i).gameObject;
        }

        timer = offset;
    }
    public void SetActive(bool value,bool strobo)
    {
        // Rebuilds the child cache when this is called before Awake has run.
        if(children==null)
        {
            children = new GameObject[transform.childCount];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = transform.GetChild(i).gameObject;
            }
        }
        SetActiveChildren(value);
        // Strobing stays on only when the lights are also being switched on.
        this.strobo = strobo==false?false:value;
        timer = offset;
    }
    void FixedUpdate()
    {
        if (strobo)
        {
            timer += Time.fixedDeltaTime / period;
            timer %= 1f;
            if(timer>percent && !activated)
            {
                activated = true;
                SetActiveChildren(true);
            }
            else if(timer<percent && activated)
            {
                activated = false;
                SetActiveChildren(false);
            }
        }
    }
    void SetActiveChildren(bool value)
    {
        for (int i = 0; i < children.Length; i++)
        {
             children[i].SetActive(value);
        }
    }
}
