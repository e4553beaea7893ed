// Stand-in for the Unity engine: its objects, components and player loop, only as far as the
// scripts in src/ and the host in example/ use them. It is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            if (a is null || a.destroyed)
                return b is null || b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Copies the object with every component's field values; a field that pointed into the
        /// original points into the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            copy.components = original.components.Select(c => (Component)Activator.CreateInstance(c.GetType())).ToList();
            for (int i = 0; i < copy.components.Count; i++)
            {
                copy.components[i].gameObject = copy;
                for (Type type = copy.components[i].GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(original.components[i]);
                        if (ReferenceEquals(value, original))
                            value = copy;
                        else if (value is Component component && ReferenceEquals(component.gameObject, original))
                            value = copy.components[original.components.IndexOf(component)];
                        field.SetValue(copy.components[i], value);
                    }
                }
            }
            Engine.Awake(copy);
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(obj);
        }

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // A RectTransform takes the place of the plain Transform, as in Unity.
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
                components.RemoveAll(c => c is Transform);
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Awake(this);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awake(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>
        /// Runs the routine at once up to its first yield, then a step each frame after Update.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add(routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        public void Rotate(Vector3 eulers)
        {
            Vector3 e = rotation.eulerAngles;
            // Angles are kept from 0 to 360, as Unity reports them.
            rotation.eulerAngles = new Vector3((e.x + eulers.x + 360) % 360, (e.y + eulers.y + 360) % 360, (e.z + eulers.z + 360) % 360);
        }
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>
    /// The player loop, driven by the host: it loads scenes and runs one frame at a time.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        /// <summary>
        /// Set by the host: builds the objects of the scene with that build index.
        /// </summary>
        public static Action<int> BuildScene;
        public static int scene;
        internal static AsyncOperation pendingLoad;
        static bool loading;

        /// <summary>
        /// Destroys every object and clears what a fresh start would not have.
        /// </summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Input.touches = new Touch[0];
            pendingLoad = null;
        }

        /// <summary>
        /// Every object not kept by DontDestroyOnLoad goes; the new scene's objects wake once all
        /// of them are built and wired.
        /// </summary>
        public static void LoadScene(int index)
        {
            objects.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
            scene = index;
            Console.WriteLine("Scene " + index + " loaded");
            loading = true;
            BuildScene(index);
            loading = false;
            objects.ToList().ForEach(Awake);
        }

        /// <summary>
        /// One frame: physics steps unless time is stopped, Update, coroutines, and a requested
        /// scene load last. events runs after Update, as UI events do.
        /// </summary>
        public static void Frame(Action events = null)
        {
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Each("Update");
            events?.Invoke();
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
                behaviour.coroutines.RemoveAll(routine => !Live(behaviour) || !routine.MoveNext());
            Input.EndFrame();
            if (pendingLoad != null)
            {
                AsyncOperation load = pendingLoad;
                pendingLoad = null;
                LoadScene(load.sceneIndex);
                load.isDone = true;
            }
        }

        internal static void Awake(GameObject obj)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
            {
                if (!loading && Live(behaviour) && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
            {
                if (Live(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                if (Live(behaviour))
                    Call(behaviour, method);
            }
        }

        /// <summary>
        /// The components of type T on active objects.
        /// </summary>
        public static List<T> All<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static bool Live(Component component) => !component.destroyed && component.gameObject.activeSelf;

        /// <summary>
        /// Calls a message method by name, private ones included, when the component has it.
        /// </summary>
        internal static void Call(Component component, string method, params object[] args)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);
        }
    }
}
