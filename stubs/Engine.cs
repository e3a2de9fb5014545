// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which can't be had
// here: plain objects holding only the members that the game's scripts, its tests and the example call. Nothing is
// drawn, simulated or heard; the host drives frames through FrameLoop and builds scenes through SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Copies the original's GameObject with all its components; for a component, returns that component's copy.
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            var component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            // Only the original's own components are copied; child objects are not cloned in this
            // stub, unlike Unity, which copies the whole hierarchy.
            foreach (Component c in source.components.Skip(1))
            {
                copy.components.Add(c.CopyTo(copy));
            }
            return (T)(component != null ? copy.components[source.components.IndexOf(component)] : (Object)copy);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string sceneName;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            SceneManager.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that no active object carries gives null in this stub, even a tag never defined,
        /// for which Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            SceneManager.Objects().FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        // Calls the named method on every script of this object, with value when the method takes one argument.
        public void SendMessage(string methodName, object value = null)
        {
            var receivers = components.OfType<MonoBehaviour>().Where(b => b.Method(methodName) != null).ToList();
            if (receivers.Count == 0)
            {
                // With no receiver, this stub throws; Unity by default only logs an error.
                throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
            }
            foreach (MonoBehaviour receiver in receivers)
            {
                receiver.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; set; }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => FrameLoop.Start(this, routine, null);

        public void StartCoroutine(string methodName) => FrameLoop.Start(this, (IEnumerator)Method(methodName).Invoke(this, null), methodName);

        public void StopCoroutine(string methodName) => FrameLoop.Stop(this, methodName);

        internal MethodInfo Method(string name) =>
            GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        internal void Call(string name, object value = null)
        {
            MethodInfo method = Method(name);
            object[] args = method?.GetParameters().Length == 1 ? new[] { value } : null;
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true once Play is called, with or without a clip; in Unity it turns
        /// false when playback ends.
        /// </summary>
        public void Play() => isPlaying = true;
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
    }

    public class Rigidbody2D : Component
    {
        public Vector2 totalForce;

        public void AddForce(Vector2 force) => totalForce = new Vector2(totalForce.x + force.x, totalForce.y + force.y);
    }

    public class Collision2D
    {
        public Collision2D(GameObject body) => gameObject = body;

        public GameObject gameObject { get; }
    }

    // Kept in memory for the run; an unset key reads 0.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.GetValueOrDefault(key) is int value ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key) => values.GetValueOrDefault(key) is float value ? value : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public enum RuntimePlatform { OSXPlayer, LinuxPlayer, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only prints the URL in this stub; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    // No scene files here: the host registers a builder under each scene's name, and a load runs it.
    // The objects that a load or an unload drops get OnDestroy on their scripts.
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static string active = "Untitled";
        static string building;

        public static void Register(string sceneName, Action builder) => builders[sceneName] = builder;

        // The objects of every loaded scene, hidden ones too, in the order they were made.
        public static List<GameObject> Objects() => objects.ToList();

        /// <summary>
        /// The scene is built at once, inside this call; Unity's LoadScene finishes loading on the
        /// next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            }
            if (mode == LoadSceneMode.Single)
            {
                Drop(o => true);
                active = sceneName;
            }
            building = sceneName;
            try
            {
                build();
            }
            finally
            {
                building = null;
            }
        }

        /// <summary>
        /// Drops the scene's objects at once and returns nothing, whereas Unity unloads over later
        /// frames and returns an AsyncOperation.
        /// </summary>
        public static void UnloadSceneAsync(string sceneName) => Drop(o => o.sceneName == sceneName);

        internal static void Add(GameObject created)
        {
            created.sceneName = building ?? active;
            objects.Add(created);
        }

        static void Drop(Predicate<GameObject> which)
        {
            List<GameObject> dropped = objects.FindAll(which);
            objects.RemoveAll(which);
            dropped.ForEach(o => o.sceneName = null);
            dropped.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList().ForEach(s => s.Call("OnDestroy"));
        }
    }
}
