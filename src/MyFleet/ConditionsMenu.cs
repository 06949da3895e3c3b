/*
 * Menu that registers itself as the shared instance on wake and holds two frame sprites.
 */
using UIManager;
using UnityEngine;

namespace MyFleet
{
    public class ConditionsMenu : MyFleetMenu
    {
        public static ConditionsMenu instance;
        
        public Sprite normalFrame;
        public Sprite selectedFrame;

        private void Awake()
        {
            base.Awake();
            instance = this;
        }
    }
}
