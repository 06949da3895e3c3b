using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the Cabin Tour menu
/// </summary>
namespace MyFleet 
{
	/// <summary>
	/// Titles the cabin tour with the name of the aircraft being loaded.
	/// </summary>
	public class CabinTourMenu : UIManager.Menu
	{
		public Text titleLabel;

		void Start ()
		{
			titleLabel.text = CabinTour.aircraftToLoadName;
		}
	}
}
