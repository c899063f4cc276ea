// Plain stand-in for Unity's engine: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Ignores min and max, which Unity's RangeAttribute keeps in its public min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public class Object
    {
        internal volatile bool destroyed;
        private string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool left = a, right = b;
            return left && right ? ReferenceEquals(a, b) : left == right;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj)
        {
            if (obj) Host.destroyQueue.Add(obj);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Host.Clone(original, clone => clone.transform.SetParent(parent, worldPositionStays));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Host.Clone(original, clone =>
            {
                clone.transform.SetParent(parent, false);
                clone.transform.SetPositionAndRotation(position, rotation);
            });
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal Host.Scene scene;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            scene = Host.scene;
            transform = new Transform { gameObject = this };
            this.components.Add(transform);
            scene?.roots.Add(this);
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            this.transform = transform;
            transform.gameObject = this;
            components.Add(transform);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal Host.Scene Scene => transform.root.gameObject.scene;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) Host.Activate(this, !before);
        }

        /// <summary>
        /// Compares plain strings, so a tag that is not defined just gives false here, where Unity
        /// reports an error.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour b && Scene != null && activeInHierarchy && !Host.loading) Host.Wake(b);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.Where(c => c).OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.Where(c => c).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (!includeInactive && !activeInHierarchy) return found.ToArray();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
                if (includeInactive || child.gameObject.active) Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default;
        }

        /// <summary>
        /// Matches only a whole object name, whereas Unity's Find also accepts a hierarchy path
        /// separated by '/'.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.scene?.roots.SelectMany(r => Host.Tree(r.transform))
                .FirstOrDefault(t => t.gameObject.name == name && t.gameObject.activeInHierarchy)?.gameObject;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool enabledSelf = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (gameObject.Scene != null && gameObject.activeInHierarchy && awoken && !Host.loading)
                    Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => enabledSelf && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            Host.Step(co);
            return co;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
        internal bool atEndOfFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
