/*
 * Tracks aircraft sent on timed flights and lists each as a UI slot. Every Flight is appended to
 * flightList and gets a slot instantiated beside the hidden firstSlot template, offset 70 units
 * per index. The Flight keeps the slot's transform for later moves and removal. Arrival checks use
 * nowTime, copied from the online clock each fixed step; until that clock loads, a denied panel is
 * shown and a resync is requested every five seconds. Remove queues a flight for Clean, while
 * RemoveImmediate drops it at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MyFleet
{
	public class ArrivalManager : MyFleetMenu 
	{
		public static ArrivalManager instance;

		public DateTime nowTime;

		public Transform flightSlotPrefab;

		public Transform firstSlot;

		/// <summary>
		/// Data for one flight in progress; the livery and sticker sprites are looked up by name
		/// from the item menus.
		/// </summary>
		[Serializable]
		public class Flight
		{
			public Aircraft aircraft;

			public string livery;
			public string sticker;

			public string destination;
			public int duration;
			public DateTime arrival;
			public int reward;
			public int miles;
			public int passengers;

			/// <summary>
			/// DO NOT USE TO SAVE. USE "arrivalString" INSTEAD.
			/// </summary>
			public Transform transform;
			public string arrivalString = "";
			private Sprite liverySprite;
			private Sprite stickerSprite;


			public Flight(Aircraft aircraft, string livery, string sticker, string destination, int duration, DateTime arrival, int reward, int miles, int passengers)
			{
				this.aircraft = aircraft;
				this.livery = livery;
				this.sticker = sticker;
				this.destination = destination;
				this.duration = duration;
				this.arrival = arrival;
				this.reward = reward;
				this.miles = miles;
				this.passengers = passengers;

				if (arrivalString != "") 
				{
					this.arrival = Convert.ToDateTime(arrivalString);
				}
				else 
				{
					arrivalString = arrival.ToString();
				}

				if (livery != "")
				{
					this.liverySprite = ItemMenu.liveryInstance.GetItemByName(livery);
				}

				if (sticker != "")
				{
					this.stickerSprite = ItemMenu.stickerInstance.GetItemByName(sticker);

				}
			}

			public Sprite LiverySprite
			{
				get
				{
					if (this.liverySprite == null)
					{
						this.liverySprite = ItemMenu.liveryInstance.GetItemByName(this.livery);
					}

					return this.liverySprite;
				}
			}

			public Sprite StickerSprite
			{
				get
				{
					if (this.stickerSprite == null)
					{
						this.stickerSprite = ItemMenu.stickerInstance.GetItemByName(this.sticker);
					}

					return this.stickerSprite;
				}
			}

		}

		public List<Flight> flightList = new List<Flight>();

		public GameObject deniedPanel;

		void Awake()
		{
			base.Awake();

			instance = this;
			this.firstSlot.gameObject.SetActive(false);
		}

		float recheckTimer = 5f;

		void FixedUpdate()
		{
			base.FixedUpdate();

			this.nowTime = OnlineTimeManager.instance.now;

			if (!OnlineTimeManager.instance.TimeLoaded) {
				deniedPanel.SetActive (true);
				recheckTimer -= Time.deltaTime;

				if (recheckTimer <= 0) {
					OnlineTimeManager.instance.NtpTime ();
					recheckTimer = 5f;
				}

			} else {
				deniedPanel.SetActive (false);
			}


		}

		/// <summary>
		/// Reads the live online clock rather than nowTime, so the result does not lag by a fixed
		/// step.
		/// </summary>
		public DateTime GetFinalTime(int duration)
		{
			return OnlineTimeManager.instance.now.AddSeconds(duration);
		}

		public bool IsArrived(DateTime arrival)
		{
			return arrival <= this.nowTime;
		}

		/// <summary>
		/// Seconds from the cached nowTime to arrival, truncated toward zero and negative once
		/// arrived: 90.7 s left gives 90.
		/// </summary>
		public int GetLeftSeconds(DateTime arrival)
		{
			TimeSpan span = arrival - this.nowTime;
			return (int)span.TotalSeconds;
		}

		public void AddFlight(Flight flightToAdd)
		{

			flightList.Add(flightToAdd);

			//Instanciate
			Transform flightSlot = Instantiate(this.flightSlotPrefab, this.firstSlot.position, Quaternion.identity, this.firstSlot.parent) as Transform;

			FlightSlot flightSlotScript = flightSlot.GetComponent<FlightSlot>();
			// The list was just appended, so the new slot sits at index Count - 1: the third
			// flight lands 140 units below firstSlot.
			flightSlot.transform.localPosition = this.firstSlot.localPosition - Vector3.up * (flightList.Count - 1) * 70f;

			flightSlotScript.SetValue(flightToAdd);

			// Must be set before any UpdatePanel or removal, since those move and destroy the slot
			// through this reference.
			flightToAdd.transform = flightSlotScript.transform;

		}

		public Flight AddFlight(Aircraft aircraft, string livery, string sticker, string destination, int duration, DateTime arrival, int reward, int miles, int passengers)
		{
			Flight flightToAdd = new Flight(aircraft, livery, sticker, destination, duration, arrival, reward, miles, passengers);

			this.AddFlight(flightToAdd);

			return flightToAdd;
		}

		/// <summary>
		/// Pays the reward and returns the aircraft but leaves the flight in flightList; callers
		/// follow with Remove or RemoveImmediate.
		/// </summary>
		public void ReturnFlight(Flight flightToRemove)
		{
			flightToRemove.aircraft.ReturnFromFlight();
			CoinsManager.Add(flightToRemove.reward, AirSafetyWorldLogger.CoinSource.MyFleetFlight, true);
		}

		private List<Flight> flightsToClean = new List<Flight>();

		/// <summary>
		/// A queued flight stays in flightList, and its slot stays on screen, until Clean runs.
		/// </summary>
		public void Remove(Flight flightToRemove)
		{
			flightsToClean.Add(flightToRemove);
			UpdatePanel();
		}

		public void Clean()
		{
			for (int i = 0; i < flightsToClean.Count; i++)
			{
				Destroy(flightsToClean[i].transform.gameObject);
				flightList.Remove(flightsToClean[i]);
			}

			flightsToClean.Clear();

			UpdatePanel();

		}

		public void RemoveImmediate(Flight flightToRemove)
		{
			Destroy(flightToRemove.transform.gameObject);
			flightList.Remove(flightToRemove);

			// Dropping it from the queue keeps a later Clean from reaching this already destroyed
			// slot.
			if (flightsToClean.Contains(flightToRemove)) {
				flightsToClean.Remove(flightToRemove);
			}

			UpdatePanel();
		}

		public void UpdatePanel()
		{

			for (int i = 0; i < flightList.Count; i++) 
			{

				// Re-packs slots by list order, so after a removal each later slot moves up 70
				// units.
				flightList[i].transform.localPosition = this.firstSlot.localPosition - Vector3.up * i * 70f;

			}

		}
	}
}
