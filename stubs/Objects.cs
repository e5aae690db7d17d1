// Stand-in for the Unity engine: objects, components, the hierarchy and Instantiate, with only the
// members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        // Copies the whole hierarchy; references inside the original point at the copy's own parts.
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            foreach (var pair in map.Where(p => p.Key is Behaviour)) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.parent = parent;
            Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map) {
            var copy = new GameObject(source.name) { active = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.forward = source.transform.forward;
            foreach (var part in source.components.Where(c => !(c is Transform))) {
                var clone = (Component)Activator.CreateInstance(part.GetType(), true);
                copy.Attach(clone);
                map[part] = clone;
            }
            foreach (Transform child in source.transform) Clone(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
            for (Type type = from.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType) {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField))) field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map) {
            if (value is Object obj) return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            if (value is Array array) {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list) {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value == null || !value.GetType().IsDefined(typeof(SerializableAttribute)) || value.GetType().IsPrimitive || value is string) return value;
            var clone = Activator.CreateInstance(value.GetType());
            CopyFields(value, clone, map);
            return clone;
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
        }

        public void SetActive(bool value) {
            active = value;
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T();
            Attach(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) {
            component = GetComponent<T>();
            return component != null;
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            var coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) {
            coroutine.stopped = true;
            Engine.coroutines.Remove(coroutine);
        }
    }

    public class Coroutine {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int frame;
        internal bool stopped;

        // Runs the body up to its next yield; any yielded value waits one frame.
        internal void Step() {
            frame = Engine.frame;
            try {
                if (!routine.MoveNext()) stopped = true;
            } catch (Exception e) {
                Engine.LogException(e);
                stopped = true;
            }
            if (stopped) Engine.coroutines.Remove(this);
        }
    }

    public class ScriptableObject : Object {
        /// <summary>
        /// Unity also calls the new object's Awake and OnEnable; this stub only constructs it.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component, IEnumerable {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        /// <summary>
        /// forward is a plain field here: it is stored as given, not normalized, and does not turn
        /// with the parent, unlike Unity, where forward is derived from the rotation.
        /// </summary>
        public Vector3 forward = new Vector3(0, 0, 1);

        public Vector3 position {
            // The parent's position plus localPosition, with no parent rotation or scale applied,
            // unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // Keeps the local position.
        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Only direct children are matched by name; Unity's Find also accepts a path with slashes.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(child => child.name == name);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
