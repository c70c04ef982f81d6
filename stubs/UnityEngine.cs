// Stand-in for the Unity engine, which is not rebuilt here: UnityEngine with its Events,
// SceneManagement, UI and SocialPlatforms namespaces, and the leaderboard service behind Social.
// It holds only the members that src/ calls, and the engine's loop that src/Escenas.cs drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Only the object passed in is flagged. Its children stay unflagged in GameObject.all and
        /// are removed at the next load in this stub, unlike Unity, which keeps the whole hierarchy
        /// under a root object.
        /// </summary>
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> parts = new List<Component>();
        internal bool kept;
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var part = new T { gameObject = this };
            parts.Add(part);
            // This stub runs Awake at once, even on an inactive object. Unity instead waits until
            // the object becomes active.
            Engine.Call(part, "Awake");
            return part;
        }

        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that no object carries gives null in this stub, unlike Unity, which throws for a
        /// tag not defined in the tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    /// <summary>Position and rotation about the z axis; a child follows its parent's.</summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal float angle;
        public Vector3 localPosition;

        float worldAngle => angle + (parent == null ? 0 : parent.worldAngle);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.worldAngle);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.worldAngle);
        }

        public Quaternion rotation => new Quaternion { eulerAngles = new Vector3(0, 0, (worldAngle % 360 + 360) % 360) };

        public void SetParent(Transform parent) => this.parent = parent;

        public void RotateAround(Vector3 point, Vector3 axis, float degrees)
        {
            // Only the z component of the axis is used, as a scale on the angle. Unity instead
            // rotates about the full axis in three dimensions.
            position = point + Turn(position - point, degrees * axis.z);
            angle += degrees * axis.z;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            var r = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, d = (float)Math.Sqrt(dx * dx + dy * dy);
            return d <= maxDistanceDelta || d == 0 ? target : new Vector2(current.x + dx / d * maxDistanceDelta, current.y + dy / d * maxDistanceDelta);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Max(float a, float b) => Math.Max(a, b);
        // The shortest signed turn from current to target, in [-180, 180].
        public static float DeltaAngle(float current, float target)
        {
            var d = (target - current) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { A, D, I, O, R, S, W, Escape }

    /// <summary>What is held this frame and the last; the start hands in each frame's set.</summary>
    internal class Held<T>
    {
        HashSet<T> now = new HashSet<T>(), last = new HashSet<T>();
        internal void Next(HashSet<T> held) => (last, now) = (now, held);
        internal bool Get(T name) => now.Contains(name);
        internal bool Down(T name) => now.Contains(name) && !last.Contains(name);
    }

    public static class Input
    {
        internal static Held<KeyCode> keys = new Held<KeyCode>();
        public static bool GetKey(KeyCode key) => keys.Get(key);
        public static bool GetKeyDown(KeyCode key) => keys.Down(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Cursor
    {
        public static bool visible;
    }

    public static class Application
    {
        internal static bool quit;
        public static void Quit() => quit = true;
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public void AddTorque(float torque) => angularVelocity += torque;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>The speaker's stand-in: Play and Pause print a line.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log($"{gameObject.name} plays its {clip.length} s clip");
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log($"{gameObject.name} paused");
        }
    }

    public class Sprite : Object { }

    public class Camera : Behaviour
    {
        public float orthographicSize;
    }

    /// <summary>The leaderboard service: keeps what is reported per id while the user is signed in.</summary>
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        public static Dictionary<string, long> scores = new Dictionary<string, long>();
        public static Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated) scores[board] = score;
            callback(localUser.authenticated);
        }

        public static void ReportProgress(string achievement, double progress, Action<bool> callback)
        {
            if (localUser.authenticated) Social.progress[achievement] = progress;
            callback(localUser.authenticated);
        }

        public static void ShowLeaderboardUI() => Debug.Log("Leaderboards: " + string.Join(", ", scores));

        public static void ShowAchievementsUI() => Debug.Log("Achievements: " + string.Join(", ", progress));
    }

    /// <summary>The engine's loop: what the Unity player does each frame of 0.02 s.</summary>
    internal static class Engine
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Everything destroyed, persistent objects too, and the services as at launch.</summary>
        internal static void Reset()
        {
            GameObject.all.Clear();
            Time.timeScale = 1;
            Input.keys = new Held<KeyCode>();
            CnControls.CnInputManager.buttons = new Held<string>();
            Application.quit = false;
            Social.localUser = new LocalUser();
            Social.scores.Clear();
            Social.progress.Clear();
            GooglePlayGames.PlayGamesPlatform.activated = false;
            SceneManager.pending = null;
        }

        internal static void Frame()
        {
            Time.deltaTime = 0.02f * Time.timeScale;
            Social.localUser.Answer();
            foreach (var behaviour in Parts<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                // Bodies move only by their own velocities here, with no gravity, drag or
                // collision response. In Unity, a Rigidbody2D falls under the default gravity
                // unless its gravityScale is zero.
                foreach (var body in Parts<Rigidbody2D>())
                {
                    body.transform.position += body.velocity * Time.deltaTime;
                    body.transform.angle += body.angularVelocity * Time.deltaTime;
                }
                var colliders = Parts<CircleCollider2D>();
                for (int i = 0; i < colliders.Count; i++)
                    for (int j = i + 1; j < colliders.Count; j++)
                    {
                        CircleCollider2D a = colliders[i], b = colliders[j];
                        // Any two active circles closer than their summed radii get
                        // OnTriggerEnter2D on both objects' scripts, once until they separate,
                        // with no isTrigger flag or Rigidbody2D needed. Unity sends this message
                        // only when a trigger collider and a body are involved.
                        if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                            touching.Remove((a, b));
                        else if (touching.Add((a, b)))
                        {
                            Send(a, b);
                            Send(b, a);
                        }
                    }
            }
            Each("Update");
            SceneManager.Load();
        }

        internal static List<T> Parts<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.parts.OfType<T>()).ToList();

        static void Each(string method)
        {
            foreach (var behaviour in Parts<MonoBehaviour>()) Call(behaviour, method);
        }

        static void Send(Component to, Collider2D other)
        {
            foreach (var behaviour in to.gameObject.parts.OfType<MonoBehaviour>().ToList()) Call(behaviour, "OnTriggerEnter2D", other);
        }

        /// <summary>Calls a script's message by name; an exception is logged and the frame goes on.</summary>
        internal static void Call(object target, string method, params object[] args)
        {
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        Action<bool> waiting;
        public bool authenticated;

        /// <summary>The answer comes at the next frame: signed in once a platform was activated.</summary>
        public void Authenticate(Action<bool> callback) => waiting = callback;

        internal void Answer()
        {
            if (waiting == null) return;
            var callback = waiting;
            waiting = null;
            callback(authenticated = GooglePlayGames.PlayGamesPlatform.activated);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter { }

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string active, pending;

        public static void LoadScene(string sceneName) => pending = sceneName;

        /// <summary>At the end of the frame: all but the kept objects are destroyed and the scene is built.</summary>
        internal static void Load()
        {
            var name = pending;
            pending = null;
            if (name == null) return;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.Log($"Scene '{name}' is not in the build");
                return;
            }
            GameObject.all.RemoveAll(g => !g.kept);
            active = name;
            build();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
