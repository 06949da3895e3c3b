/*
 * Declares a Unity component, Manager, whose Start method is empty.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
    void Start()
    {
   
    }
}
