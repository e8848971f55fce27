// Stand-in for Unity's player loop: object registry, messages (Awake, OnEnable, Start, Update...), coroutines,
// Destroy at the end of the frame, Instantiate's deep clone, scene loading. The host drives it through Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>(), enabledSent = new HashSet<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int loading;
        static float fixedAccumulator;
        static readonly List<Component> loaded = new List<Component>();
        /// <summary>Exceptions thrown by the game's messages, logged as Unity does and kept for the host and tests.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Builds a scene by name (set by the host); called by SceneManager.LoadSceneAsync.</summary>
        public static Action<string> SceneBuilder;
        public static int FrameCount;

        internal static void Register(GameObject go)
        {
            go.asset = assetMode > 0;
            if (!go.asset) objects.Add(go);
        }
        static int assetMode;

        /// <summary>Objects made inside this scope are prefabs/assets: never in the scene and never sent messages.</summary>
        public static IDisposable BuildingAssets() { assetMode++; return new Scope(() => assetMode--); }

        /// <summary>Objects made inside this scope are deserialized first; Awake and OnEnable follow at its end, in the
        /// order given by <paramref name="sort"/> (Unity's script execution order), as when a scene loads.</summary>
        public static IDisposable LoadingScene(Func<IEnumerable<Component>, IEnumerable<Component>> sort = null)
        {
            loading++;
            return new Scope(() =>
            {
                if (--loading > 0) return;
                var list = loaded.ToList();
                loaded.Clear();
                foreach (var c in sort == null ? list : sort(list)) Wake(c);
            });
        }
        sealed class Scope : IDisposable
        {
            Action end; public Scope(Action e) { end = e; }
            public void Dispose() { end?.Invoke(); end = null; }
        }

        static bool IsLive(Component c) => !c.destroyed && !c.gameObject.asset;
        internal static void Added(Component c)
        {
            if (c.gameObject.asset) return;
            if (loading > 0) { loaded.Add(c); return; }
            Wake(c);
        }
        static void Wake(Component c)
        {
            if (!IsLive(c) || !c.gameObject.activeInHierarchy) return;
            if (awoken.Add(c)) Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy && enabledSent.Add(c)) Send(c, "OnEnable");
        }
        static void Sleep(Component c)
        {
            if (enabledSent.Remove(c)) Send(c, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!IsLive(b) || !awoken.Contains(b) && loading > 0) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.asset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == was) return;
            var all = Hierarchy(go).ToList();
            if (now)
            {
                if (loading > 0) { foreach (var c in all.SelectMany(g => g.components)) if (!loaded.Contains(c) && !awoken.Contains(c)) loaded.Add(c); return; }
                foreach (var g in all) if (g.activeInHierarchy) foreach (var c in g.components.ToList()) Wake(c);
            }
            else
            {
                foreach (var g in all) foreach (var c in g.components.ToList()) Sleep(c);
                foreach (var co in coroutines) if (all.Contains(co.owner.gameObject)) co.done = true;
            }
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var g in Hierarchy(c.gameObject)) yield return g;
        }

        public static IEnumerable<T> Find<T>(bool includeInactive) where T : Object
        {
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || !includeInactive && !go.activeInHierarchy) continue;
                if (go is T t) yield return t;
                foreach (var c in go.components) if (c is T ct && !c.destroyed) yield return ct;
            }
        }
        /// <summary>Every live scene object in creation order (the host's screen reads it).</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        // ---- messages ----
        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethod);
            return methods[(type, name)] = m;
        }
        public static bool Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour mb)) return false;
            var m = Method(c.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                var r = m.Invoke(c, ps.Length == 0 ? null : ps.Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray());
                // Here any message that returns an IEnumerator is run as a coroutine, Update and
                // LateUpdate included; Unity does this for Start but not for the per-frame update
                // messages.
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
            return true;
        }
        public static void Report(Exception ex)
        {
            Errors.Add(ex);
            Debug.LogException(ex);
        }
        /// <summary>Sends a message to every live, active component (OnApplicationPause, OnApplicationQuit...).</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToList()) if (c is Behaviour b && b.enabled) Send(c, name, args);
        }
        /// <summary>Sends a message to the enabled behaviours of one object (animation events, triggers).</summary>
        public static void SendToObject(GameObject go, string name, params object[] args)
        {
            foreach (var c in go.components.ToList()) if (c is Behaviour b && b.isActiveAndEnabled) Send(c, name, args);
        }

        // ---- frame loop ----
        /// <summary>One frame of dt seconds: fixed steps (FixedUpdate, physics, triggers), Start, Update, coroutines,
        /// LateUpdate, end-of-frame coroutines, then pending destroys.</summary>
        public static void Frame(float dt)
        {
            FrameCount++;
            Time.Advance(dt);
            fixedAccumulator += Time.deltaTime;
            // No cap on catch-up steps here: a long dt runs as many FixedUpdate and physics steps
            // as fit, unlike Unity, which limits a frame with Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Call("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            foreach (var c in Behaviours()) if (started.Add(c)) Send(c, "Start");
            Call("Update");
            Animator.StepAll(Time.deltaTime);
            RunCoroutines(false);
            Call("LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();
            EndOfFrame();
        }
        static IEnumerable<Behaviour> Behaviours()
        {
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        if (c is MonoBehaviour b && b.isActiveAndEnabled && !b.destroyed && awoken.Contains(b)) yield return b;
        }
        static void Call(string name)
        {
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled && started.Contains(b)) Send(b, name);
        }
        public static void EndOfFrame()
        {
            var now = pendingDestroy.Where(p => p.at <= Time.time).ToList();
            foreach (var p in now) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            pendingDestroy.Add((obj, Time.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool was = go.activeInHierarchy;
                foreach (var g in Hierarchy(go).ToList())
                {
                    foreach (var c in g.components.ToList()) Remove(c, was);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                Remove(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void Remove(Component c, bool active)
        {
            if (active) Sleep(c);
            if (awoken.Remove(c)) Send(c, "OnDestroy");
            started.Remove(c);
            enabledSent.Remove(c);
            c.destroyed = true;
            foreach (var co in coroutines) if (co.owner == c) co.done = true;
        }

        /// <summary>Unloads every scene object that is not DontDestroyOnLoad (scene change).</summary>
        public static void UnloadScene()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
        }
        /// <summary>Quit: OnApplicationQuit, then OnDisable/OnDestroy for everything, as Unity does.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            PlayerPrefs.Save();
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waiting)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.until;
                case Coroutine other: return !endOfFrame && other.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                // Any yielded value not listed above resumes at the next ordinary coroutine pass
                // after Update; Unity resumes a WaitForFixedUpdate after the physics step instead.
                default: return !endOfFrame;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.startedFrame == FrameCount && !endOfFrame && !(co.waiting is WaitForSeconds)) continue;
                if (Ready(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
        static void Step(Coroutine co)
        {
            co.startedFrame = FrameCount;
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position = null)
        {
            if (original is ScriptableObject so)
            {
                // The copy is sent no Awake or OnEnable here, unlike Unity, which sends both to a
                // ScriptableObject when it is created by Instantiate.
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var rootGo = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject cloneRoot;
            loading++;
            try
            {
                cloneRoot = CloneTree(rootGo, map);
                cloneRoot.name = rootGo.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
                    else if (pair.Key is Transform st) CopyTransform(st, (Transform)pair.Value);
                if (parent != null) cloneRoot.transform.SetParent(parent, false);
                if (position.HasValue) cloneRoot.transform.position = position.Value;
            }
            finally { loading--; }
            if (loading == 0)
            {
                var fresh = map.Values.OfType<Component>().ToList();
                loaded.RemoveAll(fresh.Contains);
                foreach (var c in fresh) Wake(c);
            }
            return original is Component ? (Object)map[original] : cloneRoot;
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            int savedAsset = assetMode;
            assetMode = 0;
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, active = src.active };
            assetMode = savedAsset;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
                if (loading > 0) loaded.Add(copy);
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }
        static void CopyTransform(Transform s, Transform d)
        {
            d.localPosition = s.localPosition; d.localScale = s.localScale; d.localEulerAngles = s.localEulerAngles;
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, const or [NonSerialized].</summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case string _: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(CopyValue(e, map));
                    return list;
            }
            var type = v.GetType();
            if (type.IsValueType) return v;
            // In Unity, [Serializable] class instances are copied by value, so two fields that
            // share one instance get two separate copies, and a null field gets a new instance;
            // here the map keeps shared instances shared and null stays null.
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                if (map.TryGetValue(v, out var done)) return done;
                var copy = Activator.CreateInstance(type, true);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            // A public field of a type Unity does not serialize, such as a Dictionary, reaches
            // this line and is shared by reference with the original; in Unity the clone keeps the
            // value its own constructor gave it.
            return v;
        }
    }
}
