/*
 * Drives one row of the arrival list for a single flight, filled by SetValue when ArrivalManager
 * creates it. Each fixed step it updates the countdown and progress bar until the flight arrives,
 * then latches into a redeem state with a pulsing frame. Redeem pays out and queues the flight for
 * later removal while the row stays visible with a view button. View removes the row at once and
 * plays the arrival animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace MyFleet
{
	public class FlightSlot : MonoBehaviour
	{
		public ArrivalManager.Flight flight;

		public Text nameLabel;
		public Text destinationLabel;
		public Text timeLeftLabel;
		public Image livery;
		public Image sticker;
		public Button redeemButton;
		public Button viewButton;
		public Image barRemaining;

		public int slotIndex;
		
		private bool redeemed = false;

		public bool activateRedeem;

		private Color startColor = new Color(1f, 1f, 1f, 1f);
		private Color endColor = new Color(1f, 1f, 1f, 0f);

		public Image overFrame;

		public void SetValue(ArrivalManager.Flight flight)
		{
			this.flight = flight;
			slotIndex = ArrivalManager.instance.flightList.FindIndex(f => f == flight);
			this.nameLabel.text = flight.aircraft.AircraftDefinition.name;
			this.destinationLabel.text = flight.destination;
			timeLeftLabel.text = DestinationButton.TimeToString (ArrivalManager.instance.GetLeftSeconds (flight.arrival), true);

			// The livery image keeps its prefab sprite when no sprite is found or the name is
			// empty.
			if (livery && flight.LiverySprite && flight.livery != "") {
				livery.sprite = flight.LiverySprite;
			}

			if (sticker) {
				if (flight.StickerSprite == null || flight.sticker == "") {
					sticker.gameObject.SetActive (false);
				} 
				else  {
					sticker.sprite = flight.StickerSprite;
				}
			}
		}

		void FixedUpdate()
		{
			if (!OnlineTimeManager.instance.TimeLoaded) {
				redeemButton.gameObject.SetActive (false);
				timeLeftLabel.gameObject.SetActive (false);
			}
			else {
				// Once set, activateRedeem stays set within this class.
				if (!activateRedeem && ArrivalManager.instance.IsArrived (flight.arrival))
					activateRedeem = true;
				// Shown again once online time is back.
				redeemButton.gameObject.SetActive (activateRedeem && !redeemed);
				timeLeftLabel.gameObject.SetActive (!activateRedeem);
			}

			if (!activateRedeem) {
				// Fraction of the trip still to fly: 300 s left of a 1200 s flight fills 0.25 of
				// the bar.
				float normalized = (float)ArrivalManager.instance.GetLeftSeconds (flight.arrival) / (float)flight.duration;
				barRemaining.fillAmount = normalized;
				timeLeftLabel.text = DestinationButton.TimeToString (ArrivalManager.instance.GetLeftSeconds (flight.arrival), true);
			} else {
				// Alpha follows one minus the sine term, cycling between opaque and clear every
				// two seconds.
				overFrame.color = Color.Lerp (startColor, endColor, (Mathf.Sin (Time.time * Mathf.PI) + 1f)/2f);
			}

		}

		public void Redeem()
		{
			ArrivalManager.instance.ReturnFlight(flight);
			slotIndex = ArrivalManager.instance.flightList.FindIndex(f => f == flight);
			redeemButton.gameObject.SetActive(false);
			viewButton.gameObject.SetActive(true);
			FleetManager.instance.UpdateStats(flight.passengers, flight.miles);
			// redeemed keeps FixedUpdate from showing the redeem button again.
			redeemed = true;
			ArrivalManager.instance.Remove(flight);
		}

		public void View()
		{
			StartCoroutine(ViewAnim());
		}

		IEnumerator ViewAnim()
		{
			yield return UIManager.FadeToBlack.instance.Out();

			slotIndex = ArrivalManager.instance.flightList.FindIndex(f => f == flight);

			// Destroy takes effect at the end of the frame, so the animation and fade-in below
			// still run from this coroutine.
			ArrivalManager.instance.RemoveImmediate(flight);

			AircraftAnimation.instance.PlayAnimation(
				AircraftAnimation.AnimationType.Arrival,
				flight.aircraft 
				);

			UIManager.FadeToBlack.instance.In();

		}
		
		public void ShowOnEarth()
		{
			slotIndex = ArrivalManager.instance.flightList.FindIndex(f => f == flight);
			AirTrafficControl.instance.Show3DWorld (this.flight);
		}
	}
}
