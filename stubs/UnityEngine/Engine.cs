// A plain stand-in for the Unity engine, not Unity itself: the frame loop that wakes, starts and
// updates behaviours by reflection, runs their coroutines and loads scenes, with the clock,
// input, logging, saved settings and scene manager that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Does the engine's part: the host and the tests call Step once a simulated frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        internal static int pendingScene = -1, activeScene;
        private static readonly List<Routine> routines = new List<Routine>();
        private static double now;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
        }

        /// <summary>
        /// True while a coroutine waits or a scene load is pending.
        /// </summary>
        public static bool Busy
        {
            get { return routines.Count > 0 || pendingScene >= 0; }
        }

        /// <summary>
        /// One frame: pending Starts, then Updates, then the coroutines that are due, then a
        /// pending scene load.
        /// </summary>
        public static void Step(float deltaTime)
        {
            now += deltaTime;
            Time.time = (float)now;
            Time.deltaTime = Time.smoothDeltaTime = deltaTime;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.awoken).ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                if (Live(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started))
            {
                if (Live(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!Live(routine.owner))
                {
                    routines.Remove(routine);
                }
                else if (now + 1e-6 >= routine.due)
                {
                    routines.Remove(routine);
                    Advance(routine);
                }
            }
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                Load();
            }
        }

        private static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            // The method found is always invoked as a void Action. An IEnumerator Start, which
            // Unity runs as a coroutine, makes CreateDelegate throw ArgumentException here.
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (info != null)
            {
                ((Action)info.CreateDelegate(typeof(Action), behaviour))();
            }
        }

        internal static void Wake(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                Call(behaviour, "OnEnable");
            }
        }

        internal static void WakeTree(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                if (gameObject.destroyed || !gameObject.activeInHierarchy)
                {
                    return;
                }
                Wake(component);
            }
            foreach (Transform child in gameObject.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    WakeTree(child.gameObject);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Advance(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        /// <summary>
        /// Runs the routine up to its next yield: WaitForSeconds resumes it after that much
        /// simulated time, anything else on the next frame.
        /// </summary>
        private static void Advance(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                // Any yielded value other than WaitForSeconds, including a nested IEnumerator or a
                // Coroutine, resumes on the next frame. Unity waits for a nested coroutine to
                // finish first.
                routine.due = now + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 1e-5);
                routines.Add(routine);
            }
        }

        /// <summary>
        /// Copies the hierarchy with its components. Fields that point inside the original point
        /// at the copies, and each copy gets its own events.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3? position)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, copies);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        if (value is Object target && copies.ContainsKey(target))
                        {
                            value = copies[target];
                        }
                        else if (value is UnityEvent unityEvent)
                        {
                            value = unityEvent.Copy();
                        }
                        field.SetValue(pair.Value, value);
                    }
                }
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            if (!loading)
            {
                WakeTree(copy);
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType());
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.CopyFrom(original.transform);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                copies[component] = copy.Attach(component.GetType());
            }
            foreach (Transform child in original.transform)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        /// <summary>
        /// Detaches the object and ends it with its children, their behaviours and coroutines.
        /// </summary>
        internal static void Destroy(GameObject gameObject)
        {
            gameObject.transform.parent = null;
            End(gameObject);
        }

        /// <summary>
        /// Components are only flagged as destroyed. No OnDisable or OnDestroy is called, unlike
        /// Unity, which calls both on destruction.
        /// </summary>
        private static void End(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            gameObject.components.ForEach(c => c.destroyed = true);
            foreach (Transform child in gameObject.transform)
            {
                End(child.gameObject);
            }
        }

        /// <summary>
        /// Ends the old scene, builds the new one, and wakes it only once it is built.
        /// </summary>
        private static void Load()
        {
            activeScene = pendingScene;
            pendingScene = -1;
            objects.Where(o => o.transform.parent == null).ToList().ForEach(Destroy);
            routines.Clear();
            loading = true;
            try
            {
                SceneManagement.SceneManager.sceneBuilders[activeScene]();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeSelf).ToArray())
            {
                WakeTree(root);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// The host sets the mouse and the touches before each frame.
    /// </summary>
    public static class Input
    {
        private static bool held, heldLastFrame;
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static void SetMouseButton(int button, bool down)
        {
            held = button == 0 ? down : held;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && held && !heldLastFrame;
        }

        internal static void EndFrame()
        {
            heldLastFrame = held;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            // This only raises quitting, and the process keeps running. A built Unity player
            // closes.
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The host's scene builders, in build order.
        /// </summary>
        public static Action[] sceneBuilders = new Action[0];

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // Nothing is checked here. A build index with no builder throws
            // IndexOutOfRangeException at the end of the frame, whereas Unity logs an error and
            // loads nothing.
            Engine.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }
    }
}
