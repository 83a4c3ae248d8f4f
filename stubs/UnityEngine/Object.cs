// Stand-in for Unity: Object, GameObject and components, with the host's AddComponent, SetActive and SendMessage.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Copy(original as GameObject);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var copy = Copy(original as GameObject);
            copy.transform.position = parent.position;
            return copy as T;
        }

        static GameObject Copy(GameObject original)
        {
            // The copy starts active even when the original is inactive, unlike Unity, whose clone
            // keeps the original's active state.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            var parts = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            foreach (var c in parts)
            {
                c.gameObject = copy;
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v == original)
                        {
                            f.SetValue(c, copy);
                        }
                        else if (v is Component o && o.gameObject == original)
                        {
                            f.SetValue(c, parts[original.components.IndexOf(o)]);
                        }
                    }
                }
                if (c is MonoBehaviour b)
                {
                    b.started = false;
                }
            }
            copy.components = parts;
            copy.transform = (Transform)parts[0];
            return copy;
        }

        /// <summary>
        /// Removal is immediate, and a component argument removes nothing, unlike Unity, which
        /// destroys the object or the component later in the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.objects.Remove(obj as GameObject);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.timed.Add((obj as GameObject, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool TryGetComponent<T>(out T component) where T : Component
        {
            component = GetComponent<T>();
            return component != null;
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                b.Call(methodName, value);
            }
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.active && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Engine.Frame starts and updates behaviours whatever this flag says, unlike Unity, which
        /// skips Update on disabled ones.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Call(string methodName, object value = null)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}
