// Stand-in for the Unity engine (not Unity's code): touches and keys, fed by the host each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public enum KeyCode { Space, Escape }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        private static readonly List<Touch> touches = new List<Touch>();
        private static Vector2 lastTapPosition;
        private static float lastTapTime = -1;
        private static int lastTapCount;

        // Host: the keys that go down and come up in the next frame.
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        // Unity's touch-as-mouse: the button comes up in the frame the first touch ends.
        public static bool GetMouseButtonUp(int button) => button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Ended;

        // Host: the fingers down for the next frame, in pixels from the bottom-left, one a finger.
        // A finger that was down and is not any more ends; quick taps at one spot count up.
        public static void SetFingers(params Vector2[] down)
        {
            List<Touch> previous = new List<Touch>(touches);
            touches.Clear();
            for (int i = 0; i < down.Length || i < previous.Count; i++)
            {
                bool was = i < previous.Count && previous[i].phase != TouchPhase.Ended;
                if (i < down.Length)
                {
                    Touch touch = new Touch { position = down[i] };
                    if (was)
                    {
                        touch.deltaPosition = down[i] - previous[i].position;
                        touch.phase = touch.deltaPosition.magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
                        touch.tapCount = previous[i].tapCount;
                    }
                    else
                    {
                        touch.phase = TouchPhase.Began;
                        bool again = i == 0 && Time.time - lastTapTime < 0.5f && Vector2.Distance(down[i], lastTapPosition) < 40;
                        touch.tapCount = again ? lastTapCount + 1 : 1;
                    }
                    touches.Add(touch);
                }
                else if (was)
                {
                    Touch touch = previous[i];
                    touch.phase = TouchPhase.Ended;
                    touch.deltaPosition = Vector2.zero;
                    touches.Add(touch);
                    if (i == 0)
                    {
                        lastTapPosition = touch.position;
                        lastTapTime = Time.time;
                        lastTapCount = touch.tapCount;
                    }
                }
            }
        }

        internal static void Reset()
        {
            touches.Clear();
            lastTapTime = -1;
            EndFrame();
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
        }
    }
}
