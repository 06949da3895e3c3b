using UnityEngine;

/// <summary>
/// A coach: the parts of it that the lesson scripts reach.
/// </summary>
public class VirtualAgent : MonoBehaviour
{
    [HideInInspector] public Animator animator;
    [HideInInspector] public CommunicationManager communicationManager;
    [HideInInspector] public InteractionManager interactionManager;
    [HideInInspector] public SightManager sightManager;

    /// <summary>
    /// Plays the sound effects of the coach's actions.
    /// </summary>
    public AudioSource audioObjects;

    void Awake()
    {
        animator = GetComponent<Animator>();
        communicationManager = GetComponent<CommunicationManager>();
        interactionManager = GetComponent<InteractionManager>();
        sightManager = GetComponent<SightManager>();
    }
}
