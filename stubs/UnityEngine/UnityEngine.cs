// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// only the members the theme's scripts call, behaving as Unity does as far as the theme needs,
// and the little the host needs beside them (Engine.Frame, Engine.Clear, Input.Tap, GameObject.AsPrefab,
// PlayerPrefs.Open, AudioSource.Playing). No physics, rendering, rotation maths or UI layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Only a GameObject can be copied here, and the copy keeps the original's name, whereas
        /// Unity copies any Object and adds "(Clone)" to the name.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return ((GameObject)original).Clone(null);
        }

        /// <summary>
        /// Only a GameObject is destroyed, at the end of the current Engine.Frame; destroying a
        /// component does nothing here, while Unity removes it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject)
            {
                Engine.doomed.Add((GameObject)obj);
            }
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = GameObject.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            Array result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool isPrefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        private GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;

        // The host keeps this object out of the scene, as a prefab asset that Instantiate and Resources.Load take.
        public GameObject AsPrefab()
        {
            isPrefab = true;
            return this;
        }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// The new behaviour's Awake waits for the next Engine.Frame, whereas Unity calls it at
        /// once when the object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return Live().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Live().FirstOrDefault(g => g.tag == tag);
        }

        internal static List<GameObject> Live()
        {
            return all.Where(g => g.activeInHierarchy && !g.root.isPrefab).ToList();
        }

        internal static Object Load(string name)
        {
            return all.FirstOrDefault(g => g.isPrefab && g.name == name);
        }

        /// <summary>
        /// Components are copied member by member, so their references to other objects still point
        /// into the original. Unity's Instantiate repoints references within the copied hierarchy
        /// at the copies.
        /// </summary>
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;
            copy.transform.Attach(parent);
            foreach (Component component in components.Skip(1))
            {
                copy.components.Add(component.Copy(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyNow();
            }
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>().Where(b => b.awoken))
            {
                Engine.Send(behaviour, "OnDisable");
                Engine.Send(behaviour, "OnDestroy");
            }
            transform.Attach(null);
            all.Remove(this);
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        internal virtual Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Routine { owner = this, steps = routine });
        }
    }

    // The engine's frame, run by the host.
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal int frame;
            internal float wake;
        }

        private static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        private static int frame;

        public static void Frame()
        {
            frame++;
            foreach (MonoBehaviour behaviour in Behaviours(GameObject.Live()).Where(b => !b.awoken))
            {
                if (Active(behaviour))
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours(GameObject.Live()).Where(b => b.awoken && !b.started))
            {
                if (Active(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Run(GameObject.Live(), "Update");
            Run(GameObject.Live(), "OnGUI");
            Camera main = Camera.main;
            if (main)
            {
                Run(new List<GameObject> { main.gameObject }, "OnPreRender");
                Run(new List<GameObject> { main.gameObject }, "OnPostRender");
            }
            foreach (Routine routine in routines.ToList())
            {
                // A coroutine on an inactive object waits here and resumes once its object is
                // active again, whereas Unity stops the coroutines of a deactivated object.
                if (routine.frame < frame && Time.time >= routine.wake && routine.owner.gameObject.activeInHierarchy)
                {
                    Resume(routine);
                }
            }
            doomed.ToList().ForEach(g => g.DestroyNow());
            doomed.Clear();
            Time.time += Time.deltaTime;
            Input.buttonDown = false;
        }

        // Drops every object at once, for a new scene.
        public static void Clear()
        {
            GameObject.all.Where(g => g.transform.parent == null).ToList().ForEach(g => g.DestroyNow());
            routines.Clear();
            doomed.Clear();
            Input.buttonDown = false;
        }

        private static List<MonoBehaviour> Behaviours(List<GameObject> objects)
        {
            return objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
        }

        private static bool Active(MonoBehaviour behaviour)
        {
            return behaviour.gameObject.activeInHierarchy && !behaviour.destroyed;
        }

        // The message to the started behaviours of these objects that are still active.
        private static void Run(List<GameObject> objects, string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours(objects).Where(b => b.started && Active(b)))
            {
                Send(behaviour, message);
            }
        }

        internal static void Send(MonoBehaviour behaviour, string message)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            behaviour.GetType().GetMethod(message, flags, null, Type.EmptyTypes, null)?.Invoke(behaviour, null);
        }

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (routine.steps.MoveNext())
            {
                WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
                routine.frame = frame;
                routine.wake = wait == null ? 0 : Time.time + wait.seconds;
                routines.Add(routine);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount => children.Count;
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEulerAngles); }
            set { localEulerAngles = value.eulerAngles; }
        }

        /// <summary>
        /// Rotation plays no part here, whereas Unity's Transform also turns the local position by
        /// its parents' rotations.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                Vector3 offset = parent == null ? value : value - parent.position;
                Vector3 scale = parent == null ? Vector3.one : parent.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform value)
        {
            Vector3 world = position;
            Attach(value);
            position = world;
        }

        internal void Attach(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public static Color black => new Color { a = 1 };

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed step of 1/30 s, so 30 frames make one second of Time.time; Unity measures each
        /// frame.
        /// </summary>
        public static float deltaTime => 1.0f / 30;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static float dpi = 320;
    }

    public enum DeviceOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        FaceUp,
        FaceDown
    }

    public static class Input
    {
        internal static bool buttonDown;

        public static Vector3 mousePosition { get; private set; }
        public static DeviceOrientation deviceOrientation { get; set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;

        // The host touches the screen at pixel x, y for the next frame.
        public static void Tap(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            buttonDown = true;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values = new Dictionary<string, int>();
        private static string file;

        // The host keeps the prefs in this file between runs.
        public static void Open(string path)
        {
            file = path;
            values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null)
            {
                // Every SetInt writes the file at once, whereas Unity saves prefs on Save or on
                // quitting.
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            }
        }

        /// <summary>
        /// Clears only memory and leaves an opened file as it is, whereas Unity removes the stored
        /// prefs.
        /// </summary>
        public static void DeleteAll() => values.Clear();
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        Android = 11
    }

    public static class Application
    {
        public static event Action quitting;

        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>
        /// Only raises quitting and the process keeps running, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public class Camera : Component
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class Resources
    {
        /// <summary>
        /// Looks up a prefab by object name, not by a path under a Resources folder as Unity does.
        /// </summary>
        public static Object Load(string path) => GameObject.Load(path);
    }

    // A blank placeholder for a sound: a name and a length in seconds.
    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Component
    {
        private readonly List<(AudioClip clip, float end, bool shot)> voices = new List<(AudioClip, float, bool)>();
        public float volume = 1;
        public float pitch = 1;
        public AudioClip clip;

        // What the speaker sounds now, for the host to hear.
        public IEnumerable<AudioClip> Playing => voices.Where(v => v.end > Time.time).Select(v => v.clip);
        public bool isPlaying => Playing.Any();

        public void Play()
        {
            voices.RemoveAll(v => !v.shot);
            // Pitch does not change a voice's end time, whereas in Unity a higher pitch plays a
            // clip faster.
            voices.Add((clip, Time.time + clip.length, false));
        }

        public void PlayOneShot(AudioClip clip) => voices.Add((clip, Time.time + clip.length, true));

        public void Stop() => voices.Clear();
    }

    public class GUIText : Component
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ToList().ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();

        internal override Component Copy(GameObject owner)
        {
            Button copy = (Button)base.Copy(owner);
            copy.onClick = new Events.UnityEvent();
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
