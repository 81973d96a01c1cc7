// A plain stand-in for the Unity engine: its objects, components, transforms and bodies, with only
// the members that the game's scripts and its host use.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        public string name;
        /// <summary>
        /// Only a GameObject can be passed here and its child objects are not copied, unlike Unity,
        /// which also clones a lone component and copies the whole hierarchy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject source = (GameObject) original;
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            foreach (Component c in source.components) {
                if (!(c is Transform)) {
                    copy.Add(c.Copy());
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
        /// <summary>
        /// Takes the object out of the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            Engine.destroyed.Add((GameObject) obj);
        }
        public static void DontDestroyOnLoad(Object target) {
            ((GameObject) target).kept = true;
        }
    }

    public class GameObject : Object {
        public string tag;
        public Transform transform;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// A new object joins the live scene at once.
        /// </summary>
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public Rigidbody rigidbody {
            get { return GetComponent<Rigidbody>(); }
        }
        public T AddComponent<T>() where T : Component, new() {
            return (T) Add(new T());
        }
        internal Component Add(Component c) {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() where T : Component {
            return (T) GetComponent(typeof(T));
        }
        public Component GetComponent(Type type) {
            return components.Find(type.IsInstanceOfType);
        }
        public static GameObject Find(string name) {
            return Engine.objects.Find(o => o.name == name);
        }
        /// <summary>
        /// Any tag string is accepted here and no match gives null, unlike Unity, which throws for
        /// a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) {
            return Engine.objects.Find(o => o.tag == tag);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.objects.FindAll(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform {
            get { return gameObject.transform; }
        }
        public Rigidbody rigidbody {
            get { return gameObject.rigidbody; }
        }
        internal Component Copy() {
            return (Component) MemberwiseClone();
        }
    }

    public class Behaviour : Component {
    }

    public class MonoBehaviour : Behaviour {
    }

    /// <summary>
    /// Keeps its place relative to its parent, so that a child turns and moves with it.
    /// </summary>
    public class Transform : Component {
        private Vector3 localPosition;
        private Quaternion localRotation = Quaternion.identity;
        private Transform parentTransform;
        public Vector3 position {
            get {
                return parentTransform == null ? localPosition
                       : parentTransform.position + parentTransform.rotation * localPosition;
            }
            set {
                localPosition = parentTransform == null ? value
                                : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
            }
        }
        public Quaternion rotation {
            get {
                return parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            }
            set {
                localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
            }
        }
        /// <summary>
        /// A child keeps its world place when it is parented or let go.
        /// </summary>
        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform = value;
                position = p;
                rotation = r;
            }
        }
        public void Translate(float x, float y, float z) {
            position = position + rotation * new Vector3(x, y, z);
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public enum ForceMode {
        Impulse
    }

    public class Rigidbody : Component {
        public bool isKinematic;
        public float mass = 1;
        public Vector3 velocity;
        /// <summary>
        /// A body sleeps here only when it is still and at or below y = 0, unlike Unity, which
        /// sleeps a body at any height once its energy stays below the sleep threshold.
        /// </summary>
        public bool IsSleeping() {
            return velocity.magnitude == 0 && transform.position.y <= 0;
        }
        public void AddRelativeForce(float x, float y, float z, ForceMode mode) {
            velocity = velocity + transform.rotation * new Vector3(x, y, z) * (1 / mass);
        }
    }

    public class Collider : Component {
    }

    public class Camera : Behaviour {
        public float depth;
    }

    public class TrailRenderer : Component {
        public float time;
    }

    public class Texture2D : Object {
    }

    public class GUISkin : Object {
    }
}
