using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Clicks select the owning passenger object and notify the game UI, but only while the controller
/// reports nothing moving.
/// </summary>
public class AeroSpriteClick : MonoBehaviour, IPointerClickHandler
{
    private AeroController myAeroController;
    private AeroUI myAeroUI;
    private GameObject myPassengerGo;

    // Use this for initialization
    void Start()
    {
        myAeroController = Camera.main.GetComponent<AeroController>();
        myAeroUI = GameObject.Find("GameCanvas").GetComponent<AeroUI>();
        // Assumes the icon sits exactly eight levels under the passenger object; changing the
        // prefab hierarchy depth breaks this lookup.
        myPassengerGo = transform.parent.parent.parent.parent.parent.parent.parent.parent.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Reset every frame so the icon keeps a fixed world facing even when its parents rotate.
        transform.rotation = Quaternion.Euler(0, 270, 0);
    }

    // What happens when I get clicked
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!myAeroController.isMoving)
        {
            // Log that this is the passenger that we've selected for the EventSystem
            EventSystem.current.SetSelectedGameObject(myPassengerGo);
            myAeroUI.HandleClick();
        }
    }
}
