// Stand-in for the Unity engine: the player loop that the host drives, one frame at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<(Object target, double at)> doomed = new List<(Object, double)>();
        internal static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        /// <summary>Takes a prefab and its children out of the scene: an asset gets no life cycle.</summary>
        public static void Asset(GameObject root)
        {
            foreach (GameObject g in Tree(root))
            {
                g.asset = true;
                objects.Remove(g);
            }
        }

        /// <summary>Builds a scene: Awake runs once the whole scene is there.</summary>
        internal static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            AwakeAll(objects.ToList());
        }

        /// <summary>One frame of dt seconds: Start, FixedUpdate, physics, Update, coroutines,
        /// invokes, animation and fades, destruction, visibility, then a scene load.</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            for (List<MonoBehaviour> due; (due = Live<MonoBehaviour>().Where(b => b.enabled && !b.started).ToList()).Count > 0;)
                foreach (MonoBehaviour b in due)
                    if (!b.started && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame whatever dt is.
                // Unity runs them as many times as whole fixed time steps fit into the elapsed
                // time.
                Each("FixedUpdate");
                Physics2D.Step();
            }
            // No LateUpdate is called, whereas Unity calls it on each active behaviour later in
            // the frame.
            Each("Update");
            foreach (Coroutine c in routines.ToList())
                if (!c.done && c.frame < Time.frameCount && Time.now >= c.wakeAt - 1e-6) Resume(c);
            routines.RemoveAll(c => c.done);
            foreach (Invocation i in invokes.ToList())
                while (invokes.Contains(i) && Time.now >= i.next - 1e-6)
                {
                    i.next += i.rate;
                    Call(i.owner, i.method);
                }
            foreach (Component c in Live<Component>()) c.Tick(Time.deltaTime, Time.unscaledDeltaTime);
            foreach (var d in doomed.Where(d => Time.now >= d.at - 1e-6).ToList())
            {
                doomed.Remove(d);
                Kill(d.target);
            }
            Renderer.CheckVisibility();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static IEnumerable<T> Live<T>() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, method);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = Method(b.GetType(), method);
            if (m != null && m.GetParameters().Length == 0) m.Invoke(b, null);
        }

        internal static void Resume(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.frame = Time.frameCount;
            // Any yielded value other than WaitForSeconds waits a single frame here, including a
            // nested coroutine. Unity waits for a nested coroutine to finish.
            c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        internal static void AwakeAll(IEnumerable<GameObject> gos)
        {
            foreach (GameObject g in gos.ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                    if (!b.awoken && !g.asset && g.activeInHierarchy)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
        }

        /// <summary>The object and its descendants, in hierarchy order.</summary>
        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> all = new List<GameObject> { root };
            foreach (Transform child in root.transform.children) all.AddRange(Tree(child.gameObject));
            return all;
        }

        /// <summary>A stopped coroutine never resumes, even within the frame that stops it.</summary>
        internal static void StopRoutines(Predicate<Coroutine> which)
        {
            routines.ForEach(r => r.done |= which(r));
            routines.RemoveAll(r => r.done);
        }

        internal static void Doom(Object o, float t)
        {
            if (o) doomed.Add((o, Time.now + t));
        }

        static void Kill(Object o)
        {
            if (!o) return;
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                StopRoutines(r => r.owner == c);
                invokes.RemoveAll(i => i.owner == c);
                return;
            }
            GameObject root = (GameObject)o;
            root.transform.SetParent(null);
            foreach (GameObject g in Tree(root))
            {
                g.destroyed = true;
                g.components.ForEach(x => x.destroyed = true);
                objects.Remove(g);
            }
            StopRoutines(r => r.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        /// <summary>Ends the scene: every object goes, with its coroutines and invokes.</summary>
        internal static void Clear()
        {
            foreach (GameObject g in objects.ToList()) Kill(g);
            StopRoutines(r => true);
            invokes.Clear();
            doomed.Clear();
        }

        /// <summary>Deep copy of a prefab: references inside the copy point into the copy.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = Copy(original, null, map);
            building = wasBuilding;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsNotSerialized) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            if (!building) AwakeAll(Tree(copy));
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(original.name + (parent == null ? "(Clone)" : ""),
                original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = original.tag;
            g.layer = original.layer;
            g.active = original.active;
            g.transform.SetParent(parent, false);
            g.transform.localPosition = original.transform.localPosition;
            g.transform.localScale = original.transform.localScale;
            if (g.transform is RectTransform rt)
            {
                rt.rect = ((RectTransform)original.transform).rect;
                rt.anchoredPosition = ((RectTransform)original.transform).anchoredPosition;
            }
            map[original] = g;
            map[original.transform] = g.transform;
            foreach (Component c in original.components.Skip(1)) map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in original.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
