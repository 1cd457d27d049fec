// Stand-in of the Unity engine (not Unity itself): objects, components and transforms, with the
// members that the game's scripts call and the few that the host needs to drive a frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal int id = NewId();
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        internal static int NewId() => ++count;

        /// <summary>A destroyed object counts as false, as in Unity.</summary>
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        /// <summary>Copies a prefab or a live object (only GameObjects are copied here).</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone(original as GameObject);

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

        public static void DestroyObject(Object obj) => Destroy(obj);

        /// <summary>
        /// Only a GameObject is accepted here, and passing a component throws InvalidCastException,
        /// whereas Unity keeps the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live = true, kept;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
            Engine.created.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy && live) Engine.WakeTree(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// The name is matched whole, so a name with slashes finds only an object named exactly
        /// that, whereas Unity reads slashes as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// A tag that no object has gives null here, and so does a tag that is not defined, which
        /// Unity rejects with an exception.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>What the host's look prints for this component, if anything.</summary>
        internal virtual string Show() => null;

        internal virtual Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            copy.id = NewId();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it calls no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.timers.Add(new Engine.Timer(this, methodName, time, 0));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer(this, methodName, time, repeatRate));

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>World position is the parent's plus the local one; parent rotation and scale are ignored.</summary>
    public sealed class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 angles;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        static float Wrap(float angle)
        {
            angle %= 360;
            if (angle < 0) angle += 360;
            return angle >= 360 ? 0 : angle;
        }

        public Vector3 forward
        {
            get
            {
                double yaw = angles.y * System.Math.PI / 180, pitch = angles.x * System.Math.PI / 180;
                return new Vector3((float)(System.Math.Sin(yaw) * System.Math.Cos(pitch)), (float)-System.Math.Sin(pitch),
                    (float)(System.Math.Cos(yaw) * System.Math.Cos(pitch)));
            }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            double flat = System.Math.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3((float)(-System.Math.Atan2(d.y, flat) * 180 / System.Math.PI),
                (float)(System.Math.Atan2(d.x, d.z) * 180 / System.Math.PI), 0);
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public Transform GetChild(int index) => children[index];

        public int childCount => children.Count;
    }
}
