// Stand-in for the Unity engine's object model (Unity is not on these machines): GameObjects,
// components, MonoBehaviour messages, invokes and coroutines, as the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) { bool la = a, lb = b; return la && lb ? ReferenceEquals(a, b) : la == lb; }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o) => Loop.Destroy(o);

        /// <summary>
        /// This stub marks the root above whatever object it is given as kept; Unity accepts only
        /// root objects or their components, and otherwise warns and keeps nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            var t = o is Component c ? c.transform : ((GameObject)o).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }

        /// <summary>Copies a GameObject with its children and components; references inside the copy point at the copy.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Copy(original.transform, null, map).gameObject;
            clone.name = original.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(Loop.Declared))
                        if (f.GetValue(c) is Object v && map.TryGetValue(v, out var r)) f.SetValue(c, r);
            Loop.Wake();
            return clone;
        }

        static Transform Copy(Transform src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = src.gameObject;
            var go = new GameObject(g.name) { tag = g.tag, layer = g.layer, activeSelf = g.activeSelf };
            go.transform.parent = parent;
            go.transform.localPosition = src.localPosition;
            go.transform.localRotation = src.localRotation;
            map[g] = go;
            map[src] = go.transform;
            foreach (var c in g.components.Where(c => c != src))
            {
                // MemberwiseClone copies fields shallowly, so lists and arrays stay shared with
                // the original; Unity deep-copies serialized lists and arrays into the clone.
                var k = (Component)c.MemberwiseClone();
                k.awoken = k.started = false;
                go.Attach(k);
                map[c] = k;
            }
            foreach (var child in src.children) Copy(child, go.transform, map);
            return go.transform;
        }

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool kept, pending;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Attach(transform = new Transform());
            Loop.Objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Camera camera => GetComponent<Camera>();

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Loop.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            Loop.Wake();
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Loop.Components.Add(c);
        }

        public T GetComponent<T>() => (T)(object)components.Find(typeof(T).IsInstanceOfType);

        /// <summary>
        /// Inactive children are collected too; Unity's overload without an includeInactive
        /// argument skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            void Collect(Transform t) { list.AddRange(t.gameObject.components.OfType<T>()); t.children.ForEach(Collect); }
            Collect(transform);
            return list.ToArray();
        }

        public static GameObject Find(string name) => Loop.Objects.Find(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToList()) found |= Loop.Call(c, method, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + method + " has no receiver on " + name);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        /// <summary>
        /// Unity prints the object name with the type in parentheses; this gives only the type
        /// name.
        /// </summary>
        public override string ToString() => GetType().Name;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public override string ToString() => GetType().Name + (enabled ? "" : " (disabled)");
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float time) => InvokeRepeating(method, time, -1);
        public void InvokeRepeating(string method, float time, float repeatRate) =>
            Loop.Invokes.Add(new Loop.Timer { Owner = this, Method = method, Due = Loop.Now + time, Rate = repeatRate });
        public void StartCoroutine(IEnumerator routine) => Loop.Resume(new Loop.Timer { Owner = this, Routine = routine });
        public void StopAllCoroutines() => Loop.Stop(this);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentT;
            // Reparenting keeps the local position and rotation, so the world pose moves with the
            // new parent; Unity's parent setter keeps the world pose. Scale is not modelled at
            // all.
            set { parentT?.children.Remove(this); parentT = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
            set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.Find(c => c.name == name);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>
    /// The required type is ignored, so AddComponent adds nothing extra; Unity adds the required
    /// component along with the script.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
