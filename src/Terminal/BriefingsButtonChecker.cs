/*
 * Shows a done icon on a lesson button when PlayerPrefs holds 1 for that lesson's key. The check
 * runs on enable and is repeated in FixedUpdate until it succeeds, because it needs
 * MainMenuManager.instance, which may not exist yet at that time.
 */
using UnityEngine;


namespace Terminal
{
    public class BriefingsButtonChecker : MonoBehaviour
    {
        public enum Lesson { BracePosition, OxygenMask, LifeVest, Aircraft};
        public enum AircraftLesson { DoorOperations, Exits};
        /// <summary>
        /// Names are used as text in PlayerPrefs keys, so renaming an entry loses its stored
        /// progress, and reordering entries changes the values already serialized in scenes.
        /// </summary>
        public enum AircraftType {
            AirbusA318,
            AirbusA319,
            AirbusA320,
            AirbusA321,
            AirbusA330200,
            AirbusA330300,
            AirbusA350900,
            AirbusA3501000,
            Boeing737600,
            Boeing737700,
            Boeing737800,
            Boeing737900,
            Boeing777200,
            Boeing777300,
            Boeing7878,
            Boeing7879,
            Boeing78710,
            BombardierCRJ200,
            BombardierCRJ700,
            BombardierCRJ900,
            EmbraerERJ135,
            EmbraerERJ140,
            EmbraerERJ145,
            EmbraerE170,
            EmbraerE175,
            EmbraerE190,
            EmbraerE195,
            AirbusA350800
        };
        public Lesson lessonType;
        public AircraftType aircraftType;

        public GameObject doneIcon;

        bool toUpdate = false;
        bool updated = false;

        public static bool IsLessonDone(Lesson lesson, AircraftType aircraftType)
        {
            if(lesson == Lesson.Aircraft)
                return PlayerPrefs.GetInt("SafetyCoach" + MainMenuManager.aircraftLesson.ToString() + aircraftType.ToString(), 0) == 1;
            // Other lessons use a key such as "SafetyCoachOxygenMaskSuccess", and only the stored
            // value 1 counts as done.
            return PlayerPrefs.GetInt("SafetyCoach" + lesson.ToString() + "Success", 0) == 1;
        }

        #region Unity events
        private void OnEnable()
        {
            UpdatePanel();
            // Asks FixedUpdate for one more check after this one.
            toUpdate = true;
        }

        #endregion
        void UpdatePanel()
        {
            if (doneIcon == null)
            {
                // When doneIcon is unassigned, the child "Mask/DoneIcon" must exist.
                doneIcon = transform.Find("Mask/DoneIcon").gameObject;
            }
            if (doneIcon && MainMenuManager.instance)
            {
                doneIcon.SetActive(IsLessonDone(lessonType, aircraftType));
                updated = true;
            }
        }

        private void FixedUpdate()
        {
            // Retries until a check has succeeded, and again once after each enable.
            if (!updated || toUpdate)
            {
                toUpdate = false;
                UpdatePanel();
            }
        }
    }
}
