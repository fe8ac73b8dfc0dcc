// Stands in for Unity's engine API (not Unity's code): objects, components and transforms, written
// from what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        public virtual string name { get; set; }

        internal virtual bool alive => !destroyed;
        static bool Dead(Object o) => (object)o == null || !o.alive;
        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == (object)b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => id;

        /// <summary>
        /// The rotation argument is ignored and the copy gets no parent, unlike Unity, which
        /// applies the rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject clone = Clone(original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            return clone;
        }

        /// <summary>Removed at the end of the frame.</summary>
        public static void Destroy(Object obj) {
            // A component passed here is ignored, unlike Unity, which removes it from its object
            // at the end of the frame.
            if (obj is GameObject g) Engine.destroyQueue.Add(g);
        }

        static GameObject Clone(GameObject source, Transform parent) {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform))) {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.id = ++nextId;
                if (clone is MonoBehaviour m) m.awoken = m.started = false;
                // Collections are copied, as Unity's serializer does, not shared with the original.
                foreach (FieldInfo f in GameObject.Fields(c.GetType()))
                    if (f.GetValue(c) is ICollection list && !(list is Array)) f.SetValue(clone, Activator.CreateInstance(f.FieldType, list));
                copy.components.Add(clone);
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform);
            return copy;
        }
    }

    public sealed class GameObject : Object {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable is sent, unlike Unity, which calls them when activity changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Takes the object and its children out of the scene: a template, as a prefab asset is.</summary>
        public GameObject AsPrefab() {
            scene.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.AsPrefab();
            return this;
        }

        internal static IEnumerable<FieldInfo> Fields(Type t) =>
            t == null ? Enumerable.Empty<FieldInfo>() : t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Concat(Fields(t.BaseType));

        public T AddComponent<T>() where T : Component {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            // Unity's serializer never leaves a serialized list or [Serializable] class field null.
            foreach (FieldInfo f in Fields(typeof(T)))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.FieldType.IsClass && f.FieldType.Attributes.HasFlag(TypeAttributes.Serializable)
                    && f.FieldType != typeof(string) && !f.FieldType.IsArray && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) {
            component = GetComponent<T>();
            return component != null;
        }

        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>Calls the method of that name on each behaviour of the object, private ones too.</summary>
        public void SendMessage(string methodName, object value = null) {
            // A name that no behaviour has is passed over silently here, unlike Unity, whose
            // default SendMessage logs an error when nothing receives it.
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) Engine.Call(b, methodName, value);
        }

        internal void Kill() {
            destroyed = true;
            scene.Remove(this);
            transform.parent?.children.Remove(transform);
            foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool alive => gameObject.alive;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        public Transform parent { get; private set; }

        public void SetParent(Transform p, bool worldPositionStays) {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position {
            // Position combines only parent positions and scales and ignores eulerAngles, unlike
            // Unity, where a parent's rotation turns the offset.
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set {
                if (parent == null) { localPosition = value; return; }
                Vector3 d = value - parent.position, s = parent.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position += translation;
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
