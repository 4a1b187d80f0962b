// Stand-in for the Unity engine: the player loop, time, input, screen and scene loading. Engine is
// not Unity's; it is the part the host drives: it registers a builder for each scene, loads the
// first one and runs the game a fixed step at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static string sceneToLoad;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static string scene { get; private set; }

        public static IReadOnlyList<GameObject> sceneObjects => objects;

        public static void Register(string scene, Action build)
        {
            builders[scene] = build;
        }

        /// <summary>Keeps an object out of the running scene, to be cloned by Instantiate.</summary>
        public static GameObject Prefab(GameObject original)
        {
            objects.Remove(original);
            return original;
        }

        /// <summary>Replaces the running scene with the one the named builder makes, and starts it.</summary>
        public static void Load(string name)
        {
            objects.Clear();
            destroyed.Clear();
            touching.Clear();
            scene = name;
            builders[name]();
            StartNew();
        }

        /// <summary>
        /// One fixed step: while time runs, FixedUpdate, bodies moving and triggers; then the
        /// destroyed objects go, a scene asked for is loaded, and new scripts start.
        /// </summary>
        public static void Step()
        {
            if (Time.timeScale > 0)
            {
                Time.time += step;
                foreach (MonoBehaviour script in Each<MonoBehaviour>().Where(s => s.enabled))
                {
                    Call(script, "FixedUpdate");
                }
                foreach (Rigidbody2D body in Each<Rigidbody2D>())
                {
                    body.transform.Translate((Vector3)body.velocity * step, Space.World);
                }
                Triggers();
            }
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
            else
            {
                StartNew();
            }
        }

        /// <summary>Sends OnTriggerEnter2D to both objects of each pair of colliders that begin to overlap.</summary>
        static void Triggers()
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            List<Collider2D> colliders = Each<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (!colliders[i].Overlaps(colliders[j]))
                    {
                        continue;
                    }
                    now.Add(pair);
                    if (!touching.Contains(pair))
                    {
                        Send(colliders[i], colliders[j]);
                        Send(colliders[j], colliders[i]);
                    }
                }
            }
            touching = now;
        }

        static void Send(Collider2D to, Collider2D other)
        {
            foreach (MonoBehaviour script in to.GetComponents<MonoBehaviour>())
            {
                Call(script, "OnTriggerEnter2D", other);
            }
        }

        static void StartNew()
        {
            foreach (MonoBehaviour script in Each<MonoBehaviour>().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
        }

        static List<T> Each<T>()
        {
            return objects.SelectMany(o => o.GetComponents<T>()).ToList();
        }

        /// <summary>Unity calls these methods though they are private.</summary>
        static void Call(MonoBehaviour script, string method, params object[] arguments)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, arguments);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Engine.step;
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            quitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene replaces the running one at the end of the step.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
