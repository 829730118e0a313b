// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string object_name = "";
        public virtual string name { get { return object_name; } set { object_name = value; } }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return this == o as Object; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Host.Clone(original, g => { g.transform.position = position; g.transform.rotation = rotation; });
        }
        public static void Destroy(Object o) { Host.DestroyLater(o); }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only constructs the instance. Unity's CreateInstance also calls Awake and
        /// OnEnable on the new ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool prefab;
        [NonSerialized] private bool active_self = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active_self; } }
        public bool activeInHierarchy { get { return active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            // Deactivating only clears the flag, and no message is sent. Unity calls OnDisable on
            // the object's behaviours, and on those of its children, when the object leaves the
            // hierarchy.
            active_self = value;
            if (value) Host.WakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            c.OnAdded();
            Host.WakeObject(this);
            return c;
        }
        internal Component Attach(Component c)
        {
            c.game_object = this;
            components.Add(c);
            if (c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { T[] all = GetComponentsInChildren<T>(includeInactive); return all.Length > 0 ? all[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }
        private static void Collect<T>(GameObject g, List<T> found, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (Component c in g.components) if (c is T && !c.destroyed) found.Add((T)(object)c);
            foreach (Transform child in g.transform.children) Collect(child.gameObject, found, inactive);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject game_object;
        public GameObject gameObject { get { return game_object; } }
        public Transform transform { get { return game_object.transform; } }
        public override string name { get { return game_object.name; } set { game_object.name = value; } }
        internal virtual void OnAdded() { }
        public bool CompareTag(string t) { return game_object.CompareTag(t); }
        public T GetComponent<T>() { return game_object.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return game_object.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return game_object.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        private bool is_enabled = true;
        /// <summary>
        /// Setting enabled only stores the flag in this stub. Unity also sends OnEnable or
        /// OnDisable when the value changes on an active object.
        /// </summary>
        public bool enabled { get { return is_enabled; } set { is_enabled = value; } }
        public bool isActiveAndEnabled { get { return is_enabled && gameObject.activeInHierarchy; } }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        [NonSerialized] internal Transform parent_transform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return parent_transform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }

        public Vector3 position
        {
            // Parent rotation and position go into the world pose, but no scale does. In Unity,
            // the parent's scale also multiplies the local position.
            get { return parent_transform == null ? localPosition : parent_transform.position + parent_transform.rotation * localPosition; }
            set { localPosition = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * (value - parent_transform.position); }
        }
        public Quaternion rotation
        {
            get { return parent_transform == null ? localRotation : parent_transform.rotation * localRotation; }
            set { localRotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
        }

        // The world pose is kept, as Unity's SetParent does by default.
        public void SetParent(Transform p)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            if (parent_transform != null) parent_transform.children.Remove(this);
            parent_transform = p;
            if (p != null) p.children.Add(this);
            position = pos; rotation = rot;
            if (p != null && gameObject.activeInHierarchy) Host.WakeTree(gameObject);
        }

        public void Translate(Vector3 v) { position += rotation * v; }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waiting;
        internal float resume_time;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            Host.Step(c);
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { Host.coroutines.RemoveAll(c => c.routine == routine); }

        public void Invoke(string method, float time)
        {
            Host.Later(time, () => { if (this) Host.Send(this, method); });
        }
    }
}
