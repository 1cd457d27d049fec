// Stand-in of the Unity engine (not Unity itself): audio, animation, rendering, camera and plain
// box physics. Nothing is drawn or heard: AudioSource.Play prints the clip, and the others keep
// what the host's look prints.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Components only record state for the host's look: AudioSource and Animator keep a name and a
    /// flag, Rigidbody adds no motion, and Physics tests only box colliders taken from Engine.
    /// </summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing, paused;

        public void Play()
        {
            playing = true;
            paused = false;
            Console.WriteLine("play " + clip?.name);
        }

        public void Pause() => paused = true;

        public void UnPause() => paused = false;

        internal override string Show() => clip ? $"audio {clip.name} " + (paused ? "paused" : playing ? "playing" : "stopped") : null;
    }

    /// <summary>Remembers the last trigger or state played.</summary>
    public class Animator : Behaviour
    {
        string state;

        public void SetTrigger(string name) => state = name;

        public void Play(string stateName) => state = stateName;

        internal override string Show() => state == null ? null : "animator " + state;
    }

    public class Animation : Behaviour
    {
        string state;

        public void Play(string animation) => state = animation;

        internal override string Show() => state == null ? null : "animation " + state;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with that name, where Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;

        internal override string Show() => material ? "material " + material.name : null;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Ignores whether the Camera component is enabled, which Unity's Camera.main requires.
        /// </summary>
        public static Camera main =>
            Engine.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>A plain projection: 100 pixels a unit around the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x * 100, Screen.height / 2f + d.y * 100, d.z);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>Its world box is the position plus center, its size times localScale; rotation is ignored.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Min => transform.position + center - Half;
        internal Vector3 Max => transform.position + center + Half;
        Vector3 Half => new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z) * 0.5f;

        internal bool Overlaps(BoxCollider o) =>
            Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y && Min.z < o.Max.z && o.Min.z < Max.z;

        internal bool Holds(Vector3 p) => Min.x <= p.x && p.x <= Max.x && Min.y <= p.y && p.y <= Max.y && Min.z <= p.z && p.z <= Max.z;
    }

    public class Rigidbody : Component { }

    public class Collision
    {
        internal Collision(Collider other) => transform = other.transform;

        public Transform transform { get; }
    }

    public struct RaycastHit { }

    public static class Physics
    {
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);

        /// <summary>Whether a box lies along the ray within maxDistance; a box that holds the ray's start is skipped.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            // Left empty, unlike Unity, which fills in the hit's point, distance and collider.
            hitInfo = new RaycastHit();
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            foreach (var box in Engine.Boxes())
            {
                if (box.Holds(origin)) continue;
                Vector3 min = box.Min, max = box.Max;
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                double near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (d[i] == 0)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) near = double.MaxValue;
                        continue;
                    }
                    double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far) return true;
            }
            return false;
        }
    }
}
