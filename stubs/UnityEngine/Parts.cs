// Stand-in for Unity: physics, camera, mesh, audio, canvas and colour, and the UI's Text, Image and Slider.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    /// <summary>
    /// Every collider is a sphere whose radius is half the largest scale axis, whatever its shape,
    /// and every pair acts as a trigger.
    /// </summary>
    public class Collider : Component
    {
        internal float radius => MathF.Max(transform.localScale.x, MathF.Max(transform.localScale.y, transform.localScale.z)) / 2;
    }

    public struct Ray
    {
        internal Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float k = MathF.Tan(MathF.PI / 6) / (Screen.height / 2f);
            var d = transform.rotation * new Vector3((pos.x - Screen.width / 2f) * k, (pos.y - Screen.height / 2f) * k, 1);
            return new Ray { origin = transform.position, direction = d * (1 / d.magnitude) };
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var c in Engine.Live<Collider>())
            {
                var o = ray.origin - c.transform.position;
                float b = Vector3.Dot(o, ray.direction), disc = b * b - Vector3.Dot(o, o) + c.radius * c.radius;
                float t = -b - MathF.Sqrt(MathF.Max(disc, 0));
                if (disc >= 0 && t >= 0 && t < nearest)
                {
                    nearest = t;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Mesh
    {
        Vector3[] v = new Vector3[0], n = new Vector3[0];
        public Vector3[] vertices { get => v.ToArray(); set => v = value.ToArray(); }
        public Vector3[] normals { get => n.ToArray(); set => n = value.ToArray(); }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// time stays wherever it is set; nothing here plays the clip or advances time as Unity
        /// does.
        /// </summary>
        public float time, volume = 1;
    }

    public class Canvas : Behaviour
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Color color;
    }

    public class Slider : MonoBehaviour
    {
        float v, min, max = 1;

        public float value { get => v; set => v = MathF.Min(MathF.Max(value, min), max); }
        public float minValue { get => min; set { min = value; this.value = v; } }
        public float maxValue { get => max; set { max = value; this.value = v; } }
    }
}
