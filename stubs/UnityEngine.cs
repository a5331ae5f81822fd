// Stand-in for the Unity engine, which can't run here. It holds only the members that the game's
// scripts, the example program and the tests call, and does the engine's part in the plainest way.
// Engine is the stand-in's own: the host hands it the scenes and runs the frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // Builds the objects of the named scene, as its scene file would; set by the host.
        public static Action<string> sceneLoader;
        // Set by Application.Quit; no frame runs after it.
        public static bool quit;

        // A power of two, so that sums of frame times stay exact.
        const float frame = 1f / 64;
        internal static float time;
        internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<IEnumerator> routines = new List<IEnumerator>();

        /// <summary>
        /// Runs frames for that many seconds, at least one.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int n = Math.Max(1, (int)(seconds / frame)); n > 0 && !quit; n--)
            {
                // A load asked for between frames, by the host's button presses, comes first.
                SceneManager.Flush();
                time += frame * Time.timeScale;
                var live = SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
                foreach (var b in live.Where(b => !b.started))
                {
                    b.started = true;
                    b.Call("Start", null);
                }
                foreach (var b in live)
                {
                    b.Call("Update", null);
                }
                foreach (var i in invokes.Where(i => i.due <= time).ToList())
                {
                    invokes.Remove(i);
                    i.owner.Call(i.method, null);
                }
                routines.RemoveAll(r => !r.MoveNext());
                SceneManager.Step();
                SceneManager.Flush();
            }
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public GameObject gameObject => this;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(r.type.IsInstanceOfType))
                    Add((Component)Activator.CreateInstance(r.type));
            }
            return (T)Add(new T());
        }

        Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the method of that name, public or not, on each MonoBehaviour of the object.
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform parent;
        readonly List<Transform> children = new List<Transform>();

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        // Runs to the first yield now, then steps once a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.routines.Add(routine);
        }

        public static void print(object message) => Debug.Log(message);

        internal void Call(string method, object arg)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type type) => this.type = type;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string active, pending;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var load = new AsyncOperation { scene = sceneName };
            loads.Add(load);
            return load;
        }

        // A frame's step of each load: progress rises to 0.9 and waits there for activation.
        internal static void Step()
        {
            foreach (var load in loads.ToList())
            {
                if (load.progress < 0.9f)
                {
                    load.progress = Math.Min(0.9f, load.progress + 0.3f);
                }
                else if (load.allowSceneActivation)
                {
                    LoadScene(load.scene);
                    load.progress = 1;
                    load.isDone = true;
                    loads.Remove(load);
                }
            }
        }

        // The current scene's objects go and the host builds the pending one.
        internal static void Flush()
        {
            if (pending == null)
                return;
            active = pending;
            pending = null;
            objects.Clear();
            loads.Clear();
            Engine.invokes.Clear();
            Engine.routines.Clear();
            Engine.sceneLoader?.Invoke(active);
        }
    }
}
