using UnityEngine;

public class DropLuggageBehavior : ElevaidBehavior
{
	private Passenger myPassenger;
	private GameObject luggage;

	// Use this for initialization
	void Start ()
	{
		completed = false;
		myPassenger = GetComponent<Passenger> ();
		luggage = transform.Find ("Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/LuggageHorizontal").gameObject;
		// Removing the click component from the held bag at once means the clone made from it does
		// not get one either.
		DestroyImmediate (luggage.GetComponent<AeroLuggageClick> ());
	}

	// Update is called once per frame
	void Update ()
	{
		if (myPassenger.hasLuggage)
		{
			myPassenger.hasLuggage = false;
			// The clone is made before the held bag is destroyed, because Instantiate copies the
			// bag's current pose and components.
			GameObject droppedLuggage = Instantiate (luggage, luggage.transform.position, luggage.transform.rotation) as GameObject;
			droppedLuggage.AddComponent<LuggageFlashAndDestroy> ();
			// The world scale is reset to 1 because the clone no longer has the hand's scale above
			// it.
			droppedLuggage.transform.localScale = new Vector3 (1f, 1f, 1f);
			droppedLuggage.GetComponent<Collider> ().enabled = true;
			droppedLuggage.layer = LayerMask.NameToLayer ("Default");
			Rigidbody rb = droppedLuggage.AddComponent<Rigidbody> ();
			rb.useGravity = true;
			Destroy (luggage.gameObject);
		}
		else
		{
			// A passenger without luggage completes at once, on the first frame after the drop or
			// on any later one.
			completed = true;
		}
	}
}
