// Stand-in for the Unity engine (UnityEngine.EventSystems): the UI event system; nothing is drawn, so no touch
// is ever over a UI element.
namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
