/*
 * Drives the departure page. It builds a fixed destination list, sorts it alphabetically and
 * records where each letter starts. It then clones a template row once per destination, so row i
 * always shows destinationList[i]. UpdatePage fills every row for the selected aircraft definition
 * with a duration, a reward and whether the aircraft may fly there. FixedUpdate scrolls to the
 * letter chosen on LetterSelection and blocks the page while OnlineTimeManager has no time,
 * retrying every five seconds. A confirmed destination comes back through SendToFlight, which
 * fades out, creates the flight and starts the departure animation before fading in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DevionGames.UIWidgets;
using static MyFleet.AircraftDefinitions;

namespace MyFleet
{
    public class DepartureManager : MyFleetMenu
    {
        /// <summary>
        /// Set in Awake; DestinationButton reaches this manager through it.
        /// </summary>
        public static DepartureManager instance;
        public Transform firstButton;
        public Transform contentRect;
        public Text aircraftName;
        public Text passengersNum;
        /// <summary>
        /// Indexed in step with destinationList after sorting; UpdatePage relies on both having the
        /// same length and order.
        /// </summary>
        DestinationButton[] allButtons;
        Vector3 startPos;
        /// <summary>
        /// Vertical spacing between rows in local units. It is used both to lay out the clones and
        /// to scroll to a letter.
        /// </summary>
        float offset = 70;
        List<Destination> destinationList;
        /// <summary>
        /// For each letter A to Z, the position in the sorted list of the first city starting with
        /// it.
        /// </summary>
        public int[] lettersIndex;
        public GameObject deniedPanel;
        /// <summary>
        /// Seconds left before the next time request while no time is loaded.
        /// </summary>
        float recheckTimer = 5;

        void Awake()
        {
            // The base menu's Awake runs before this page's setup.
            base.Awake();
            instance = this;
            destinationList = new List<Destination>();
            // Insertion order does not matter, since the list is sorted below. Each entry pairs a
            // city with the distance that UpdatePage uses for time, reward and range.
            destinationList.Add(new Destination("ROME", 4790.74f));
            destinationList.Add(new Destination("NEW YORK", 1144.11f));
            destinationList.Add(new Destination("SHANGHAI", 6280.51f));
            destinationList.Add(new Destination("KANSAS CITY", 273.91f));
            destinationList.Add(new Destination("LAS VEGAS", 883.63f));
            destinationList.Add(new Destination("DENVER", 472.11f));
            destinationList.Add(new Destination("CHICAGO", 606.75f));
            destinationList.Add(new Destination("SEATTLE", 1358.49f));
            destinationList.Add(new Destination("PARIS", 4201.79f));
            destinationList.Add(new Destination("BERLIN", 4429.69f));
            destinationList.Add(new Destination("MOSCOW", 4891.23f));
            destinationList.Add(new Destination("MADRID", 4232.94f));
            destinationList.Add(new Destination("BRASILIA", 4146.06f));
            destinationList.Add(new Destination("SYDNEY", 7503.27f));
            destinationList.Add(new Destination("KARACHI", 7108.65f));
            destinationList.Add(new Destination("BEIJING", 5948.9f));
            destinationList.Add(new Destination("DHAKA", 7258.18f));
            destinationList.Add(new Destination("DELHI", 6975.68f));
            destinationList.Add(new Destination("LAGOS", 5694.91f));
            destinationList.Add(new Destination("ISTANBUL", 5366.6f));
            destinationList.Add(new Destination("TOKYO", 5512.09f));
            destinationList.Add(new Destination("SAO PAULO", 4543.79f));
            destinationList.Add(new Destination("CAIRO", 5936.9f));
            destinationList.Add(new Destination("JAKARTA", 8638.55f));
            destinationList.Add(new Destination("SEOUL", 5812.5f));
            destinationList.Add(new Destination("MEXICO CITY", 942.45f));
            destinationList.Add(new Destination("LIMA", 3050.23f));
            destinationList.Add(new Destination("LONDON", 4040.43f));
            destinationList.Add(new Destination("BANGKOK", 7721.33f));
            destinationList.Add(new Destination("BOGOTA", 2225.24f));
            destinationList.Add(new Destination("HONG KONG", 6937.29f));
            destinationList.Add(new Destination("SANTIAGO", 4375.48f));
            destinationList.Add(new Destination("RIYADH", 6679.2f));
            destinationList.Add(new Destination("SINGAPORE", 8337.48f));
            destinationList.Add(new Destination("ALEXANDRIA", 987.94f));
            destinationList.Add(new Destination("LOS ANGELES", 1046.98f));
            destinationList.Add(new Destination("NAIROBI", 7544.32f));
            destinationList.Add(new Destination("BUENOS AIRES", 4715.28f));
            destinationList.Add(new Destination("KIEV", 4981.49f));
            destinationList.Add(new Destination("VENICE", 4653.57f));
            destinationList.Add(new Destination("DUBLIN", 3789.99f));
            destinationList.Add(new Destination("TORONTO", 970.54f));
            destinationList.Add(new Destination("OSAKA", 5694.3f));
            destinationList.Add(new Destination("HOUSTON", 327.29f));
            destinationList.Add(new Destination("VIENNA", 4679.79f));
            destinationList.Add(new Destination("PHILADELPHIA", 1084.19f));
            destinationList.Add(new Destination("EL PASO", 509.89f));
            destinationList.Add(new Destination("TULSA", 87.4f));
            destinationList.Add(new Destination("SPRINGFIELD", 227.05f));
            destinationList.Add(new Destination("WICHITA", 161.46f));
            destinationList.Add(new Destination("AMARILLO", 233.31f));
            destinationList.Add(new Destination("ALBUQUERQUE", 467.96f));
            destinationList.Add(new Destination("PORTLAND", 1324.59f));
            destinationList.Add(new Destination("DETROIT", 791.07f));
            destinationList.Add(new Destination("NASHVILLE", 508.55f));
            destinationList.Add(new Destination("ST. LOUIS", 396.5f));
            destinationList.Add(new Destination("ATLANTA", 634.36f));
            destinationList.Add(new Destination("UDINE", 4660.71f));
            destinationList.Add(new Destination("PHOENIX", 749.68f));
            destinationList.Add(new Destination("SAN ANTONIO", 343.08f));
            destinationList.Add(new Destination("SAN DIEGO", 1009.34f));
            destinationList.Add(new Destination("DALLAS", 134.92f));
            destinationList.Add(new Destination("SURABAYA", 8475.63f));
            destinationList.Add(new Destination("MUMBAI", 7518.5f));
            destinationList.Add(new Destination("RIO DE JANEIRO", 4642.16f));
            destinationList.Add(new Destination("ST PETERSBURG", 4549.79f));
            destinationList.Add(new Destination("KUALA LUMPUR", 8293.56f));
            destinationList.Add(new Destination("MANILA", 7131.31f));
            destinationList.Add(new Destination("AMSTERDAM", 4176.51f));
            destinationList.Add(new Destination("BUCHAREST", 5129.3f));
            destinationList.Add(new Destination("BUDAPEST", 4789.15f));
            destinationList.Add(new Destination("WASHINGTON", 989.19f));
            destinationList.Add(new Destination("SALT LAKE CITY", 781.16f));
            destinationList.Add(new Destination("AUSTIN", 286.84f));
            destinationList.Add(new Destination("BALTIMORE", 1011.97f));
            destinationList.Add(new Destination("BENGALURU", 7919.6f));
            destinationList.Add(new Destination("BRUSSELS", 4206.56f));
            destinationList.Add(new Destination("CHARLOTTE", 798.16f));
            destinationList.Add(new Destination("DENPASAR", 8441.01f));
            destinationList.Add(new Destination("DUBAI", 6873.02f));
            destinationList.Add(new Destination("FARGO", 713.58f));
            destinationList.Add(new Destination("HO CHI MINH", 7751.6f));
            destinationList.Add(new Destination("JACKSONVILLE", 829.01f));
            destinationList.Add(new Destination("LISBON", 4060.98f));
            destinationList.Add(new Destination("MILAN", 4546.9f));
            destinationList.Add(new Destination("NEW ORLEANS", 467.88f));
            destinationList.Add(new Destination("PRAGUE", 4550.02f));
            destinationList.Add(new Destination("SAN FRANCISCO", 1232.85f));
            destinationList.Add(new Destination("SOFIA", 5119.09f));
            destinationList.Add(new Destination("TOULOUSE", 4332.84f));
            destinationList.Add(new Destination("ANCHORAGE", 2534.49f));
            destinationList.Add(new Destination("BAGHDAD", 6174.56f));
            destinationList.Add(new Destination("BARCELONA", 4431.19f));
            destinationList.Add(new Destination("BOSTON", 1292.79f));
            destinationList.Add(new Destination("CASABLANCA", 4276.38f));
            destinationList.Add(new Destination("COLUMBUS", 734.12f));
            destinationList.Add(new Destination("DOHA", 6779.21f));
            destinationList.Add(new Destination("EDINBURGH", 3824.83f));
            destinationList.Add(new Destination("FRANKFURT", 4369.81f));
            destinationList.Add(new Destination("INDIANAPOLIS", 594.86f));
            destinationList.Add(new Destination("KINSHASA", 6659.84f));
            destinationList.Add(new Destination("MIAMI", 1035.39f));
            destinationList.Add(new Destination("MINNEAPOLIS", 624.46f));
            destinationList.Add(new Destination("NEWARK", 1136.89f));
            destinationList.Add(new Destination("QUITO", 2359.37f));
            destinationList.Add(new Destination("SAN JOSE", 1207.64f));
            destinationList.Add(new Destination("TAIPEI", 6596.48f));
            destinationList.Add(new Destination("WARSAW", 4655.85f));
            destinationList.Add(new Destination("HONOLULU", 3244.22f));

            // Sorted by city name with string.CompareTo, which is culture-aware. With these
            // upper-case names, that gives alphabetical order.
            destinationList.Sort((Destination x, Destination y) => { return x.city.CompareTo(y.city); });

            int last = 0;
            lettersIndex = new int[26];
            int indexCount = 0;

            for (char c = 'A'; c <= 'Z'; c++)
            {
                // The list is sorted, so the first match is where that letter's block begins.
                int index = destinationList.FindIndex(x => x.city.StartsWith(c.ToString()));
                if (index == -1)
                {
                    // A letter with no city reuses the previous letter's index. For example, G
                    // maps to the first F city, and X, Y and Z map to the first W city.
                    index = last;
                }
                else {
                    last = index;
                }
                lettersIndex[indexCount] = index;
                indexCount++;
            }

            // Runs after the list is complete because Init sizes the rows from it.
            Init();
        }

        void Init()
        {
            // Captured before any scrolling; FixedUpdate always offsets from this base.
            startPos = contentRect.localPosition;
            int numDest = destinationList.Count;
            allButtons = new DestinationButton[numDest];

            for (int i = 0; i < numDest; i++)
            {
                if (i == 0)
                {
                    // The template itself serves as row 0, so only count minus one clones are
                    // made.
                    allButtons[0] = firstButton.GetComponent<DestinationButton>();
                    continue;
                }
                DestinationButton clonedButton = Object.Instantiate(firstButton, firstButton.position, Quaternion.identity, firstButton.parent).GetComponent<DestinationButton>();
                allButtons[i] = clonedButton;
                // Each clone sits i times the offset below the template, under the same parent.
                clonedButton.transform.localPosition -= Vector3.up * i * offset;
            }
        }

        public void UpdatePage(AircraftDefinition aircraft)
        {
            aircraftName.text = aircraft.name;
            passengersNum.text = aircraft.seats.ToString();
            for (int i = 0; i < allButtons.Length; i++)
            {
                // Duration in seconds: twice the cruise time, plus 2100, all doubled. For example,
                // 1000 nm at 500 knots gives (14400 + 2100) * 2 = 33000 s. The cast truncates
                // before the final doubling, so the result is always even.
                int time = (int)(destinationList[i].distance / aircraft.maxCruiseSpeed * 3600 * 2 + 2100) * 2;
                // The seat count maps from the 37–412 range to a multiplier from 1 to 3, clamped.
                // The product of distance, multiplier and 0.1 over 2300 then picks a reward
                // between 100 and 3000, clamped at both ends. For example, 1000 at 37 seats gives
                // t ≈ 0.0435 and a reward of 226. Any product of distance and multiplier of 23000
                // or more pays the full 3000.
                int reward = (int)Mathf.Lerp(100, 3000, destinationList[i].distance * Mathf.Lerp(1, 3, Mathf.InverseLerp(37, 412, aircraft.seats)) * 0.1f / 2300);
                allButtons[i].SetContent(destinationList[i].city, time, reward, (int)destinationList[i].distance);
                // Rows beyond the aircraft's range are dimmed and disabled, unless the aircraft is
                // wide-body, which can take every destination.
                allButtons[i].SetActive(destinationList[i].distance <= aircraft.range || aircraft.jetType == JetType.Wide_Body);
            }
        }

        private void FixedUpdate()
        {
            base.FixedUpdate();
            if (LetterSelection.instance.inInteraction)
            {
                // Row i sits i offsets below the top, so raising the content by that many offsets
                // brings the letter's first row to the template's place. This applies only while
                // the letter bar is being dragged.
                contentRect.localPosition = startPos + Vector3.up * offset * lettersIndex[LetterSelection.instance.letterIndex];
            }

            if (!OnlineTimeManager.instance.TimeLoaded)
            {
                deniedPanel.SetActive(true);
                // In FixedUpdate Time.deltaTime returns the fixed step, so this still counts real
                // seconds.
                recheckTimer -= Time.deltaTime;
                if (recheckTimer <= 0) {
                    OnlineTimeManager.instance.NtpTime();
                    // Reset only after a retry. Once time loads, the leftover countdown is kept
                    // for any later loss.
                    recheckTimer = 5;
                }
            }
            else
            {
                deniedPanel.SetActive(false);
            }
        }

        public void SendToFlight(Aircraft aircraft, string destination, int duration, int reward, int miles)
        {
            StartCoroutine(SendToFlightAnim(aircraft, destination, duration, reward, miles));
        }

        IEnumerator SendToFlightAnim(Aircraft aircraft, string destination, int duration, int reward, int miles)
        {
            // Interaction is switched off before the fade begins, so no other selection can start
            // mid-sequence.
            InteractionManager.allowInteraction = false;
            // Waits until the screen is black, so the model change and the animation start are
            // hidden.
            yield return UIManager.FadeToBlack.instance.Out();
            // Arrival comes from ArrivalManager for this duration; the flight is only stored on
            // the aircraft here.
            aircraft.CreateFlight(destination, duration, ArrivalManager.instance.GetFinalTime(duration), reward, miles);
            AircraftAnimation.instance.PlayAnimation(AircraftAnimation.AnimationType.Departure, aircraft);
            // The fade-in is started without waiting, and the coroutine ends.
            UIManager.FadeToBlack.instance.In();
        }

        [System.Serializable]
        public class Destination
        {
            public string city;
            public float distance;
            public Destination(string city, float distance)
            {
                this.city = city;
                this.distance = distance;
            }
        }
    }
}
