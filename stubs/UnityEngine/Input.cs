// Stand-in for the Unity engine (UnityEngine): Input, fed by the host (Engine.Touch / Engine.Key): one queued
// touch or key press is seen per frame, during the frame that takes it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static readonly Queue<(TouchPhase phase, Vector2 position)> touchQueue = new Queue<(TouchPhase, Vector2)>();
        static readonly Queue<KeyCode> keyQueue = new Queue<KeyCode>();
        static readonly List<Touch> current = new List<Touch>();
        static KeyCode keyDown;
        static Vector2 lastPosition;

        internal static void Feed(TouchPhase phase, Vector2 position) { touchQueue.Enqueue((phase, position)); }
        internal static void Feed(KeyCode key) { keyQueue.Enqueue(key); }

        internal static void BeginFrame()
        {
            if (touchQueue.Count > 0)
            {
                var (phase, position) = touchQueue.Dequeue();
                Vector2 delta = phase == TouchPhase.Began ? new Vector2(0f, 0f) : new Vector2(position.x - lastPosition.x, position.y - lastPosition.y);
                current.Add(new Touch { fingerId = 0, position = position, deltaPosition = delta, phase = phase, tapCount = 1 });
                lastPosition = position;
            }
            if (keyQueue.Count > 0) keyDown = keyQueue.Dequeue();
        }
        internal static void EndFrame() { current.Clear(); keyDown = KeyCode.None; }
        internal static void Reset() { touchQueue.Clear(); keyQueue.Clear(); EndFrame(); lastPosition = new Vector2(0f, 0f); }

        public static int touchCount { get { return current.Count; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static Touch[] touches { get { return current.ToArray(); } }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
    }
}
