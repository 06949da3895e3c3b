/*
 * Registers TaskOnClick as the click listener of the Button on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFlightOnEarth : MonoBehaviour
{
    private Button button;

    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(TaskOnClick);
    }

    void TaskOnClick()
    {
      
    }
}
