// Stand-in for the Unity engine (UnityEngine): Input, fed by the host (Engine.Touch / Engine.Key): one queued
// touch or key press is seen per frame, during the frame that takes it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Ended }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Queue<(TouchPhase phase, Vector2 position)> touchQueue = new Queue<(TouchPhase, Vector2)>();
        static readonly Queue<KeyCode> keyQueue = new Queue<KeyCode>();
        static readonly List<Touch> current = new List<Touch>();
        static KeyCode keyDown;

        internal static void Feed(TouchPhase phase, Vector2 position) { touchQueue.Enqueue((phase, position)); }
        internal static void Feed(KeyCode key) { keyQueue.Enqueue(key); }

        internal static void BeginFrame()
        {
            if (touchQueue.Count > 0)
            {
                var (phase, position) = touchQueue.Dequeue();
                current.Add(new Touch { fingerId = 0, position = position, phase = phase });
            }
            if (keyQueue.Count > 0) keyDown = keyQueue.Dequeue();
        }
        internal static void EndFrame() { current.Clear(); keyDown = KeyCode.None; }
        internal static void Reset() { touchQueue.Clear(); keyQueue.Clear(); EndFrame(); }

        public static int touchCount { get { return current.Count; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }
    }
}
