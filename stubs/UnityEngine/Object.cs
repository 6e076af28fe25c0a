// Stand-in for the Unity engine: objects, game objects and components. Only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_Name; }
            set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
        }

        // As in the engine, a destroyed object compares equal to null.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>A texture holds no memory here, so only a GameObject has anything to destroy.</summary>
        public static void Destroy(Object obj) { if (obj is GameObject go) Engine.Destroy(go); }

        /// <summary>
        /// Only a GameObject is accepted here: a Component throws InvalidCastException, whereas
        /// Unity applies DontDestroyOnLoad to the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects can be cloned in this stub: passing a Component throws
            // InvalidCastException, while Unity clones its GameObject and returns the matching
            // component of the copy.
            return (T)(Object)Engine.Clone((GameObject)(Object)original);
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).Cast<Object>().FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

        /// <summary>Active scene objects of that type, in creation order, as an array of that type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(type.IsInstanceOfType));
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.AwakeTree(this, true);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>This object's and its active children's components.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            void Walk(Transform t)
            {
                if (!t.gameObject.activeSelf) return;
                found.AddRange(t.gameObject.components.OfType<T>());
                foreach (Transform child in t.children) Walk(child);
            }
            Walk(transform);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Engine.EmptySerializedLists(c);
            components.Add(c);
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => routine.stopped = true;
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here; Unity's CreateInstance also calls the new object's
        /// Awake.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
