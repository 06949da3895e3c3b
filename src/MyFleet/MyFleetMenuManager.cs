/*
 * Switches between the fleet screens and logs timed sessions. Awake registers the static instance
 * and creates the shared per-menu-type timers. A main session starts in Start and ends when an
 * aircraft's contextual menu opens or a scene loads. An aircraft session ends in ResetView, which
 * then starts a new main session. Each session end passes the seconds gathered per menu type.
 */
using UnityEngine;
using System.Collections;

namespace MyFleet
{
    public class MyFleetMenuManager : UIManager.MenuManager
    {

        public static MyFleetMenuManager instance;
        public UIManager.Menu mainMenu;
        public UIManager.Menu contextualMenu;

        public static float[] menuTypeTime;


        void Awake()
        {
            instance = this;
            // The array is static, so later manager instances keep the accumulated times; it is
            // created with 20 slots, covering the ten MenuType values.
            if(menuTypeTime == null)
            {
                menuTypeTime = new float[20];
            }
        }

        // Use this for initialization
        new void Start()
        {
            base.Start();
            if(AirSafetyWorldLogger.instance && InteractionManager.savedActiveAircraftName == string.Empty)
                AirSafetyWorldLogger.instance.StartMyFleetMainSession();
        }

        public void ShowContextualMenu(AircraftDefinitions.AircraftID id, float delay = 0.4f, bool immediate = false)
        {
            // The menu appears after the delay, but its label is set right away to the aircraft's
            // full name.
            StartCoroutine(ShowMenuAsync(contextualMenu, delay, immediate));
            ContextualMenu.instance.label.text = AircraftDefinitions.instance.GetAircraftDefinitionById(id).fullName;
            
            if (AirSafetyWorldLogger.instance && InteractionManager.savedActiveAircraftName == string.Empty)
            {
                // Sends the Shop to Conditions times cast to whole seconds, so 12.9 s is logged as
                // 12. It then zeroes the counters and starts an aircraft session.
                AirSafetyWorldLogger.instance.StopMyFleetMainSession((int)menuTypeTime[(int)MyFleetMenu.MenuType.Shop], (int)menuTypeTime[(int)MyFleetMenu.MenuType.Stats], (int)menuTypeTime[(int)MyFleetMenu.MenuType.Flights], (int)menuTypeTime[(int)MyFleetMenu.MenuType.FirstPersonExplore], (int)menuTypeTime[(int)MyFleetMenu.MenuType.ThirdPersonExplore], (int)menuTypeTime[(int)MyFleetMenu.MenuType.Conditions], false, true, true);

                ResetTypeTime();

                AirSafetyWorldLogger.instance.StartMyFleetAircraftSession();
            }
        }

        public void LoadScene(string sceneName)
        {
            base.LoadScene(sceneName);

            if (AirSafetyWorldLogger.instance && InteractionManager.savedActiveAircraftName == string.Empty)
            {
                // The counters are not reset here.
                AirSafetyWorldLogger.instance.StopMyFleetMainSession((int)menuTypeTime[(int)MyFleetMenu.MenuType.Shop], (int)menuTypeTime[(int)MyFleetMenu.MenuType.Stats], (int)menuTypeTime[(int)MyFleetMenu.MenuType.Flights], (int)menuTypeTime[(int)MyFleetMenu.MenuType.FirstPersonExplore], (int)menuTypeTime[(int)MyFleetMenu.MenuType.ThirdPersonExplore], (int)menuTypeTime[(int)MyFleetMenu.MenuType.Conditions], true, true, true);  // END MY FLEET
            }
        }

        IEnumerator ShowMenuAsync(UIManager.Menu menu, float delay = 0.4f, bool immediate = false)
        {
            // Unless immediate, all menus are hidden first, and the target menu appears after the
            // delay. ResetView(true) gives a delay of 0 and skips the hiding.
            if(!immediate)
                ShowMenu(null);         //Close all the menus in this case.
            yield return new WaitForSeconds(delay);
            ShowMenu(menu, immediate);
        }

        public void ResetView(bool immediate = false)
        {
            if(AirSafetyWorldLogger.instance)
            {
                // Ends the aircraft session with the Customize, Travel, Specs and SecondsInTour
                // times, then clears the counters before a new main session begins.
                AirSafetyWorldLogger.instance.StopMyFleetAircraftSession(InteractionManager.ActiveAircraft.AircraftDefinition.fullName, (int)menuTypeTime[(int)MyFleetMenu.MenuType.Customize], (int)menuTypeTime[(int)MyFleetMenu.MenuType.Travel], (int)menuTypeTime[(int)MyFleetMenu.MenuType.Specs], (int)menuTypeTime[(int)MyFleetMenu.MenuType.SecondsInTour], true, true);

                ResetTypeTime();

                AirSafetyWorldLogger.instance.StartMyFleetMainSession();
            }
            InteractionManager.instance.ResetView(immediate);
            StartCoroutine(ShowMenuAsync(mainMenu, immediate ? 0.0f : 0.4f, immediate));
        }

        public void ArrivalMenu()
        {
            ShowMenu(ArrivalManager.instance);
        }

        public void ArrivalMenuImmediate()
        {
            ShowMenu(ArrivalManager.instance, true);
        }

        void ResetTypeTime()
        {
            // Zeroes every slot so the next session counts from zero.
            for (int i = 0; i < menuTypeTime.Length; i++)
                menuTypeTime[i] = 0.0f;
        }

    }

}
