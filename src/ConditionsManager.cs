using MyFleet;
using UnityEngine;

/// <summary>
/// The scene's light by condition number (ConditionSwitcher.Condition; 6, HANGAR, is the plain light that the globe
/// uses) and its skybox, which SetSkybox replaces until RevertSkybox.
/// </summary>
public class ConditionsManager : MonoBehaviour
{
    public static ConditionsManager instance;

    private Material savedSkybox;

    public int actualCondition
    {
        get { return (int)ConditionSwitcher.instance.actualCondition; }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the condition without making it the player's choice.
    /// </summary>
    public void SetCondition(int condition)
    {
        ConditionSwitcher.instance.SetCondition((ConditionSwitcher.Condition)condition, true);
    }

    public void SetSkybox(Material skybox)
    {
        savedSkybox = RenderSettings.skybox;
        RenderSettings.skybox = skybox;
    }

    public void RevertSkybox()
    {
        RenderSettings.skybox = savedSkybox;
    }
}
