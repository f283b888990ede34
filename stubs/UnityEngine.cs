// Stand-in for the Unity engine, Unity UI and TextMeshPro, which can't be had outside Unity.
// It holds only the members that the game calls, working on a plain scene kept in memory:
// no rendering, and a collider is a sphere. EngineHost (not Unity API) does the Unity player's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new(0, 0, 0, 1);
        internal Quaternion inverse => new(-x, -y, -z, w);

        static Quaternion Axis(float degrees, float ax, float ay, float az)
        {
            float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
            return new(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        // Rotates about z, then x, then y, as Unity does.
        public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * q.inverse;
            return new(r.x, r.y, r.z);
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new(0, 1, 0, 1);
        public static Color white => new(1, 1, 1, 1);
    }

    public class Object
    {
        internal virtual bool destroyed => false;

        static bool IsNull(Object o) => o is null || o.destroyed;

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Transform parent) => EngineHost.Wake(Clone(original, parent));

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject go = Clone(original, parent);
            go.transform.position = position;
            go.transform.rotation = rotation;
            return EngineHost.Wake(go);
        }

        // Copies the whole hierarchy; fields that point inside the original point at the copy's counterparts.
        static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject go = original.CloneTree(map, parent);
            go.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
                        f.SetValue(c, copy);
            return go;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(GameObject go) => EngineHost.destroying.Add(go);
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        internal List<Component> components = new();
        internal bool prefab, removed;
        bool active = true;

        // Of the types, only a Transform type is taken: it replaces the plain Transform (a RectTransform for UI).
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type t = types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)Attach((Component)Activator.CreateInstance(t));
            EngineHost.objects.Add(this);
        }

        internal override bool destroyed => removed;
        internal bool inScene => !removed && !Root().prefab;
        GameObject Root() => transform.parentT is null ? this : transform.parentT.gameObject.Root();

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Attach(new T());
            if (c is MonoBehaviour b)
            {
                EngineHost.behaviours.Add(b);
                // Before Load this wakes nothing, because Wake returns while the scene is
                // unloaded. Unity instead runs Awake during AddComponent.
                EngineHost.Wake(b);
            }
            return c;
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Inactive objects are searched too, unlike Unity, whose default leaves out components on
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
        // Itself first, then its descendants depth first.
        public T[] GetComponentsInChildren<T>() where T : class => Hierarchy().SelectMany(g => g.components.OfType<T>()).ToArray();
        internal IEnumerable<GameObject> Hierarchy() => transform.children.SelectMany(c => c.gameObject.Hierarchy()).Prepend(this);

        public static GameObject Find(string name) => EngineHost.objects.FirstOrDefault(g => g.name == name && g.inScene && g.activeInHierarchy);

        // Calls the method, public or private, on each of its behaviours that has it.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value is null ? Array.Empty<object>() : new[] { value });
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(name) { tag = tag, active = active };
            map[this] = go;
            go.components.Clear();
            foreach (Component c in components)
            {
                Component copy = c.Copy();
                map[c] = go.Attach(copy);
                if (copy is MonoBehaviour b) EngineHost.behaviours.Add(b);
            }
            go.transform = (Transform)go.components[0];
            go.transform.parent = parent;
            foreach (Transform child in transform.children) child.gameObject.CloneTree(map, go.transform);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool destroyed => gameObject.removed;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parentT?.GetComponentInParent<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new();
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new(1, 1, 1);

        // Setting the parent keeps the local position and rotation.
        public Transform parent
        {
            get => parentT;
            // Unity's parent setter keeps the world position instead.
            set
            {
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + parentT.rotation * localPosition;
            set => localPosition = parentT is null ? value : parentT.rotation.inverse * (value - parentT.position);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : parentT.rotation.inverse * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public int childCount => children.Count;

        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d == Vector3.zero) return;
            float toDegrees = 180 / MathF.PI;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * toDegrees, MathF.Atan2(d.x, d.z) * toDegrees, 0);
        }

        internal override Component Copy()
        {
            var t = (Transform)base.Copy();
            t.parentT = null;
            t.children = new();
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta, pivot, anchoredPosition;

        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            sizeDelta = axis == Axis.Horizontal ? new(size, sizeDelta.y) : new(sizeDelta.x, size);
    }

    public static class RectTransformUtility
    {
        // For a screen-space overlay canvas: the point less the rect's position.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = new(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
            return true;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;
        internal List<IEnumerator> routines = new();

        internal object Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?
                .Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

        // Runs to the first yield now, the rest in the frames after.
        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Call(methodName);
            if (routine.MoveNext()) routines.Add(routine);
        }

        internal override Component Copy()
        {
            var b = (MonoBehaviour)base.Copy();
            b.awake = b.started = false;
            b.routines = new();
            return b;
        }
    }

    public class WaitForSeconds
    {
        internal float left;
        public WaitForSeconds(float seconds) => left = seconds;
    }

    public class Collider : Component
    {
        public float radius = 1;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The position is set at once. Unity applies MovePosition at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Camera : Component { }

    public class Animator : Component
    {
        Dictionary<string, float> values = new(), times = new();
        Dictionary<string, (float length, (float time, string method)[] events)> clips = new();

        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.GetValueOrDefault(name);

        // Not Unity API: the scene sets up a parameter's looping clip and the events it sends.
        public void AddClip(string parameter, float length, params (float time, string method)[] events) => clips[parameter] = (length, events);

        // The clip runs while its parameter is above 0, at that speed, and starts again from 0 once it is 0.
        internal void Tick(float deltaTime)
        {
            foreach (var (parameter, (length, events)) in clips)
            {
                float speed = GetFloat(parameter), from = times.GetValueOrDefault(parameter), to = from + deltaTime * speed;
                times[parameter] = speed > 0 ? to % length : 0;
                if (speed <= 0) continue;
                foreach (var e in events)
                    if (from < e.time && e.time <= to || e.time <= to - length)
                        gameObject.SendMessage(e.method);
            }
        }

        internal override Component Copy()
        {
            var a = (Animator)base.Copy();
            a.values = new(values);
            a.times = new();
            return a;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public enum KeyCode { Space }

    public static class Input
    {
        // A phone has no keyboard.
        public static bool GetKey(KeyCode key) => false;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static string persistentDataPath = ".";
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new() { IncludeFields = true };
        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility leaves out.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>
    /// Not Unity API: the Unity player's part. The host builds the scene and sets its fields, then
    /// loads it, and ticks its frames.
    /// </summary>
    public static class EngineHost
    {
        internal static List<GameObject> objects = new(), destroying = new();
        internal static List<MonoBehaviour> behaviours = new();
        static HashSet<(Collider, Collider)> contacts = new();
        static bool loaded;

        // Starts a fresh, empty scene.
        public static void Reset()
        {
            objects.Clear();
            destroying.Clear();
            behaviours.Clear();
            contacts.Clear();
            loaded = false;
            Time.timeScale = 1;
        }

        // An object kept out of the scene, with all below it, until it is instantiated.
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        // Wakes each behaviour in the order they were added, then starts them.
        public static void Load()
        {
            loaded = true;
            foreach (MonoBehaviour b in behaviours.ToList()) Wake(b);
            foreach (MonoBehaviour b in behaviours.ToList()) Begin(b);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!loaded || b.awake || !b.gameObject.inScene) return;
            b.awake = true;
            b.Call("Awake");
        }

        internal static GameObject Wake(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>()) Wake(b);
            return go;
        }

        static bool Live(Component c) => c.gameObject.inScene && c.gameObject.activeInHierarchy;

        static void Begin(MonoBehaviour b)
        {
            if (b.started || !Live(b)) return;
            b.started = true;
            b.Call("Start");
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && Live(b)) b.Call(method);
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            foreach (MonoBehaviour b in behaviours.ToList()) Begin(b);
            Each("FixedUpdate");
            Touch();
            Each("Update");
            foreach (MonoBehaviour b in behaviours.ToList().Where(Live))
                foreach (IEnumerator r in b.routines.ToList())
                    if (!(r.Current is WaitForSeconds w && (w.left -= Time.deltaTime) > 0) && !r.MoveNext())
                        b.routines.Remove(r);
            foreach (GameObject g in objects.ToList().Where(g => g.inScene && g.activeInHierarchy))
                g.GetComponent<Animator>()?.Tick(Time.deltaTime);
            Each("LateUpdate");
            foreach (GameObject g in destroying)
            {
                foreach (GameObject d in g.Hierarchy()) d.removed = true;
                g.transform.parent = null;
            }
            destroying.Clear();
            objects.RemoveAll(g => g.removed);
            behaviours.RemoveAll(b => b.gameObject.removed);
        }

        // OnTriggerEnter goes to both objects when two active colliders come to overlap.
        static void Touch()
        {
            var colliders = objects.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Any two overlapping active colliders trigger here. Unity requires one of them to be
            // a trigger and a Rigidbody to be involved.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Vector3.Distance(colliders[i].transform.position, colliders[j].transform.position) <= colliders[i].radius + colliders[j].radius)
                        now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now.Except(contacts).ToList())
            {
                a.gameObject.SendMessage("OnTriggerEnter", b);
                b.gameObject.SendMessage("OnTriggerEnter", a);
            }
            contacts = now;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Dropdown : Component
    {
        public int value;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new();

        internal override Component Copy()
        {
            var b = (Button)base.Copy();
            b.onClick = new();
            return b;
        }

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ForEach(call => call());
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
