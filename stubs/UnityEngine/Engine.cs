// Stand-in of the Unity engine's player loop: lifecycle messages, scene loads, copies of prefabs,
// Destroy, Invoke, coroutines and trigger and collision messages. The host drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a fixed-step frame loop over the live objects. Each frame adds 1/targetFrameRate
    /// seconds to time instead of the measured time. Trigger and collision enter messages are sent
    /// after LateUpdate, where Unity's physics sends them before Update, and no Stay or Exit
    /// messages are sent at all.
    /// </summary>
    internal static class Engine
    {
        internal sealed class Timer
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float repeat;
            internal double due;

            internal Timer(MonoBehaviour owner, string method, float time, float repeat)
            {
                this.owner = owner;
                this.method = method;
                this.repeat = repeat;
                due = Engine.time + time;
            }
        }

        /// <summary>Live objects of every depth in the order they were made; prefabs are not among them.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> created = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        static readonly List<(Object target, double time)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        internal static double time;
        static int frame;
        internal static string nextScene;
        /// <summary>Set by the host: makes the objects of the named scene.</summary>
        internal static Action<string> buildScene;
        internal static string www = "stubs/www";

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy);

        static MonoBehaviour[] Scripts(GameObject go) =>
            go.activeInHierarchy ? go.components.OfType<MonoBehaviour>().ToArray() : new MonoBehaviour[0];

        /// <summary>One frame of 1/targetFrameRate seconds; click runs where the event system would.</summary>
        internal static void Frame(Action click = null)
        {
            frame++;
            Time.deltaTime = 1f / Application.targetFrameRate;
            time += Time.deltaTime;
            Time.time = (float)time;
            for (int i = 0; i < objects.Count; i++) // objects made by a Start start in the same pass
                foreach (var b in Scripts(objects[i]))
                    if (b.enabled && b.awoken && !b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
            click?.Invoke();
            Each("Update");
            foreach (var t in timers.ToArray())
            {
                if (t.owner.destroyed)
                {
                    timers.Remove(t);
                    continue;
                }
                if (t.due > time + 1e-6) continue;
                if (t.repeat > 0) t.due += t.repeat;
                else timers.Remove(t);
                Send(t.owner, t.method);
            }
            foreach (var c in coroutines.ToArray())
                if (c.owner.destroyed || c.frame != frame && !Step(c.owner, c.routine)) coroutines.Remove(c);
            Each("LateUpdate");
            Collide();
            Input.tap = false;
            EndFrame();
        }

        static void Each(string message)
        {
            foreach (var go in objects.ToArray())
                foreach (var b in Scripts(go))
                    if (b.enabled && b.started) Send(b, message);
        }

        /// <summary>Destroys what is due, then loads the scene asked for.</summary>
        internal static void EndFrame()
        {
            foreach (var d in doomed.Where(d => d.time <= time + 1e-6).ToList())
            {
                doomed.Remove(d);
                Kill(d.target);
            }
            if (nextScene == null) return;
            string name = nextScene;
            nextScene = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(go);
            buildScene(name);
            WakeCreated();
        }

        internal static void Destroy(Object target, float t) => doomed.Add((target, time + t));

        static void Kill(Object target)
        {
            if (target.destroyed) return;
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                if (component is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                return;
            }
            if (!(target is GameObject go))
            {
                target.destroyed = true;
                return;
            }
            foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
            // OnDestroy is sent without the OnDisable that Unity sends first to enabled behaviours
            // of a destroyed object.
            foreach (var b in go.components.OfType<MonoBehaviour>())
                if (b.awoken) Send(b, "OnDestroy");
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
            go.live = false;
            objects.Remove(go);
            go.transform.parentTransform?.children.Remove(go.transform);
        }

        /// <summary>Takes an object made by the host, with its children, out of the scene: a prefab.</summary>
        internal static GameObject Prefab(GameObject go)
        {
            go.live = false;
            objects.Remove(go);
            foreach (var child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        /// <summary>Awake once and OnEnable for an object that has become live and active.</summary>
        static void Wake(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled) Send(b, "OnEnable");
            }
        }

        internal static void WakeTree(GameObject go)
        {
            Wake(go);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) WakeTree(child.gameObject);
        }

        static void WakeCreated()
        {
            var fresh = created.ToArray();
            created.Clear();
            foreach (var go in fresh)
                if (go.live && go.activeInHierarchy) Wake(go);
        }

        /// <summary>A live copy; fields that point inside the original point at the copy's own objects.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, null, map);
            // Only fields holding an Object or an Object array are remapped, so a List of objects
            // in the copy still points into the original, where Unity remaps serialized lists too.
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
                for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            WakeCreated();
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            var from = original.transform;
            var to = go.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.eulerAngles = from.eulerAngles;
            to.parentTransform = parent;
            parent?.children.Add(to);
            map[original] = go;
            map[from] = to;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in from.children) CloneTree(child.gameObject, to, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (!(value is Object[] array)) return value;
            var copy = (Object[])array.Clone();
            for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Remap(copy[i], map);
            return copy;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (Step(owner, routine)) coroutines.Add((owner, routine, frame));
        }

        static bool Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(owner, "coroutine", e);
                return false;
            }
        }

        /// <summary>Calls a message by name, private ones too; an exception is printed, as Unity logs it.</summary>
        internal static void Send(MonoBehaviour b, string message, object argument = null)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report(b, message, e.InnerException);
            }
        }

        internal static void Send(GameObject go, string message, object argument)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) Send(b, message, argument);
        }

        static void Report(MonoBehaviour b, string where, Exception e) =>
            Debug.Log($"exception in {b.GetType().Name}.{where}: {e.GetType().Name}: {e.Message}");

        internal static IEnumerable<BoxCollider> Boxes() => Active().SelectMany(g => g.components.OfType<BoxCollider>());

        /// <summary>An overlap that begins, where one side has a Rigidbody, sends the enter messages to both.</summary>
        static void Collide()
        {
            var boxes = Boxes().ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            var begun = new List<(BoxCollider, BoxCollider)>();
            foreach (var a in boxes.Where(HasBody))
                foreach (var b in boxes)
                {
                    if (b.gameObject == a.gameObject || !a.Overlaps(b)) continue;
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    if (now.Add(pair) && !touching.Contains(pair)) begun.Add(pair);
                }
            touching = now;
            foreach (var (a, b) in begun)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter", b);
                    Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Send(a.gameObject, "OnCollisionEnter", new Collision(b));
                    Send(b.gameObject, "OnCollisionEnter", new Collision(a));
                }
            }
        }

        static bool HasBody(Component c)
        {
            for (var t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null) return true;
            return false;
        }
    }
}
