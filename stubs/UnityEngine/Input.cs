// Stand-in for Unity's engine: keys and touches, fed by the host instead of a device.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        private static readonly HashSet<string> held = new HashSet<string>();
        private static readonly HashSet<string> pressed = new HashSet<string>();
        private static readonly HashSet<string> released = new HashSet<string>();
        private static readonly List<Touch> touchList = new List<Touch>();

        public static Touch[] touches => touchList.ToArray();

        public static Touch GetTouch(int index) => touchList[index];

        public static bool GetKey(KeyCode key) => held.Contains(Name(key));

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(Name(key));

        public static bool GetKeyDown(string name) => pressed.Contains(name);

        public static bool GetKeyUp(string name) => released.Contains(name);

        private static string Name(KeyCode key) => key.ToString().ToLowerInvariant();

        /// <summary>
        /// The host's way in (not Unity's): a key by its name, such as "d" or "space".
        /// </summary>
        public static void PressKey(string name)
        {
            held.Add(name);
            pressed.Add(name);
        }

        public static void ReleaseKey(string name)
        {
            held.Remove(name);
            released.Add(name);
        }

        /// <summary>
        /// The host's way in (not Unity's): a finger touches the screen at a pixel.
        /// </summary>
        public static void BeginTouch(int fingerId, Vector2 position)
        {
            touchList.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began });
        }

        public static void EndTouch(int fingerId)
        {
            int i = touchList.FindIndex(t => t.fingerId == fingerId);
            if (i >= 0)
                touchList[i] = new Touch { fingerId = fingerId, position = touchList[i].position, phase = TouchPhase.Ended };
        }

        /// <summary>
        /// After a frame: keys are no longer new, a new touch stays, an ended one lifts.
        /// </summary>
        internal static void NextFrame()
        {
            pressed.Clear();
            released.Clear();
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touchList.Count; i++)
                touchList[i] = new Touch { fingerId = touchList[i].fingerId, position = touchList[i].position, phase = TouchPhase.Stationary };
        }

        internal static void Clear()
        {
            held.Clear();
            pressed.Clear();
            released.Clear();
            touchList.Clear();
        }
    }
}
