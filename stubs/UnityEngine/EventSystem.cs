// Stand-in for the Unity engine (UnityEngine.EventSystems): the UI event system. Nothing is drawn, so the host,
// which lays the screen out, says whether a screen point is over the UI (UiAt).
using System;

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public static Func<Vector2, bool> UiAt = p => false;

        public bool IsPointerOverGameObject(int pointerId)
        {
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == pointerId) return UiAt(Input.GetTouch(i).position);
            return false;
        }
    }
}
