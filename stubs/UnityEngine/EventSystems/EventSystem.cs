// Stand-in for UnityEngine.EventSystems: the current EventSystem with the selected object and whether the pointer
// is over UI (which the host sets), pointer event data and the handler interfaces that a host calls on a click.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>Set by the host: whether the pointer is over a UI element this frame.</summary>
        public bool pointerOverUI;

        internal override void EngineEnable() { current = this; }

        internal override void EngineDisable()
        {
            if (current == this) current = null;
        }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        public bool IsPointerOverGameObject() { return pointerOverUI; }

        public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
    }
}
