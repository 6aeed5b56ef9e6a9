// Stand-in for the Unity engine's core (UnityEngine): objects, components, the transform chain,
// the frame loop with coroutines and trigger messages, and Input. It is not the engine: it holds
// only what the scripts in src/ call, plus Engine, the part the example program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        /// <summary>A new object with the original's name and tag at the given pose; components are not copied.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unity would also copy every component and child of the original; this clone holds
            // only its own Transform.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here; Unity also sends OnDisable or OnEnable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake, and OnEnable if the object is active, inside AddComponent. This
            // stub never sends either message, so Start is the first call a script gets.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;
        readonly List<(IEnumerator routine, double time, int frame)> routines = new List<(IEnumerator, double, int)>();

        /// <summary>Runs the routine up to its first yield now, then on later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Only WaitForSeconds delays here, and any other yielded value resumes next frame.
                // Unity would instead wait for a yielded nested IEnumerator or Coroutine to
                // finish.
                float wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0;
                routines.Add((routine, Engine.time + wait, Engine.frame + 1));
            }
        }

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Members).Invoke(this, null));

        internal void RunCoroutines()
        {
            var waiting = routines.ToArray();
            routines.Clear();
            foreach (var r in waiting)
            {
                if (r.frame <= Engine.frame && r.time <= Engine.time + 1e-6) StartCoroutine(r.routine);
                else routines.Add(r);
            }
        }

        internal void Send(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method)) messages[key] = method = GetType().GetMethod(message, Members);
            method?.Invoke(this, args);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world pose.</summary>
        public void SetParent(Transform newParent)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    public static class Time
    {
        /// <summary>The frame step times timeScale.</summary>
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum KeyCode { A, D, E, F, R, S, W, UpArrow, DownArrow, LeftArrow, RightArrow, LeftShift, Escape, Equals, Minus }

    public static class Input
    {
        /// <summary>The keys held down; the engine reads them at the start of each frame.</summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => before.Contains(key) && !now.Contains(key);

        /// <summary>
        /// Any name other than Horizontal reads the vertical keys here; Unity throws for an axis
        /// name not set up in its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);

        static float Axis(KeyCode key, KeyCode arrow) => GetKey(key) || GetKey(arrow) ? 1 : 0;
    }

    /// <summary>The engine's own part: the scene's objects and the frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static int frame;
        internal static double time;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Empties the scene and starts time and input again.</summary>
        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            touching.Clear();
            Input.held.Clear();
            Input.NextFrame();
            Input.NextFrame();
            frame = 0;
            time = 0;
            Time.timeScale = 1;
        }

        /// <summary>One frame: triggers, Start, Update, coroutines, LateUpdate, then Destroy.</summary>
        public static void Frame(float step = 1 / 60f)
        {
            frame++;
            // The step is fixed at 1/60 unless one is passed, while Unity measures it from real
            // frame time.
            Time.deltaTime = step * Time.timeScale;
            Input.NextFrame();
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            SendTriggers(live.OfType<Collider>().Where(c => c.enabled).ToList());
            var scripts = live.OfType<MonoBehaviour>().ToList();
            foreach (var s in scripts.Where(s => s.enabled && !s.started))
            {
                s.started = true;
                s.Send("Start");
            }
            foreach (var s in scripts) if (s.enabled && s.started) s.Send("Update");
            foreach (var s in scripts) s.RunCoroutines();
            foreach (var s in scripts) if (s.enabled && s.started) s.Send("LateUpdate");
            foreach (var o in doomed) Remove(o);
            doomed.Clear();
            time += Time.deltaTime;
        }

        static void SendTriggers(List<Collider> colliders)
        {
            var overlapping = new HashSet<(Collider, Collider)>();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
                foreach (var other in colliders)
                    if (other.gameObject != trigger.gameObject && Vector3.Distance(trigger.transform.position, other.transform.position) <= trigger.radius + other.radius)
                        overlapping.Add((trigger, other));
            // Messages go only to the trigger's own object and need no Rigidbody. Unity sends them
            // to both objects and requires a Rigidbody on one of them.
            foreach (var (trigger, other) in overlapping.Except(touching)) Broadcast(trigger, "OnTriggerEnter", other);
            foreach (var (trigger, other) in touching.Except(overlapping)) Broadcast(trigger, "OnTriggerExit", other);
            touching = overlapping;
        }

        static void Broadcast(Component on, string message, Collider other)
        {
            foreach (var s in on.gameObject.components.OfType<MonoBehaviour>().ToList()) s.Send(message, other);
        }

        static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component) component.gameObject.components.Remove(component);
            if (!(obj is GameObject gameObject)) return;
            objects.Remove(gameObject);
            while (gameObject.transform.childCount > 0) Remove(gameObject.transform.GetChild(0).gameObject);
            gameObject.transform.parent = null;
        }
    }
}
