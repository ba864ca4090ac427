// Stand-in for the Unity engine (not rebuilt): only the types and members that the scripts and the
// host call, and Engine, the frame loop that Unity runs. No physics, rendering or sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    // The engine's loop: the objects of the loaded scene, their messages and coroutines.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();

        class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; }

        // Starts from an empty scene, at time 0, with no touches.
        public static void LoadScene()
        {
            objects.Clear();
            routines.Clear();
            Time.time = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Input.touches = new Touch[0];
        }

        // Awake on every behaviour once the scene is wired, in creation order, then Start.
        public static void Awake()
        {
            // Awake reaches behaviours on inactive objects too, and Start reaches only the active
            // ones and is never sent later. Unity waits to call both until the object is first
            // active.
            foreach (MonoBehaviour b in Behaviours(false)) Send(b, "Awake");
            foreach (MonoBehaviour b in Behaviours(true)) Send(b, "Start");
        }

        public static void Frame()
        {
            Time.realtimeSinceStartup += 1f / 60;
            Time.deltaTime = Time.timeScale / 60;
            Time.time += Time.deltaTime;
            // FixedUpdate runs exactly once per frame even when timeScale is 0. In Unity it
            // follows the fixed time step and stops when time is scaled to 0.
            foreach (MonoBehaviour b in Behaviours(true)) Send(b, "FixedUpdate");
            foreach (MonoBehaviour b in Behaviours(true)) Send(b, "Update");
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && Due(r.body.Current)) Step(r);
        }

        static MonoBehaviour[] Behaviours(bool activeOnly) =>
            objects.Where(o => !activeOnly || o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static object Send(object target, string message) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

        static bool Due(object wait)
        {
            if (wait is WaitForSeconds w) return Time.time >= w.until - 1e-4f;
            if (wait is WaitForSecondsRealtime r) return Time.realtimeSinceStartup >= r.until - 1e-4f;
            return true;
        }

        static void Step(Routine r)
        {
            if (!r.body.MoveNext()) routines.Remove(r);
        }

        internal static void Start(MonoBehaviour owner, string name)
        {
            Routine r = new Routine { owner = owner, name = name, body = (IEnumerator)Send(owner, name) };
            routines.Add(r);
            Step(r);
        }

        internal static void Stop(MonoBehaviour owner, string name) => routines.RemoveAll(r => r.owner == owner && r.name == name);
    }

    public class Object
    {
        public string name;

        // Copies an object with its components and children into the scene.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null, position - original.transform.position);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Vector3 shift)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            foreach (Component c in original.components.Skip(1)) copy.Add(c.Clone());
            copy.transform.position = original.transform.position + shift;
            copy.transform.SetParent(parent);
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, shift);
            return copy;
        }

        // Takes an object and its children out of the scene.
        public static void Destroy(Object obj)
        {
            // A component passed here is ignored, and a GameObject leaves the scene at once. Unity
            // destroys both kinds, but only at the end of the frame.
            if (obj is not GameObject o) return;
            Engine.objects.Remove(o);
            foreach (Transform child in o.transform.children) Destroy(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        /// <summary>
        /// The position is world space and is stored for each object on its own, so moving a parent
        /// leaves its children in place, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);

        public void SetParent(Transform value)
        {
            parent?.children.Remove(this);
            parent = value;
            value?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(string methodName) => Engine.Start(this, methodName);
        public void StopCoroutine(string methodName) => Engine.Stop(this, methodName);
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public Vector2 velocity;
    }

    public class Collider2D : Component { }
    public class Animator : Component { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Component
    {
        public static Camera main = new Camera();
        // One world unit is 100 screen pixels.
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x / 100, p.y / 100, p.z);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3();
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Quaternion { }

    public enum TouchPhase { Began, Moved, Stationary }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    // The host sets the touches of each frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time, realtimeSinceStartup;
    }

    public class WaitForSeconds
    {
        internal readonly float until;
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float until;
        public WaitForSecondsRealtime(float seconds) { until = Time.realtimeSinceStartup + seconds; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    // In memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.UI { }
namespace UnityEngine.SceneManagement { }
