// Stand-in for the Unity engine's object model: Object (a destroyed object compares equal to null),
// GameObject, Component, Transform/RectTransform, Behaviour/MonoBehaviour (coroutines, Invoke,
// SendMessage), ScriptableObject and the inspector attributes the scripts carry.
// The lifecycle itself (Awake, OnEnable, Start, Update, ...) is driven by Engine (Runtime.cs).
// Host: GameObject.CreatePrefab(name) makes a root that stays out of the scene (its children get no
// lifecycle) until Instantiate copies it. Parent a child to the prefab before adding components.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        [NonSerialized] private string objectName = "";
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal int id = ++lastId;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        internal virtual bool IsAlive => !destroyed;
        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && o.IsAlive;

        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive;
        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Instantiate(original, parent);
        /// <summary>Destroyed at the end of the current frame (of the next Tick when called between ticks).</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj, false);
        /// <summary>
        /// Does nothing here, while in Unity it keeps the object alive when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t && Alive(c)) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, prefabRoot, building;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        /// <summary>Host: a prefab root. It and its children stay out of the scene until instantiated.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name) { prefabRoot = true };

        public Transform transform { get; internal set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active &&
            (transform.parentT != null ? transform.parentT.gameObject.activeInHierarchy : !prefabRoot && !building);
        internal override bool IsAlive => !destroyed;

        public void SetActive(bool value)
        {
            // A destroyed object is ignored silently here, while Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (destroyed || active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        /// <summary>This object, then its children depth first; inactive children are skipped unless asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = GetComponentsInChildren<T>(includeInactive);
            return list.Length > 0 ? list[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive, true);
            return list.ToArray();
        }
        private static void Collect<T>(GameObject go, List<T> list, bool includeInactive, bool self)
        {
            if (!self && !includeInactive && !go.active) return;
            foreach (var c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var child in go.transform.children) Collect(child.gameObject, list, includeInactive, false);
        }
        public T GetComponentInParent<T>()
        {
            // Ancestors are searched whether active or not here, while Unity's
            // GetComponentInParent without includeInactive skips inactive objects.
            for (var t = transform; t != null; t = t.parentT)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) return transform.ToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }
        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Find(g => g.tag == tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name
        {
            get => go != null ? go.name : base.name;
            set { if (go != null) go.name = value; else base.name = value; }
        }
        internal override bool IsAlive => !destroyed && go != null && !go.destroyed;

        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        /// <summary>Engine hook: called each frame (after coroutines, before LateUpdate) for enabled components on live objects.</summary>
        internal virtual void EngineStep(float dt) { }
        /// <summary>Engine hook: the component stopped (false) or started (true) being enabled on a live object.</summary>
        internal virtual void EngineStateChanged(bool on) { }
    }

    /// <summary>Positions are world = parent position + parent lossy scale * local position (no rotation maths).</summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent => parentT;
        public Transform root => parentT == null ? this : parentT.root;
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale);
        }
        /// <summary>
        /// Adds Euler angles instead of multiplying quaternions as Unity does, so it matches Unity
        /// only when every rotation is about one and the same axis.
        /// </summary>
        public Quaternion rotation => parentT == null ? localRotation : Quaternion.Euler(parentT.rotation.eulerAngles + localRotation.eulerAngles);

        private static Vector3 Divide(Vector3 a, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        /// <summary>A child by name, or by a path "a/b".</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is here, while Unity also reorders root objects
            // within the scene.
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetParent(Transform p) => SetParent(p, true);
        /// <summary>worldPositionStays keeps the world position and scale, as Unity does.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 wp = position, ws = lossyScale;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            // Only the world position and scale are kept; localRotation is left unchanged, while
            // Unity also keeps the world rotation.
            if (worldPositionStays)
            {
                position = wp;
                localScale = p == null ? ws : Divide(ws, p.lossyScale);
            }
            Engine.Refresh(gameObject);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>Replaces this transform by a RectTransform (AddComponent&lt;RectTransform&gt;).</summary>
        internal RectTransform ToRect()
        {
            if (this is RectTransform r) return r;
            var rt = new RectTransform { localPosition = localPosition, localScale = localScale, localRotation = localRotation };
            rt.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = rt;
            rt.children = children;
            foreach (var c in children) c.parentT = rt;
            go.components[go.components.IndexOf(this)] = rt;
            rt.go = go;
            go.transform = rt;
            destroyed = true;
            return rt;
        }
    }

    /// <summary>anchoredPosition is the local x,y; sizeDelta is the rect's size (default 100 x 100).</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => IsAlive && enabledField && Engine.IsLive(go);
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, isOn, started;
        [NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Runs the first step at once; later steps after Update. Fails (null) on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) Engine.Finish(routine);
        }
        public void StopAllCoroutines()
        {
            foreach (var c in routines.ToArray()) Engine.Finish(c);
        }
        /// <summary>Calls the parameterless method of that name (private too) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        /// <summary>Drops every call this behaviour has queued with Invoke.</summary>
        public void CancelInvoke() => Engine.CancelInvoke(this);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal double resumeAt = double.MinValue;
        internal Coroutine waitFor;
        internal int lastFrame;
        internal Coroutine() { }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only runs the constructor: unlike Unity, no Awake or OnEnable is called on the new
        /// instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    // Inspector attributes: markers only (SerializeField also decides what JsonUtility writes).
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
