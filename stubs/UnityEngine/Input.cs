// Stands in for the Unity engine: input, fed by the host (none by default).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // The host's presses: each the points the pointer is held at, a frame each, then released.
        private static readonly Queue<Vector2[]> pendingPresses = new Queue<Vector2[]>();
        private static Vector2[] press;
        private static int pressPoint;
        private static readonly Queue<KeyCode> pendingKeys = new Queue<KeyCode>();

        private static Vector3 pointer;
        private static bool mouseHeld;
        private static bool mouseDown;
        private static bool mouseUp;

        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        private static GameObject mouseOverObject;
        private static GameObject mouseDownObject;

        // The host presses the mouse at this screen point for one frame and releases it the next.
        public static void HostTap(Vector2 screenPoint)
        {
            pendingPresses.Enqueue(new[] { screenPoint });
        }

        // The host presses the mouse at one screen point, moves it held to the other the next frame and
        // releases it there the frame after.
        public static void HostDrag(Vector2 from, Vector2 to)
        {
            pendingPresses.Enqueue(new[] { from, to });
        }

        // The host holds this key down for one frame.
        public static void HostKey(KeyCode key)
        {
            pendingKeys.Enqueue(key);
        }

        public static Vector3 mousePosition
        {
            get { return pointer; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        // Makes the next queued host input current; the frame driver calls it at the start of a frame.
        internal static void BeginFrame()
        {
            mouseDown = false;
            mouseUp = false;
            if (mouseHeld && pressPoint < press.Length)
            {
                pointer = press[pressPoint++];
            }
            else if (mouseHeld)
            {
                mouseHeld = false;
                mouseUp = true;
            }
            else if (pendingPresses.Count > 0)
            {
                press = pendingPresses.Dequeue();
                pointer = press[0];
                pressPoint = 1;
                mouseHeld = true;
                mouseDown = true;
            }

            // A key pressed last frame is released this frame, before the next one goes down.
            bool keyReleasing = keysDown.Count > 0;
            keysDown.Clear();
            if (!keyReleasing && pendingKeys.Count > 0)
            {
                keysDown.Add(pendingKeys.Dequeue());
            }
        }

        // Sends the OnMouse* messages to the collider under the pointer, as Unity does for a touch:
        // the pointer is over something only while pressed and on its release frame.
        internal static void SendMouseMessages()
        {
            GameObject hit = null;
            if (mouseHeld || mouseUp)
            {
                hit = ObjectUnderPointer();
            }

            if (mouseDown)
            {
                mouseDownObject = hit;
                if (hit != null)
                {
                    hit.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (mouseUp)
            {
                if (mouseDownObject != null)
                {
                    if (mouseDownObject == hit)
                    {
                        mouseDownObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
                    }
                    mouseDownObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                }
                mouseDownObject = null;
            }
            else if (mouseHeld && mouseDownObject != null)
            {
                mouseDownObject.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            }

            if (hit != null && hit == mouseOverObject)
            {
                hit.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (mouseOverObject != null)
            {
                mouseOverObject.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
            }
            mouseOverObject = hit;
            if (hit != null)
            {
                hit.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
                hit.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
            }
        }

        // The front-most collider (lowest z) under the pointer, through the main camera.
        private static GameObject ObjectUnderPointer()
        {
            Camera cam = Camera.main;
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(pointer) : pointer;
            Collider2D best = null;
            foreach (Collider2D c in Physics2D.OverlapPointAll(world))
            {
                if (best == null || c.transform.position.z < best.transform.position.z)
                {
                    best = c;
                }
            }
            return best != null ? best.gameObject : null;
        }

        // Forgets all host input and pointer state.
        internal static void Reset()
        {
            pendingPresses.Clear();
            pendingKeys.Clear();
            pointer = Vector3.zero;
            mouseHeld = false;
            mouseDown = false;
            mouseUp = false;
            keysDown.Clear();
            mouseOverObject = null;
            mouseDownObject = null;
        }
    }
}
