// Stand-in for the game engine's object model (the engine is not rebuilt): objects, game objects,
// components and behaviours with the transform hierarchy, written from what src/ calls. A
// destroyed object compares equal to null. World position = parent's position + parent's world
// scale x local position; there is no rotation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            // Two distinct destroyed objects compare equal here because both count as gone; in
            // Unity two non-null references compare by identity even when both are destroyed, so
            // they are unequal.
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;

        public static GameObject Instantiate(GameObject original) => Host.Clone(original);
        public static void Destroy(Object obj) => Host.destroyQueue.Add(obj);
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target) =>
            (target is Component component ? component.gameObject : (GameObject)target).kept = true;

        public static Object FindObjectOfType(Type type) =>
            Host.ActiveObjects().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Host.roots.Add(transform);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Host.Activate(this);
            if (!value)
                foreach (var body in Host.Tree(this).SelectMany(g => g.components).OfType<Rigidbody2D>())
                    body.velocity = Vector2.zero;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            if (activeInHierarchy && component is MonoBehaviour behaviour) Host.Wake(behaviour);
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it calls no OnEnable or OnDisable, unlike Unity's
        /// enabled property, which does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<(double due, string method)> invokes = new List<(double, string)>();
        internal readonly List<(double due, int frame, IEnumerator routine)> routines = new List<(double, int, IEnumerator)>();

        public void Invoke(string methodName, float time) => invokes.Add((Host.time + time, methodName));
        /// <summary>
        /// Returns nothing in this stub, unlike Unity, where StartCoroutine returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and scale.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                bool was = gameObject.activeInHierarchy;
                Vector3 worldPosition = position, worldScale = lossyScale;
                Attach(value);
                position = worldPosition;
                localScale = value is null ? worldScale : Divide(worldScale, value.lossyScale);
                if (!was && gameObject.activeInHierarchy) Host.Activate(gameObject);
            }
        }

        internal List<Transform> Siblings => parentTransform is null ? Host.roots : parentTransform.children;

        internal void Attach(Transform newParent)
        {
            Siblings.Remove(this);
            parentTransform = newParent;
            Siblings.Add(this);
        }

        public Vector3 lossyScale => parentTransform is null ? localScale : Multiply(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + Multiply(parentTransform.lossyScale, localPosition);
            set => localPosition = parentTransform is null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetAsFirstSibling()
        {
            Siblings.Remove(this);
            Siblings.Insert(0, this);
        }

        public void SetAsLastSibling() => Attach(parentTransform);

        static Vector3 Multiply(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z));
        static float Divide(float a, float b) => b == 0 ? 0 : a / b;
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// Does nothing in this stub, unlike Unity, which adds the required component when this one is
    /// added.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class ExecuteInEditMode : Attribute { }
}
