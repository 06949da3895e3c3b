/*
 * Gives each fleet menu a MenuType and, on every physics step while the component is enabled, adds
 * the step time to that type's slot in the shared counters.
 */
using UnityEngine;

namespace MyFleet
{
    public class MyFleetMenu : UIManager.Menu
    {
        public enum MenuType { Customize, Travel, Specs, SecondsInTour, Shop, Stats, Flights, FirstPersonExplore, ThirdPersonExplore, Conditions }

        public MenuType menuType;

        protected void FixedUpdate()
        {
            MyFleetMenuManager.menuTypeTime[(int)menuType] += Time.fixedDeltaTime;
        }

    }
}
