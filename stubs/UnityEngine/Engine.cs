// Stand-in for the Unity engine: the player loop (life cycle, messages, coroutines, Invoke, time,
// scene loads) and Instantiate. Host is the engine's own part, driven by the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool building;
        internal static int pendingScene = -1;
        internal static int frame;
        internal static float scaledTime, realTime;

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Members).FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message by name, private or inherited; an exception is logged, as the engine does.</summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static void SendToObject(GameObject go, string name, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Send(b, name, args);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());

        internal static void SendToAll(string name, params object[] args)
        {
            foreach (MonoBehaviour b in LiveBehaviours()) if (!b.destroyed) Send(b, name, args);
        }

        // ---- life cycle ----

        internal static void Awake(Component c)
        {
            if (building || c.awoken || c.go.prefab) return;
            c.awoken = true;
            Send(c, "Awake");
            Enable(c);
        }

        static void Enable(Component c)
        {
            if (c is Behaviour { enabled: true }) Send(c, "OnEnable");
        }

        /// <summary>Wakes the tree's new components; on a reactivation, the awake ones get OnEnable again.</summary>
        internal static void AwakeTree(GameObject go, bool reactivated = false)
        {
            if (building || go.prefab || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (reactivated && c.awoken) Enable(c);
                else Awake(c);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject, reactivated);
        }

        /// <summary>The serialized List and array fields of a new component start empty, as after deserializing.</summary>
        internal static void EmptySerializedLists(Component c)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (!serialized || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(c) != null) continue;
                    if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        internal static void Destroy(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            objects.Remove(go);
            go.transform.m_Parent?.children.Remove(go.transform);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            // No OnDisable precedes OnDestroy here, whereas Unity first calls OnDisable on an
            // enabled behaviour of an active object.
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            if (!(c is Transform)) c.go.components.Remove(c);
        }

        // ---- scenes ----

        internal static void LoadScene(int index)
        {
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept) Destroy(go);
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray()) AwakeTree(go);
        }

        // ---- the frame ----

        internal static void Frame()
        {
            frame++;
            realTime += FrameTime;
            scaledTime += FrameTime * Time.timeScale;

            foreach (MonoBehaviour b in LiveBehaviours().Where(b => b.enabled && !b.started).ToArray())
            {
                b.started = true;
                Send(b, "Start");
            }
            void Tick(string message)
            {
                foreach (MonoBehaviour b in LiveBehaviours()) if (b.enabled && b.started && !b.destroyed) Send(b, message);
            }
            // FixedUpdate runs exactly once per frame while timeScale is above zero, unlike Unity,
            // which runs it once per fixed time step, so zero or several times in a frame.
            if (Time.timeScale > 0) Tick("FixedUpdate");
            // No LateUpdate follows, although Unity sends it after every Update.
            Tick("Update");

            foreach (var call in invokes.Where(i => i.due <= scaledTime).ToArray())
            {
                invokes.Remove(call);
                if (!call.owner.destroyed) Send(call.owner, call.method);
            }
            StepCoroutines(false);
            DG.Tweening.DOTween.Step(FrameTime * Time.timeScale, FrameTime);
            StepCoroutines(true);
            if (pendingScene >= 0) LoadScene(pendingScene);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.stopped = true;
                if (co.stopped || co.done) { coroutines.Remove(co); continue; }
                if (co.Ready(endOfFrame)) co.Advance();
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, scaledTime + time));

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Destroy(go);
            coroutines.Clear();
            invokes.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            pendingScene = -1;
            Time.timeScale = 1f;
        }

        // ---- Instantiate ----

        /// <summary>
        /// Copies the hierarchy and every component's fields; references to objects inside the
        /// original (also in arrays and lists) point at their copies. The copy is a scene object.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject Copy(GameObject from, Transform parent)
            {
                var to = new GameObject(from.name, from.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
                {
                    tag = from.tag, active = from.active
                };
                map[from] = to;
                to.transform.m_Parent = parent;
                parent?.children.Add(to.transform);
                foreach (Component c in from.components)
                {
                    Component copy = c is Transform ? to.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.go = to;
                    if (!(c is Transform)) to.components.Add(copy);
                    map[c] = copy;
                    pairs.Add((c, copy));
                }
                foreach (Transform child in from.transform.children) Copy(child.gameObject, to.transform);
                return to;
            }
            GameObject root = Copy(original, null);
            foreach (var (from, to) in pairs)
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Members))
                        if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, Remap(f.GetValue(from), map));
            root.name = original.name + "(Clone)";
            root.transform.localPosition = original.transform.position;
            AwakeTree(root);
            return root;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                default:
                    return value;
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool stopped, done;
        object wait;
        float waitUntil;
        int yieldFrame;

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait is WaitForSeconds) return Engine.scaledTime >= waitUntil;
            if (wait is Coroutine c) return c.done || c.stopped;
            return Engine.frame > yieldFrame;
        }

        /// <summary>Runs to the next yield; a yielded IEnumerator runs nested at once.</summary>
        internal void Advance()
        {
            while (true)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                wait = top.Current;
                yieldFrame = Engine.frame;
                if (wait is WaitForSeconds w) waitUntil = Engine.scaledTime + w.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// deltaTime is always one sixtieth of a second times timeScale, and realtimeSinceStartup
        /// grows by one sixtieth per frame, unlike Unity, where both follow the real clock.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float realtimeSinceStartup => Engine.realTime;
    }

    /// <summary>
    /// The engine's own part, which the Unity editor and player would play: scene builders,
    /// prefabs, frames and input. Used by the example and the tests.
    /// </summary>
    public static class Host
    {
        public static void RegisterScene(int index, Action build) => Engine.scenes[index] = build;

        /// <summary>Marks the object and its children as a prefab asset: never found, awoken or updated.</summary>
        public static GameObject MarkPrefab(GameObject go)
        {
            go.prefab = true;
            Engine.objects.Remove(go);
            foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
            return go;
        }

        /// <summary>Loads a scene at once, as the player does at its start.</summary>
        public static void LoadScene(int index) => Engine.LoadScene(index);

        public static void Run(float seconds)
        {
            for (int i = 0, frames = (int)Math.Round(seconds / Engine.FrameTime); i < frames; i++) Engine.Frame();
        }

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        public static bool Click(string name)
        {
            UI.Button button = Find(name)?.GetComponent<UI.Button>();
            if (button == null || !button.interactable) return false;
            button.onClick.Invoke();
            return true;
        }

        public static bool Tap(Vector2 worldPoint)
        {
            Collider2D hit = Physics2D.OverlapPoint(worldPoint);
            if (hit == null) return false;
            Engine.SendToObject(hit.gameObject, "OnMouseDown");
            return true;
        }

        public static bool Trigger(string a, string b)
        {
            GameObject target = Find(a);
            Collider2D other = Find(b)?.GetComponent<Collider2D>();
            if (target == null || other == null) return false;
            Engine.SendToObject(target, "OnTriggerEnter2D", other);
            return true;
        }

        public static bool Collide(string a, string b, float speed)
        {
            GameObject target = Find(a), other = Find(b);
            if (target == null || other == null) return false;
            Engine.SendToObject(target, "OnCollisionEnter2D", new Collision2D(other, new Vector2(0, speed)));
            return true;
        }

        public static void Pause() => Engine.SendToAll("OnApplicationPause", true);
        public static void Quit() => Engine.SendToAll("OnApplicationQuit");

        /// <summary>Destroys every object, kept ones too, and drops waiting calls: a fresh start for a test.</summary>
        public static void Reset() => Engine.Reset();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Applied at the end of the frame, as in the engine.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}
