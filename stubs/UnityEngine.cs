// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement,
// UnityEngine.EventSystems): only the members that the game's scripts and the example host use.
// There is no renderer, physics or device; Engine.Frame is the player loop, run by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static object Live(Object o) => o is null || o.destroyed ? null : o;
        public static bool operator ==(Object a, Object b) => Live(a) == Live(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Removes the object and its children at once, and the cast makes a component throw.
        /// Unity's Destroy also takes components, and destroys only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).Remove();
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }
        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake();
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake();
            return component;
        }
        internal void Remove()
        {
            destroyed = true;
            all.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.parent?.children.Remove(transform);
            transform.children.ToList().ForEach(t => t.gameObject.Remove());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add((this, methodName, Engine.time + time, Engine.frameCount));
        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        public static void print(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// The player loop. A frame applies a pending scene load, runs Start and then Update on the live
    /// scripts, advances the scaled clock, fires the Invokes that are due, and applies a load asked
    /// for meanwhile, so the next frame starts in the new scene.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<(MonoBehaviour target, string method, double at, int frame)> invokes = new();
        internal static double time;
        internal static int frameCount;
        internal static bool building;

        public static IEnumerable<GameObject> Roots => GameObject.all.Where(g => g.transform.parent == null);

        static List<MonoBehaviour> Scripts() => GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void Wake()
        {
            if (building) return;
            foreach (var b in Scripts())
                if (Live(b) && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
        }

        public static void Frame(float deltaTime)
        {
            SceneManagement.SceneManager.LoadPending();
            frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            foreach (var b in Scripts())
                if (Live(b) && b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in Scripts())
                if (Live(b) && b.enabled && b.started) Call(b, "Update");
            time += Time.deltaTime;
            foreach (var i in invokes.ToList())
                if (Time.timeScale > 0 && i.frame < frameCount && i.at <= time && invokes.Remove(i) && !i.target.destroyed)
                    Call(i.target, i.method);
            SceneManagement.SceneManager.LoadPending();
        }

        static void Call(MonoBehaviour b, string method)
        {
            try { b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field, so moving a parent leaves its children in place. Unity's position is
        /// world space, derived through parents.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A null parent throws here, and the old parent keeps this child listed. Unity accepts
        /// null to unparent, and moves the child out of the old parent.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
        }
        /// <summary>
        /// The angles just add, with no wrap into 0–360. Unity composes rotations as quaternions.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation.eulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    public class AudioSource : Behaviour { }
    public class Sprite : Object { }
    public class AsyncOperation { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 ClampMagnitude(Vector2 vector, float maxLength) =>
            vector.magnitude > maxLength ? vector / vector.magnitude * maxLength : vector;
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>Holds Euler angles in degrees; no quaternion maths.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public override string ToString() => eulerAngles.ToString();
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class PlayerPrefs
    {
        /// <summary>The stand-in's store, in memory for the run; the host prints it.</summary>
        public static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting and nothing closes, whereas a Unity player then exits.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
        /// <summary>
        /// Prints the link, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>No Android device here: CallStatic writes the method and its arguments.</summary>
    public class AndroidJavaObject
    {
        public void CallStatic(string methodName, params object[] args) => Console.WriteLine(methodName + " " + string.Join(" ", args));
        /// <summary>
        /// Ignores fieldName and returns a new T, where Unity reads the Java static field.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : new() => new T();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored, where Unity binds to that Java class.
        /// </summary>
        public AndroidJavaClass(string className) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The build list, and what builds a scene by name: the host sets both.</summary>
        public static string[] buildList = new string[0];
        public static Action<string> builder;
        static string active, pending;

        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(int sceneBuildIndex) => pending = buildList[sceneBuildIndex];
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null) return;
            active = pending;
            pending = null;
            Engine.Roots.Where(g => !g.kept).ToList().ForEach(g => g.Remove());
            Engine.building = true;
            builder(active);
            Engine.building = false;
            Engine.Wake();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
