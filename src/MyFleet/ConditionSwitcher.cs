using System;
using UnityEngine;

namespace MyFleet
{
    /// <summary>
    /// The airport's weather and light. Each condition shows its own scene objects; the player's choice and the
    /// conditions bought are kept in PlayerPrefs. A temporary condition (the hangar's light) is not kept, and
    /// RevertCondition goes back to the chosen one.
    /// </summary>
    public class ConditionSwitcher : MonoBehaviour
    {
        public enum Condition { DAY, SUNSET, NIGHT, CLOUDY, RAIN, FOG, HANGAR }

        public static ConditionSwitcher instance;

        /// <summary>
        /// The scene objects of each condition, in Condition order.
        /// </summary>
        public GameObject[] conditionObjects;

        /// <summary>
        /// The conditions in which the aircraft switch their lights on.
        /// </summary>
        public Condition[] reducedVisibilityConditions = { Condition.NIGHT, Condition.RAIN, Condition.FOG };

        public bool[] conditionUnlocked;
        public Condition actualCondition;
        public bool reducedVisibility;

        private Condition chosenCondition;

        void Awake()
        {
            instance = this;
            conditionUnlocked = new bool[conditionObjects.Length];
            for (int i = 0; i < conditionUnlocked.Length; i++)
            {
                // The first condition is free.
                conditionUnlocked[i] = i == 0 || PlayerPrefs.GetInt("ConditionUnlocked_" + (Condition)i, 0) == 1;
            }
            SetCondition((Condition)PlayerPrefs.GetInt("Condition", 0), false);
        }

        public bool IsConditionUnlocked(Condition condition)
        {
            return conditionUnlocked[(int)condition];
        }

        public void UnlockCondition(Condition condition)
        {
            conditionUnlocked[(int)condition] = true;
            PlayerPrefs.SetInt("ConditionUnlocked_" + condition, 1);
            PlayerPrefs.Save();
        }

        public void SetCondition(Condition condition, bool temporary)
        {
            actualCondition = condition;
            for (int i = 0; i < conditionObjects.Length; i++)
            {
                conditionObjects[i].SetActive(i == (int)condition);
            }
            reducedVisibility = Array.IndexOf(reducedVisibilityConditions, condition) >= 0;
            if (!temporary)
            {
                chosenCondition = condition;
                PlayerPrefs.SetInt("Condition", (int)condition);
                PlayerPrefs.Save();
            }
        }

        public void RevertCondition()
        {
            SetCondition(chosenCondition, true);
        }

        /// <summary>
        /// Lights the material by itself (1) or not (0), as a fuselage under its own lights at night.
        /// </summary>
        public static void SetEmissiveColor(Material material, float value)
        {
            if (material)
            {
                material.SetColor("_EmissionColor", Color.white * value);
            }
        }
    }
}
