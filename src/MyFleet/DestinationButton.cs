using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DevionGames.UIWidgets;

namespace MyFleet
{
    /// <summary>
    /// One destination row. SetContent fills the labels and keeps duration, reward and distance for
    /// later. A click on an enabled row asks for confirmation, and a yes sends the active aircraft
    /// through DepartureManager with the stored values.
    /// </summary>
    public class DestinationButton : MonoBehaviour, IPointerClickHandler
    {
        public Text cityLabel;
        public Text timeLabel;
        public Text rewardLabel;
        public Text distanceLabel;
        int duration;
        int reward;
        int miles;
        Button thisButton;
        CanvasGroup canvas;

        void Awake()
        {
            thisButton = GetComponent<Button>();
            canvas = GetComponent<CanvasGroup>();
        }

        public void OnPointerClick(PointerEventData data)
        {
            // Pointer clicks reach this handler even on a disabled Button, so the interactable
            // flag is checked by hand.
            if (thisButton.interactable)
            {
                GenericDialog.instance.Ask("Send your " + InteractionManager.ActiveAircraftDefinition.name + " to " + cityLabel.text + "?", UserResponse);
            }
        }

        void UserResponse(bool value)
        {
            if (value)
            {
                // The aircraft is read when the answer arrives, and the values are those from the
                // last SetContent.
                DepartureManager.instance.SendToFlight(InteractionManager.ActiveAircraft, cityLabel.text, duration, reward, miles);
            }
        }

        public void SetContent(string city, int duration, int reward, int distance)
        {
            cityLabel.text = city;
            timeLabel.text = TimeToString(duration, false);
            rewardLabel.text = reward.ToString();
            distanceLabel.text = distance.ToString() + " nm";

            this.duration = duration;
            this.reward = reward;
            miles = distance;
        }

        public static string TimeToString(int time, bool showSeconds = true)
        {
            // For example, 33000 gives 9 h, 10 min, 0 s, shown as "9h 10m 00s". A value under a
            // minute with showSeconds false yields an empty string.
            int hours = time / 3600;
            int minutes = (time - hours * 3600) / 60;
            int seconds = time - hours * 3600 - minutes * 60;

            return (hours > 0 ? hours + "h " : string.Empty) + (minutes > 0 || hours > 0 ? minutes.ToString().PadLeft(2, '0') + "m " : string.Empty) + (showSeconds == true ? seconds.ToString().PadLeft(2, '0') + "s" : string.Empty);
        }

        public void SetActive(bool value)
        {
            // Fetched here if missing, in case this runs before Awake.
            if (!thisButton)
            {
                thisButton = GetComponent<Button>();
            }
            if (!canvas)
            {
                canvas = GetComponent<CanvasGroup>();
            }

            thisButton.interactable = value;
            canvas.alpha = value == false ? 0.3f : 1;
        }
    }
}
