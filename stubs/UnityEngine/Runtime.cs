// Stand-in for the Unity player loop: the scene (every GameObject not inside a prefab), the script
// lifecycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy found by name through
// reflection, private or inherited, as Unity does), coroutines, Invoke, SendMessage, Instantiate and
// Destroy, plus Time.
// Host API:
//   Engine.BeginLoad() / Engine.EndLoad(): objects built in between get no lifecycle until EndLoad,
//     which runs Awake+OnEnable for every active object (parent before children), like a scene load.
//     Without BeginLoad, AddComponent on an active scene object runs Awake/OnEnable at once (Unity's).
//   Engine.Tick(float dt): one frame of dt seconds: Time, input, Start, 2D triggers, Update, Invokes,
//     coroutines, animation/Spine/layout steps, LateUpdate, then pending Destroys.
//   Engine.Reset(): drops the scene (objects become destroyed, no callbacks) and the statics: time,
//     input, ETCInput, PlayerPrefs cache, Animator timings, ads, AudioSource.Log, Random (unseeded),
//     Screen (1920x1080), Application.platform (WindowsPlayer). Kept: Application.persistentDataPath
//     (PlayerPrefs reload from it on next use), Debug.Output.
//   The engine is static and single-threaded: tests that use it must not run in parallel.
//   Engine.SceneObjects(), Engine.Errors (script exceptions, logged and swallowed like Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        private class InvokeCall { public MonoBehaviour target; public string method; public double due; }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool loading;

        /// <summary>Exceptions thrown by script callbacks during the lifecycle (Unity logs and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void Register(GameObject go) => objects.Add(go);
        internal static bool IsLive(GameObject go) => !loading && go != null && go.activeInHierarchy;

        /// <summary>Every GameObject of the scene (active or not), excluding prefabs and their children.</summary>
        public static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in objects)
                if (!go.destroyed && !go.transform.root.gameObject.prefabRoot) list.Add(go);
            return list;
        }

        internal static GameObject Find(Predicate<GameObject> match)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && match(go)) return go;
            return null;
        }

        public static void BeginLoad() => loading = true;

        public static void EndLoad()
        {
            if (!loading) return;
            loading = false;
            foreach (var go in objects.ToArray())
                if (go.transform.parentT == null) Refresh(go);
        }

        public static void Tick(float dt)
        {
            EndLoad();
            FlushDestroy();
            Time.frameCount++;
            // Time.deltaTime is dt times timeScale, with no upper bound. Unity instead limits a
            // long frame's Time.deltaTime to Time.maximumDeltaTime.
            Time.deltaTime = dt * Time.timeScale;
            Time.scaled += Time.deltaTime;
            Input.BeginFrame();
            ETCInput.BeginFrame();
            try
            {
                var behaviours = LiveBehaviours();
                foreach (var mb in behaviours)
                    if (!mb.started && Active(mb)) { mb.started = true; Call(mb, "Start"); }
                // Physics steps exactly once per frame here, and no script's FixedUpdate is ever
                // called. Unity runs physics and FixedUpdate on a fixed timestep that can repeat
                // zero or several times in one frame.
                Physics2D.Step();
                foreach (var mb in behaviours)
                    if (mb.started && Active(mb)) Call(mb, "Update");
                RunInvokes();
                RunCoroutines();
                foreach (var go in objects.ToArray())
                {
                    if (!IsLive(go)) continue;
                    foreach (var c in go.components.ToArray())
                        if (!c.destroyed && (!(c is Behaviour b) || b.enabledField) && IsLive(go)) c.EngineStep(Time.deltaTime);
                }
                foreach (var mb in behaviours)
                    if (mb.started && Active(mb)) Call(mb, "LateUpdate");
                FlushDestroy();
            }
            finally
            {
                Input.EndFrame();
            }
        }

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            Errors.Clear();
            loading = false;
            Time.Reset();
            Input.Reset();
            ETCInput.Reset();
            PlayerPrefs.Reload();
            Physics2D.Reset();
            Animator.ResetTables();
            AudioSource.Log.Clear();
            ManagerAds.ResetService();
            Random.Reset();
            Screen.width = 1920;
            Screen.height = 1080;
            Application.platform = RuntimePlatform.WindowsPlayer;
        }

        private static bool Active(MonoBehaviour mb) => !mb.destroyed && mb.isOn && mb.enabledField && IsLive(mb.go);

        private static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects)
                if (IsLive(go))
                    foreach (var c in go.components)
                        if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        // ---- lifecycle ----

        /// <summary>Brings go and its children in line with their active state: Awake/OnEnable or OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed || loading) return;
            bool live = IsLive(go);
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (c is MonoBehaviour mb)
                {
                    if (live)
                    {
                        if (!IsLive(go)) break;
                        if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                        if (mb.enabledField && !mb.isOn && !mb.destroyed && IsLive(go)) { mb.isOn = true; Call(mb, "OnEnable"); }
                    }
                    else
                    {
                        if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
                        foreach (var r in mb.routines.ToArray()) Finish(r);
                    }
                }
                else if (c is Behaviour b) b.EngineStateChanged(live && b.enabledField);
                else c.EngineStateChanged(live);
            }
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !IsLive(b.go)) return;
            if (b is MonoBehaviour mb)
            {
                if (mb.enabledField && !mb.isOn)
                {
                    if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                    mb.isOn = true;
                    Call(mb, "OnEnable");
                }
                else if (!mb.enabledField && mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
            }
            else b.EngineStateChanged(b.enabledField);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!IsLive(c.go)) return;
            if (c is MonoBehaviour mb)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.enabledField && !mb.isOn && IsLive(c.go)) { mb.isOn = true; Call(mb, "OnEnable"); }
            }
            else c.EngineStateChanged(!(c is Behaviour b) || b.enabledField);
        }

        // ---- reflection calls ----

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a script method by name; an exception is recorded and logged.</summary>
        internal static bool Call(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Debug.LogException(e);
            }
            return true;
        }

        /// <summary>Calls the method on every script of an active object (with value if it takes one).</summary>
        internal static void SendMessage(GameObject go, string name, object value)
        {
            if (!IsLive(go)) return;
            // A script with no matching method is skipped silently, and nothing is logged even
            // when no script receives the message. Unity's SendMessage defaults to
            // SendMessageOptions.RequireReceiver, which logs an error when nothing receives it.
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (FindMethod(mb.GetType(), name, 1) != null && (value != null || FindMethod(mb.GetType(), name, 0) == null))
                    Call(mb, name, value);
                else
                    Call(mb, name);
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!Object.Alive(owner) || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            owner.routines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.waitFor = null;
            c.resumeAt = double.MinValue;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                more = false;
                Errors.Add(e);
                Debug.LogException(e);
            }
            if (c.done) return;
            if (!more) { Finish(c); return; }
            // Any yielded value other than these three, null included, resumes the coroutine on
            // the next frame after Update. Unity resumes WaitForEndOfFrame later in the same frame
            // and WaitForFixedUpdate after a physics step.
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.resumeAt = Time.scaled + w.seconds; break;
                case Coroutine inner: c.waitFor = inner; break;
                case IEnumerator nested: c.waitFor = StartCoroutine(c.owner, nested); break;
            }
        }

        internal static void Finish(Coroutine c)
        {
            c.done = true;
            c.owner.routines.Remove(c);
            coroutines.Remove(c);
        }

        private static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.lastFrame == Time.frameCount) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                if (Time.scaled + 1e-6 < c.resumeAt) continue;
                Step(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay) =>
            invokes.Add(new InvokeCall { target = target, method = method, due = Time.scaled + delay });

        internal static void CancelInvoke(MonoBehaviour target) =>
            invokes.RemoveAll(i => i.target == target);

        private static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (Time.scaled + 1e-6 < inv.due || !invokes.Remove(inv)) continue;
                if (!Object.Alive(inv.target)) continue;
                if (!Call(inv.target, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, bool now)
        {
            if (!Object.Alive(obj)) return;
            if (!now) { if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj); return; }
            if (obj is GameObject go)
            {
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                Teardown(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                TeardownComponent(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                Destroy(o, true);
            }
        }

        private static void Teardown(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) Teardown(child.gameObject);
            foreach (var c in go.components.ToArray()) TeardownComponent(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void TeardownComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                foreach (var r in mb.routines.ToArray()) Finish(r);
                CancelInvoke(mb);
            }
            else if (c is Behaviour b && b.enabledField) b.EngineStateChanged(false);
            c.destroyed = true;
        }

        // ---- Instantiate ----

        private static readonly object Skip = new object();

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, pair.Value, map, 0);
            var rt = root.transform;
            if (parent != null)
            {
                rt.parentT = parent;
                parent.children.Add(rt);
            }
            else
            {
                rt.localPosition = source.transform.position;
                rt.localRotation = source.transform.rotation;
            }
            root.building = false;
            Refresh(root);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { building = true, tag = src.tag, active = src.active };
            map[src] = go;
            var st = src.transform;
            var t = st is RectTransform srt ? go.transform.ToRect() : go.transform;
            if (t is RectTransform nrt) nrt.sizeDelta = ((RectTransform)st).sizeDelta;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[st] = t;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).enabledField = b.enabledField;
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (var child in st.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parentT = t;
                t.children.Add(cc.transform);
                cc.building = false;
            }
            return go;
        }

        private static bool IsEngineBase(Type t) =>
            t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) ||
            t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);

        /// <summary>Copies instance fields (public and private, inherited) except [NonSerialized], readonly and delegates.</summary>
        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field that is not [NonSerialized] or readonly is copied,
                    // including private fields without [SerializeField]. Unity's Instantiate
                    // copies only serialized fields, so other private fields keep the values their
                    // initializers give.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    var v = CopyValue(f.GetValue(src), map, depth);
                    if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
                }
            }
        }

        /// <summary>Unity Objects are remapped into the copy (or shared), lists/arrays and [Serializable] classes copied deep.</summary>
        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Delegate || depth > 10) return Skip;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(OrNull(CopyValue(a.GetValue(i), map, depth + 1)), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(OrNull(CopyValue(e, map, depth + 1)));
                return nl;
            }
            if (IsSerializableClass(t))
            {
                var n = CreateInstance(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return Skip;
        }

        private static object OrNull(object v) => ReferenceEquals(v, Skip) ? null : v;

        /// <summary>A [Serializable] class or struct of the game or the stand-in (not a .NET library type).</summary>
        internal static bool IsSerializableClass(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsPrimitive && !t.IsEnum &&
            t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");

        internal static object CreateInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    public static class Time
    {
        internal static double scaled;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)scaled;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            scaled = 0;
            deltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
