using UnityEngine;



/// <summary>
/// Has empty Start and Update methods and no other behaviour.
/// </summary>
public class QuitMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
