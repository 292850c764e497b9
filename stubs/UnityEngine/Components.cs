// Stand-in for the Unity engine (not the engine): the built-in components the scripts call,
// holding their state; no rendering, sound or collision detection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;

        // Acceleration: the torque, turned into world space, changes the angular velocity over one
        // physics step, held under maxAngularVelocity.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + (transform.rotation * torque) * EngineHost.FixedDeltaTime;
            float speed = angularVelocity.magnitude;
            if (speed > maxAngularVelocity) angularVelocity = angularVelocity * (maxAngularVelocity / speed);
        }

        public void ResetInertiaTensor() { }
    }

    public class Collider : Component { }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour { }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] Material[] instances;

        // The renderer's own copies, made on first use.
        public Material[] materials
        {
            get { return (instances ?? (instances = sharedMaterials.Select(m => new Material(m) { name = m.name + " (Instance)" }).ToArray())).ToArray(); }
        }

        public Material material { get { return materials[0]; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> properties = new Dictionary<int, object>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) : this(source.shader) { name = source.name; CopyPropertiesFromMaterial(source); }

        public Color color { get { return properties.TryGetValue(Shader.PropertyToID("_Color"), out object c) ? (Color)c : Color.white; } set { properties[Shader.PropertyToID("_Color")] = value; } }
        public void SetFloat(int nameID, float value) { properties[nameID] = value; }
        public float GetFloat(string name) { return properties.TryGetValue(Shader.PropertyToID(name), out object v) ? (float)v : 0; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            properties.Clear();
            foreach (KeyValuePair<int, object> p in mat.properties) properties[p.Key] = p.Value;
        }
    }

    // The built-in "Standard" shader, and the project's own shaders shipped as .shader files.
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name)
        {
            if (found.TryGetValue(name, out Shader s)) return s;
            bool exists = name == "Standard" || Directory.EnumerateFiles(AppContext.BaseDirectory, "*.shader", SearchOption.AllDirectories)
                .Any(f => Regex.Match(File.ReadAllText(f), "Shader\\s+\"([^\"]+)\"").Groups[1].Value == name);
            return exists ? found[name] = new Shader { name = name } : null;
        }

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
        public bool isFocused { get; private set; }
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5 }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta;
    }

    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers = new List<Entry>();

        public class TriggerEvent
        {
            readonly List<Action<BaseEventData>> listeners = new List<Action<BaseEventData>>();
            public void AddListener(Action<BaseEventData> call) { listeners.Add(call); }
            public void Invoke(BaseEventData data) { foreach (Action<BaseEventData> l in listeners) l(data); }
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
    }
}
