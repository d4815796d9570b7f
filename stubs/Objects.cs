// Stand-in for Unity (UnityEngine core objects): GameObject, components, behaviours, coroutines and
// the frame loop that calls Awake, Start and Update by name, as the Unity player does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object has no == overload here, so a reference to a destroyed object never compares equal to
    /// null, unlike Unity, where it does.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Engine.Clone(original);
            copy.transform.SetParent(parent, false);
            Engine.AwakeAll(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone(original);
            copy.transform.position = position;
            Engine.AwakeAll(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only GameObjects are queued. Destroying a component does nothing here, while Unity
            // removes it at the end of the frame.
            if (obj is GameObject go) Engine.toDestroy.Add(go);
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            return Engine.SceneObjects(true).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.roots.Add(this);
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            this.transform = transform;
            Attach(transform);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public GameObject gameObject => this;
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable runs, and coroutines keep stepping.
        /// Unity calls those methods and stops the object's coroutines when it is deactivated.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            return c;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();

        /// <summary>
        /// Inactive children are searched too, unlike Unity, whose default skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform)
            {
                found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Inactive parents are searched too, unlike Unity's default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    /// <summary>Positions are world positions; a parent does not carry its children when it moves.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// worldPositionStays is ignored, so position never changes. Unity, given false, keeps the
        /// local position, so the world position follows the new parent.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (parent != null) parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parent = p;
            if (p != null) p.children.Add(this);
            else Engine.roots.Add(gameObject);
        }

        /// <summary>
        /// Only a direct child's exact name matches; Unity also accepts a path such as a/b.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        // A copy, so that destroying children while walking them is safe.
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool stopped;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        /// <summary>Stops the routine only if it runs on this behaviour, as Unity does.</summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.stopped = true;
        }

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>The player loop and the scene list, driven by the host (not a Unity API).</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string sceneName = "";
        static string pendingScene;
        /// <summary>The last exception a script threw; Unity logs it and goes on, and so does this loop.</summary>
        public static Exception lastException;
        /// <summary>Counts scene loads, so the host can run a new scene's first frame before more input.</summary>
        public static int loads;

        public static void RegisterScene(string name, Action build) { builders[name] = build; }
        internal static void RequestLoad(string name) { pendingScene = name; }

        /// <summary>Takes a built object out of the scene, so it serves only as a template to copy.</summary>
        public static void MakePrefab(GameObject go) { roots.Remove(go); }

        public static void LoadNow(string name)
        {
            foreach (GameObject go in roots) MarkDestroyed(go);
            roots.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            pendingScene = null;
            sceneName = name;
            loads++;
            builders[name]();
            foreach (GameObject go in roots.ToList()) AwakeAll(go);
        }

        public static IEnumerable<GameObject> SceneObjects(bool activeOnly)
        {
            var stack = new Stack<GameObject>(Enumerable.Reverse(roots.ToList()));
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (activeOnly && !go.activeSelf) continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        static List<MonoBehaviour> Live() => SceneObjects(true).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        /// <summary>Start on each active, enabled behaviour that has not started; the host runs it before
        /// it delivers a UI event, as Unity's event system acts after the frame's Start calls.</summary>
        public static void RunStarts()
        {
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            }
        }

        public static void Frame()
        {
            RunStarts();
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour b in live)
            {
                if (Runs(b)) Call(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.stopped && !c.owner.gameObject.destroyed) Step(c);
            }
            coroutines.RemoveAll(c => c.stopped);
            foreach (GameObject go in toDestroy.ToList())
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                MarkDestroyed(go);
            }
            toDestroy.Clear();
            Input.EndFrame();
            if (pendingScene != null) LoadNow(pendingScene);
        }

        static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.destroyed;

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void Step(Coroutine c)
        {
            try
            {
                // What the routine yields is ignored, so it advances one step each frame, unlike
                // Unity, where WaitForSeconds or a nested coroutine holds it back.
                if (!c.routine.MoveNext()) c.stopped = true;
            }
            catch (Exception e)
            {
                c.stopped = true;
                Report(e);
            }
        }

        public static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            lastException = e;
            Console.Error.WriteLine(e);
        }

        static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (Exception e) { Report(e); }
        }

        internal static void AwakeAll(GameObject root)
        {
            // Awake runs on behaviours of inactive objects too; Unity defers it until the object
            // first becomes active.
            foreach (MonoBehaviour b in Tree(root).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList()) Call(b, "Awake");
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));

        /// <summary>A deep copy: children, components and field values; references into the original's
        /// hierarchy point at the copy's parts, and each copy gets new events.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object value = f.GetValue(source);
                            if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                            else if (value is Events.UnityEventBase) value = Activator.CreateInstance(value.GetType());
                            f.SetValue(pair.Value, value);
                        }
                    }
                    if (pair.Value is MonoBehaviour mb) mb.started = false;
                }
            }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            Transform t = source.transform is RectTransform r ? new RectTransform { rect = r.rect } : new Transform();
            t.position = source.transform.position;
            t.localScale = source.transform.localScale;
            GameObject copy = new GameObject(source.name, t);
            roots.Add(copy);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(t, false);
            }
            return copy;
        }
    }
}
