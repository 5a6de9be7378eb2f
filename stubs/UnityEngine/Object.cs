// Stand-in for the Unity engine (not Unity's code): objects, components and the scene's lookups,
// written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, an object that has been destroyed compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be cloned here: passing a component throws
            // InvalidCastException. Unity's Instantiate also accepts a component, clones that
            // component's whole GameObject and returns the copied component.
            GameObject prefab = (GameObject)(Object)original;
            GameObject copy = new GameObject(prefab.name + "(Clone)", false) { tag = prefab.tag, layer = prefab.layer, activeSelf = prefab.activeSelf };
            foreach (Component c in prefab.components)
            {
                Component clone = c.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Enter(copy);
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool awoken;

        /// <summary>
        /// Any string can be set here. In Unity, setting a tag that is not defined in the Tag
        /// Manager throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        // A new object enters the scene that is loaded or being built.
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool enter)
        {
            this.name = name;
            if (enter)
            {
                AddComponent<Transform>();
                Engine.Enter(this);
            }
        }

        // Host: an asset outside the scene, as the editor's prefab; no Find sees it.
        public static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name, false);
            prefab.AddComponent<Transform>();
            return prefab;
        }

        public Transform transform => GetComponent<Transform>();

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && !destroyed && Engine.scene.Contains(this);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && Engine.scene.Contains(this))
                Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (awoken && activeSelf)
                Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        // This stand-in has no child objects: the object itself is the whole hierarchy.
        public T GetComponentInChildren<T>() where T : class => GetComponent<T>();

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);

        /// <summary>
        /// A tag that is not defined gives null here, and an empty array from the method below,
        /// unlike Unity, where both throw.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        internal bool Live => !destroyed && gameObject.activeInHierarchy;

        internal virtual Component Copy() => (Component)MemberwiseClone();

        // The engine's own work for a frame (clocks).
        internal virtual void Tick(float deltaTime) { }

        internal virtual void OnAwake() { }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class Coroutine { }

    public sealed class Transform : Component
    {
        private Vector3 euler, local;
        private Transform parentTransform;

        public Quaternion rotation = Quaternion.identity;

        // With a parent, the object keeps its place relative to the parent's position and rotation.
        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + parentTransform.rotation * local;
            set => local = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        // As in Unity, an object given a parent stays where it stands.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 stands = position;
                parentTransform = value;
                position = stands;
            }
        }

        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 localEulerAngles
        {
            get => euler;
            // In Unity, localEulerAngles is relative to the parent and reads back whatever the
            // rotation now is. Here it writes rotation directly, ignoring any parent, and a later
            // assignment to rotation leaves it unchanged.
            set { euler = value; rotation = Quaternion.Euler(value); }
        }
    }
}
