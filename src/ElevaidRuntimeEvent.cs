using System;
using UnityEngine;

/// <summary>
/// One thing that started or ended during a session, stamped with the scenario clock.
/// </summary>
public class ElevaidRuntimeEvent
{
    public DateTime time;
    public GameObject subject;
    public string action;
    public string objectName;
    public bool started;

    public ElevaidRuntimeEvent(DateTime time, GameObject subject, string action, string objectName, bool started)
    {
        this.time = time;
        this.subject = subject;
        this.action = action;
        this.objectName = objectName;
        this.started = started;
    }
}
