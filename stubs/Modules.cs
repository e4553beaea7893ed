// Stand-in for the Unity engine: physics 2D, input, audio, scenes, UI and the small types, only as
// far as the scripts in src/ and the host in example/ use them. It is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    /// <summary>
    /// Holds the rotation as Euler angles, which is all the scripts turn.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float timeScale = 1;
        public static float unscaledDeltaTime = 0.02f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static float value => (float)generator.NextDouble();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
    }

    public static class Debug
    {
        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// There is no browser here, so the address is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Opening " + url);
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key) => values.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public class Animator : Component
    {
        /// <summary>
        /// The parameter values, kept for the host to show.
        /// </summary>
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) => parameters[name] = value;

        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public enum KeyCode { Space }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Set by the host before each frame.
    /// </summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static List<KeyCode> keysUp = new List<KeyCode>();

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        /// <summary>
        /// A key is up for one frame; a lifted finger is gone and a finger still down is held still.
        /// </summary>
        internal static void EndFrame()
        {
            keysUp.Clear();
            touches = touches.Where(t => t.phase != TouchPhase.Ended).Select(t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToArray();
        }
    }

    public class Camera : Component
    {
        public static Camera main = new Camera();

        /// <summary>
        /// The stand-in's screen is measured in world units.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class PhysicsMaterial2D
    {
        public float bounciness, friction;
    }

    public class Collider2D : Component
    {
        public PhysicsMaterial2D sharedMaterial;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool freezeRotation;
        Vector2? target;

        /// <summary>
        /// The body moves there in the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position)
        {
            target = position;
        }

        internal void Step()
        {
            Vector3 p = transform.position;
            if (target != null)
            {
                transform.position = new Vector3(target.Value.x, target.Value.y, p.z);
                target = null;
                return;
            }
            velocity.y += Physics2D.gravity * gravityScale * Time.deltaTime;
            transform.position = new Vector3(p.x + velocity.x * Time.deltaTime, p.y + velocity.y * Time.deltaTime, p.z);
        }
    }

    public static class Physics2D
    {
        internal const float gravity = -9.81f;
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        public static Collider2D OverlapPoint(Vector2 point) => Engine.All<CircleCollider2D>().FirstOrDefault(c => Distance(c, point) <= c.radius);

        /// <summary>
        /// Moves the bodies, then calls the trigger messages of the colliders that overlap, where
        /// at least one of the two has a body.
        /// </summary>
        internal static void Step()
        {
            Engine.All<Rigidbody2D>().ForEach(body => body.Step());
            List<CircleCollider2D> colliders = Engine.All<CircleCollider2D>();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].GetComponent<Rigidbody2D>() != null || colliders[j].GetComponent<Rigidbody2D>() != null)
                        && Distance(colliders[i], colliders[j].transform.position) < colliders[i].radius + colliders[j].radius)
                        now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                // A message may have hidden either object, which then gets no further call.
                if (Engine.Live(a) && Engine.Live(b))
                    Send(a, message, b);
                if (Engine.Live(a) && Engine.Live(b))
                    Send(b, message, a);
            }
            foreach (var (a, b) in touching.Where(pair => !now.Contains(pair)).ToList())
            {
                Send(a, "OnTriggerExit2D", b);
                Send(b, "OnTriggerExit2D", a);
            }
            touching = now;
        }

        static void Send(Collider2D to, string message, Collider2D other)
        {
            if (!to.destroyed)
                to.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Call(b, message, other));
        }

        static float Distance(Component c, Vector2 point)
        {
            float dx = c.transform.position.x - point.x, dy = c.transform.position.y - point.y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
        internal int sceneIndex;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>
    /// Plays nothing aloud: Play prints the track that starts, and the clip's length is timed in
    /// real time, whatever the time scale.
    /// </summary>
    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        float time;

        public void Play()
        {
            Console.WriteLine("Playing " + clip.name);
            isPlaying = true;
            time = 0;
        }

        public void Stop() => isPlaying = false;

        void Update()
        {
            time += Time.unscaledDeltaTime * pitch;
            if (!loop && time >= clip.length)
                isPlaying = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            LoadSceneAsync(sceneBuildIndex);
        }

        /// <summary>
        /// As in Unity, the load takes effect at the end of the frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Engine.pendingLoad = new AsyncOperation { sceneIndex = sceneBuildIndex };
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

namespace UnityEngine.Audio
{
}
