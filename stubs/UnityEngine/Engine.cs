// A plain stand-in for the Unity engine: input, time, screen, application, the immediate-mode GUI
// and the frame with its plain physics, which the host drives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum KeyCode {
        Space,
        Escape,
        Home
    }

    public enum TouchPhase {
        Began,
        Stationary,
        Ended
    }

    public struct Touch {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// The host sets the pointer, the button, the keys and the touches; the frame clears what
    /// happened only in it.
    /// </summary>
    public static class Input {
        public static Vector3 mousePosition;
        public static bool mouseHeld, mouseUp;
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];
        public static int touchCount {
            get { return touches.Length; }
        }
        public static Touch GetTouch(int index) {
            return touches[index];
        }
        public static bool GetMouseButtonUp(int button) {
            return mouseUp;
        }
        public static bool GetKey(KeyCode key) {
            return keys.Contains(key);
        }
        public static bool GetKeyUp(KeyCode key) {
            return keysUp.Contains(key);
        }
    }

    public static class Time {
        public static float deltaTime = 0.02f;
    }

    public static class Screen {
        public static int width = 720, height = 540;
    }

    public enum RuntimePlatform {
        LinuxPlayer,
        Android
    }

    public static class Application {
        public static RuntimePlatform platform;
        public static bool hasQuit;
        public static void Quit() {
            hasQuit = true;
        }
        /// <summary>
        /// Drops every object not kept and has the host build the level, at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index) {
            Engine.levelToLoad = index;
        }
    }

    public enum ScaleMode {
        ScaleToFit
    }

    /// <summary>
    /// Records what it draws in this frame; Button is true in the frame that the mouse button is
    /// released inside its rect, RepeatButton while the button is held inside it.
    /// </summary>
    public static class GUI {
        public static GUISkin skin;
        public static Matrix4x4 matrix = Matrix4x4.Scale(new Vector3(1, 1, 1));
        public static readonly List<string> drawn = new List<string>();
        public static void Label(Rect position, string text, string style) {
            drawn.Add(("label " + style + " " + text).Trim());
        }
        public static bool Button(Rect position, string text, string style) {
            drawn.Add("button " + style);
            return Input.mouseUp && UnderPointer(position);
        }
        public static bool RepeatButton(Rect position, string text, string style) {
            drawn.Add("button " + style);
            return Input.mouseHeld && UnderPointer(position);
        }
        public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode, bool alphaBlend,
                                       float imageAspect) {
            drawn.Add("texture " + image.name);
        }
        static bool UnderPointer(Rect position) {
            Vector3 m = Input.mousePosition;
            return position.Contains(new Vector2(m.x / matrix.m00, (Screen.height - m.y) / matrix.m11));
        }
    }

    /// <summary>
    /// The live scene and its frame, which the host runs.
    /// </summary>
    public static class Engine {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static Action<int> buildLevel;
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static int levelToLoad = -1;
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();

        public static void Frame() {
            List<MonoBehaviour> fresh = Behaviours().Where(awoken.Add).ToList();
            Send(fresh, "Awake");
            Send(fresh, "Start");
            Physics();
            Send(Behaviours(), "Update");
            GUI.drawn.Clear();
            Send(Behaviours(), "OnGUI");
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (levelToLoad >= 0) {
                int level = levelToLoad;
                levelToLoad = -1;
                objects.RemoveAll(o => !o.kept);
                buildLevel(level);
            }
            Input.mouseUp = false;
            Input.keysUp.Clear();
            Input.touches = Array.FindAll(Input.touches, t => t.phase != TouchPhase.Ended);
            for (int i = 0; i < Input.touches.Length; i++) {
                Input.touches[i].phase = TouchPhase.Stationary;
            }
        }

        static List<MonoBehaviour> Behaviours() {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        static void Send(List<MonoBehaviour> behaviours, string message) {
            foreach (MonoBehaviour b in behaviours) {
                b.GetType().GetMethod(message, Type.EmptyTypes)?.Invoke(b, null);
            }
        }

        /// <summary>
        /// Gravity moves each free body until it rests at y = 0; a moving body that comes within 1
        /// unit of a resting one hands it its velocity.
        /// </summary>
        static void Physics() {
            List<Rigidbody> bodies = objects.Select(o => o.rigidbody)
                                     .Where(b => b != null && !b.isKinematic && b.transform.parent == null).ToList();
            foreach (Rigidbody body in bodies) {
                if (body.IsSleeping()) {
                    continue;
                }
                Vector3 from = body.transform.position;
                Vector3 velocity = body.velocity + new Vector3(0, -9.81f * Time.deltaTime, 0);
                Vector3 to = from + velocity * Time.deltaTime;
                body.velocity = velocity;
                if (to.y <= 0) {
                    to.y = 0;
                    body.velocity = Vector3.zero;
                }
                body.transform.position = to;
                foreach (Rigidbody other in bodies) {
                    Vector3 at = other.transform.position;
                    if (other != body && other.IsSleeping() && (at - from).magnitude > 1 && (at - to).magnitude <= 1) {
                        other.velocity = velocity;
                    }
                }
            }
        }
    }
}
