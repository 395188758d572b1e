// Stand-in for the Unity engine, which is not on this machine: only the types and members that the
// game's scripts use, and the least of the engine's own work that lets them run. Host, at the end,
// is the engine's loop that the example and the tests drive. No physics, rendering or sound: a body's
// velocity and an AudioSource's volume, time and playing are plain values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Unity puts destruction off until the end of the frame and can also destroy a single
        /// component; this stub takes only a GameObject and, when there is no delay, removes it and
        /// its children from the scene at once.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0f)
        {
            if (t > 0f) Host.Resume(null, After(t, () => Host.Remove(obj)));
            else Host.Remove(obj);
        }

        static IEnumerator After(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        // A copy of the original with its components, whose references to them point at the copies.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            var copies = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
            // Only the object's own components are copied, not its child objects, unlike Unity,
            // which copies the whole hierarchy.
            foreach (var component in original.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                // Unity runs Awake on an active clone inside Instantiate; here the copy's Awake
                // and Start wait for the next Host.Frame.
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (var component in copies.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out var found))
                            field.SetValue(component, found);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Only sets the flag; no OnEnable or OnDisable is sent, as Unity would send.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string methodName, object value)
        {
            // A message that no behaviour takes is dropped without a word, where Unity by default
            // logs an error when nothing receives it.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) Host.Call(behaviour, methodName, value);
        }

        public static GameObject Find(string name) => Host.scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Host.scene.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }
    }

    // Positions only: a parent's rotation and scale are not applied to its children.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // A new parent keeps the world position, as the engine does by default.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var kept = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = kept;
            }
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioSource : Component
    {
        float level = 1f;
        public float volume { get => level; set => level = Mathf.Clamp01(value); }
        public float time;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Font : Object { }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    // Kept as Euler angles, enough for the turns about z that a 2D game makes.
    public struct Quaternion
    {
        Vector3 angles;
        public static Quaternion identity => new Quaternion();

        public Vector3 eulerAngles
        {
            get => new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z));
            set => angles = value;
        }

        static float Wrap(float degrees) => (degrees % 360f + 360f) % 360f;
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { R }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keysHeld.Contains(key) && !Host.keysHeldBefore.Contains(key);
    }

    // Kept in memory for as long as the process runs, across launches.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) ? (float)v : defaultValue;
        public static void DeleteAll() => values.Clear();
    }

    public static class Screen
    {
        /// <summary>
        /// Zero until SetResolution is called, where Unity reports the real screen size.
        /// </summary>
        public static int width, height;
        public static bool fullScreen;
        public static void SetResolution(int width, int height, bool fullscreen) => (Screen.width, Screen.height, fullScreen) = (width, height, fullscreen);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    // Reports are kept, so they can be read back, and answered as sent.
    public static class Social
    {
        public static readonly List<SocialPlatforms.Report> reports = new List<SocialPlatforms.Report>();

        public static void ReportScore(long score, string board, Action<bool> callback) => Report(board, score, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Report(achievementID, progress, callback);

        static void Report(string id, double value, Action<bool> callback)
        {
            reports.Add(new SocialPlatforms.Report(id, value));
            callback(true);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HideInInspector : Attribute { }

    // The engine's loop, driven by the host program: frames, keys, messages and scene loads.
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(float at, MonoBehaviour owner, IEnumerator routine)> waiting = new List<(float, MonoBehaviour, IEnumerator)>();
        static Action<int> buildScene;
        internal static int activeScene;
        internal static int? sceneToLoad;
        // Keys held down until taken out, and those held in the last frame.
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysHeldBefore = new HashSet<KeyCode>();

        // A new launch of the game: nothing of the last one is left but PlayerPrefs, and scene 0 is built.
        public static void Launch(Action<int> build)
        {
            foreach (var o in scene.ToList()) Remove(o);
            waiting.Clear();
            keysHeld.Clear();
            keysHeldBefore.Clear();
            Social.reports.Clear();
            Screen.SetResolution(0, 0, false);
            Application.targetFrameRate = -1;
            Time.time = 0f;
            buildScene = build;
            Load(0);
        }

        // Takes an object out of the scene, as a prefab asset that Instantiate copies.
        public static GameObject Asset(GameObject prefab)
        {
            scene.Remove(prefab);
            return prefab;
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Unity calls Awake when an object is created or loaded; here it waits for the next
            // frame, and Start follows within that same frame.
            foreach (var b in Behaviours()) if (!b.awoken && b != null) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in Behaviours()) if (!b.started && b != null) { b.started = true; Call(b, "Start"); }
            foreach (var b in Behaviours()) if (b.started && b != null) Call(b, "Update");
            foreach (var w in waiting.Where(w => w.at <= Time.time).ToList())
            {
                waiting.Remove(w);
                if (w.owner is null || w.owner != null && w.owner.gameObject.activeInHierarchy) Resume(w.owner, w.routine);
            }
            keysHeldBefore.Clear();
            keysHeldBefore.UnionWith(keysHeld);
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
        }

        // Delivers a message such as OnApplicationQuit to every active behaviour.
        public static void Broadcast(string message)
        {
            foreach (var b in Behaviours()) Call(b, message);
        }

        static List<MonoBehaviour> Behaviours() =>
            scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        internal static void Call(MonoBehaviour behaviour, string message, object value = null)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            // A routine that yields null is due at once, so one started in Start or Update resumes
            // later in the same frame, where Unity resumes it in the next frame.
            if (routine.MoveNext()) waiting.Add((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f), owner, routine));
        }

        internal static void Remove(GameObject obj)
        {
            foreach (var child in obj.transform.children.ToList()) Remove(child.gameObject);
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            scene.Remove(obj);
        }

        static void Load(int index)
        {
            foreach (var o in scene.Where(o => !o.kept && o.transform.parent is null).ToList()) Remove(o);
            activeScene = index;
            buildScene(index);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
        // As in the engine, the scene is loaded once the current frame is done.
        public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;
    }
}

namespace UnityEngine.SocialPlatforms
{
    // One score or achievement progress that Social was given.
    public record Report(string id, double value);
}
