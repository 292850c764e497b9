// Stand-in for the Unity engine (not the engine): the object model the scripts call, written from
// their calls. Objects, components and the transform hierarchy; the frame loop is in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    public class Object
    {
        [NonSerialized] string _name = "";
        [NonSerialized] internal bool destroyed;
        public HideFlags hideFlags;

        public virtual string name { get { return _name; } set { _name = value; } }

        // A destroyed object compares equal to null and is false, as in the engine.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!(bool)a && !(bool)b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original); }
        public static void Destroy(Object obj) { EngineHost.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object target) { ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true; }
        public static T FindObjectOfType<T>() where T : Object { return EngineHost.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, outOfScene, active = true;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool InScene { get { return !destroyed && !transform.root.gameObject.outOfScene; } }

        public void SetActive(bool value)
        {
            active = value;
            if (value) EngineHost.Wake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            EngineHost.Wake(this);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// A name containing '/' is matched whole against object names here, unlike Unity, which
        /// reads it as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return EngineHost.Live().FirstOrDefault(g => g.name == name); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return EngineHost.Live().FirstOrDefault(g => g.tag == tag); }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.Live().Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string t) { return gameObject.tag == t; }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it calls nothing, unlike Unity, where setting enabled
        /// runs OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                EngineHost.Call(this, methodName, null);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        [NonSerialized] Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return _parent; } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            if (_parent != null) _parent.children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays) { position = p; rotation = r; }
            EngineHost.Wake(gameObject);
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public void Translate(Vector3 translation) { position = position + rotation * translation; }
    }

    public sealed class Coroutine { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class SerializeField : Attribute { }
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
