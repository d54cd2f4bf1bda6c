// Stand-in for the Unity engine's core, not the engine: game objects and components, the engine's
// messages found by name, Invoke and scene loading. The host in host/ builds the scenes and calls
// Engine.Frame for each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        // The objects of the current scene.
        public static List<GameObject> all = new List<GameObject>();
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        public List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (parent != null)
            {
                transform.parent = parent.transform;
                parent.transform.children.Add(transform);
            }
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.AwakeAll();
        }

        /// <summary>
        /// This stub never calls Awake from AddComponent; Unity calls it at once when the object is
        /// active. Here Awake waits for the next SetActive or scene load.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Counted in scaled time.
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public static T FindObjectOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
        public List<Transform> children = new List<Transform>();

        /// <summary>
        /// Only direct children are matched by name; Unity's Transform.Find also takes paths like
        /// "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    // Not an engine type: what the host calls to load scenes and run frames.
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName, pending;
        public static List<(MonoBehaviour behaviour, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static bool loading;

        public static void Reset()
        {
            PlayerPrefs.ints.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            AudioListener.volume = 1;
            Application.quit = false;
            pending = null;
        }

        public static List<MonoBehaviour> Behaviours() => GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        // An exception is logged and the frame goes on, as in the engine.
        public static void Call(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log(e is TargetInvocationException ? e.InnerException : e); }
        }

        public static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var m = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Call(() => m.Invoke(behaviour, args));
        }

        public static void AwakeAll()
        {
            if (loading) return;
            foreach (var b in Behaviours())
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
        }

        public static void LoadScene(string name)
        {
            GameObject.all.Clear();
            invokes.Clear();
            sceneName = name;
            loading = true;
            scenes[name]();
            loading = false;
            AwakeAll();
        }

        static void Each(string message)
        {
            foreach (var b in Behaviours())
                if (b.isActiveAndEnabled)
                {
                    if (!b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                    if (message != null) Send(b, message);
                }
        }

        public static void Frame()
        {
            Each(null);
            // This stub runs exactly one FixedUpdate per frame and none while timeScale is 0,
            // whereas Unity runs as many as its fixed timestep fits into the elapsed scaled time.
            if (Time.timeScale > 0) Each("FixedUpdate");
            Each("Update");
            Time.time += Time.deltaTime;
            foreach (var i in invokes.Where(i => i.due <= Time.time + 0.0001f).ToList())
            {
                invokes.Remove(i);
                if (GameObject.all.Contains(i.behaviour.gameObject)) Send(i.behaviour, i.method);
            }
            if (pending == null) return;
            var scene = pending;
            pending = null;
            LoadScene(scene);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loaded at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
