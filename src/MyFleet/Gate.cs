/*
 * A parking spot that holds at most one aircraft.
 */
using UnityEngine;

namespace MyFleet
{
	public class Gate : MonoBehaviour 
	{
		[HideInInspector]
		public Transform transform;

		public bool invertedGate = false;

		private Aircraft assignedAircraft;

		public bool Taken
		{
			get
			{
				return this.assignedAircraft != null;
			}
		}

		public Aircraft AssignedAircraft
		{
			get 
			{ 
				return this.assignedAircraft; 
			}

			set
			{
				// A non-null aircraft is linked back to this gate; null only clears this side.
				this.assignedAircraft = value;

				if(this.assignedAircraft != null)
				{
					this.assignedAircraft.gate = this;
				}
			}
		}

		void Awake()
		{
			this.transform = this.GetComponent<Transform>();		
		}
	}
}
