// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members the scripts call, run as Unity runs them (lifecycle, scaled time, Invoke, coroutines,
// SendMessage, Destroy, scenes), plus the host side (Engine) that example/ and the tests drive.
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
        internal virtual bool alive => !destroyed;

        public static implicit operator bool(Object o) => o != null && o.alive;

        /// <summary>
        /// Only marks obj dead during a later Frame's job pass, so it still runs that frame's
        /// Update; Unity destroys right after the current Update loop and removes a destroyed
        /// component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.After(null, t, () => obj.destroyed = true);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        internal override bool alive => !destroyed && gameObject.alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting it here calls neither OnEnable nor OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Unity finds the messages by name, whatever their access, and logs what they throw.
        internal void Call(string method)
        {
            try { GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null); }
            catch (TargetInvocationException e) { Console.WriteLine(GetType().Name + "." + method + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }

        public void Invoke(string methodName, float time) => Engine.After(this, time, () => Call(methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.After(this, time, () => Call(methodName), repeatRate);

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal override bool alive => !destroyed && (transform.parent == null || transform.parent.gameObject.alive);
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToList())
                m.Call(methodName);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.alive && o.activeInHierarchy);
    }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles;
        public Transform parent;

        /// <summary>
        /// Angles only add and never wrap, unlike Unity, which composes the rotation and reports
        /// eulerAngles within 0 to 360.
        /// </summary>
        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 left => new(-1, 0, 0);
        public static Vector3 right => new(1, 0, 0);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 down => new(0, -1, 0);

        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Picks the first enabled Camera on a live active object, where Unity picks the one tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.alive && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new();
        // The clip that the last CrossFade started, as Unity's IsPlaying(name) would tell.
        public string playing;

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();

        /// <summary>
        /// Only records the name: nothing blends or plays, unlike Unity's CrossFade.
        /// </summary>
        public void CrossFade(string animation) => playing = animation;
    }

    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip lastPlayed;

        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }

    public class Material : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory for this process only, unlike Unity, which stores them between runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Random
    {
        static readonly System.Random random = new();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        public static bool runInBackground;
        internal static bool ended;
        public static string dataPath => AppContext.BaseDirectory;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        /// <summary>
        /// Only sets the flag that ends Program's read loop; Unity closes the player.
        /// </summary>
        public static void Quit() => ended = true;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame is a fixed 1/30 s, where Unity's deltaTime follows real frame time.
        /// </summary>
        public static float deltaTime => Engine.step * timeScale;
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> released = new();

        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class TextAreaAttribute : Attribute { }

    // The host: scenes in build order, fixed frames, and what waits on scaled time.
    internal static class Engine
    {
        public const float step = 1f / 30;
        public static readonly List<(string name, Action build)> scenes = new();
        public static readonly List<GameObject> objects = new();
        public static string scene;
        public static int pending = -1;
        static double time;
        static int frame;

        class Job
        {
            public MonoBehaviour owner;
            public double due;
            public int frame;
            public float repeat;
            public bool routine;
            public Action run;
        }

        static readonly List<Job> jobs = new();

        public static void After(MonoBehaviour owner, float delay, Action run, float repeat = 0, bool routine = false) =>
            jobs.Add(new Job { owner = owner, due = time + delay, frame = frame, repeat = repeat, routine = routine, run = run });

        // Runs a coroutine to its next yield, then waits for the seconds it asks (a frame for null).
        public static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                After(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Resume(owner, routine), 0, true);
        }

        public static void Load(int index)
        {
            foreach (var o in objects)
                o.destroyed = true;
            objects.Clear();
            jobs.Clear();
            pending = -1;
            scene = scenes[index].name;
            scenes[index].build();
            Wake(null);
        }

        // Awake (once) and OnEnable for the scripts that root's activation wakes; null is a new scene.
        public static void Wake(GameObject root)
        {
            foreach (var o in objects.ToList())
                if (o.alive && o.activeInHierarchy && (root == null || Under(o, root)))
                    foreach (var m in o.components.OfType<MonoBehaviour>().ToList())
                        if (root != null || !m.awoken)
                        {
                            if (!m.awoken)
                            {
                                m.awoken = true;
                                m.Call("Awake");
                            }
                            if (m.enabled)
                                m.Call("OnEnable");
                        }
        }

        static bool Under(GameObject o, GameObject root) => o == root || o.transform.parent != null && Under(o.transform.parent.gameObject, root);

        static bool Runs(MonoBehaviour m) => m.alive && m.awoken && m.enabled && m.gameObject.activeInHierarchy;

        public static void Frame()
        {
            frame++;
            var live = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(Runs).ToList();
            foreach (var m in live.Where(m => !m.started))
                if (Runs(m))
                {
                    m.started = true;
                    m.Call("Start");
                }
            foreach (var m in live)
                if (Runs(m))
                    m.Call("Update");
            time += Time.deltaTime;
            foreach (var j in jobs.ToList())
            {
                if (j.owner != null && (!j.owner || j.routine && !j.owner.gameObject.activeInHierarchy))
                    jobs.Remove(j);
                else if (j.due <= time + 1e-6 && j.frame < frame)
                {
                    if (j.repeat > 0)
                        j.due += j.repeat;
                    else
                        jobs.Remove(j);
                    j.run();
                }
            }
            Input.released.Clear();
            if (pending >= 0)
                Load(pending);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--)
                Frame();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        float current;
        // The scene wires it to the script's handler, as the inspector does.
        public Action<float> onValueChanged;

        public float value
        {
            get => current;
            // Neither clamps nor skips an unchanged value, unlike Unity's Slider, which clamps to
            // its range and invokes onValueChanged only on a change.
            set
            {
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;

        public static void LoadScene(string sceneName) => Engine.pending = Engine.scenes.FindIndex(s => s.name == sceneName);
    }
}
