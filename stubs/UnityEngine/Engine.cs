// Stand-in for Unity: the frame loop (Engine.Frame), scenes, time, input, screen, cursor, random and application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject obj, float time)> timed = new List<(GameObject, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Frame(float deltaTime)
        {
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (var d in timed.Where(d => d.time <= Time.time).ToList())
            {
                timed.Remove(d);
                objects.Remove(d.obj);
            }
            foreach (var b in Live<MonoBehaviour>())
            {
                if (!b.started && InScene(b.gameObject))
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (var b in Live<MonoBehaviour>())
            {
                if (b.started && InScene(b.gameObject))
                {
                    b.Call("Update");
                }
            }
            foreach (var r in Live<Rigidbody>())
            {
                r.transform.position += r.velocity * deltaTime;
            }
            var colliders = Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if ((colliders[i].transform.position - colliders[j].transform.position).magnitude < colliders[i].radius + colliders[j].radius)
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            // Only Enter and Stay are sent; a pair that separates gets no OnTriggerExit here,
            // unlike Unity, which sends one.
            foreach (var (a, b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                if (InScene(a.gameObject) && InScene(b.gameObject))
                {
                    a.gameObject.SendMessage(message, b);
                }
                if (InScene(a.gameObject) && InScene(b.gameObject))
                {
                    b.gameObject.SendMessage(message, a);
                }
            }
            touching = now;
        }

        internal static List<T> Live<T>() where T : Component
        {
            return objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static bool InScene(GameObject obj)
        {
            return obj.active && objects.Contains(obj);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool[] mouseButtons = new bool[3];
        public static Vector3 mousePosition;

        /// <summary>
        /// An axis name never set here reads 0, unlike Unity, which throws for an axis that is not
        /// set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out var v) ? v : 0f;
        }

        public static bool GetMouseButton(int button)
        {
            return mouseButtons[button];
        }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float value => (float)random.NextDouble();

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + value * (maxInclusive - minInclusive);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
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
        static Scene active;

        /// <summary>
        /// The old objects go at once and inactive ones stay, unlike Unity, which finishes loading
        /// later and removes every object of the old scene that is not marked to persist.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.objects.RemoveAll(o => o.active);
            active.buildIndex = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }
    }
}
