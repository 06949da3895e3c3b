// Stand-in for UnityEngine.EventSystems: the current EventSystem with the selected object, pointer event data and
// the handler interfaces that a host calls on a click. Nothing is drawn, so the pointer is never over UI.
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

        internal override void EngineEnable() { current = this; }

        internal override void EngineDisable()
        {
            if (current == this) current = null;
        }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        public bool IsPointerOverGameObject() { return false; }

        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
