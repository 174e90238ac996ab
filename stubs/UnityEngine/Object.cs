// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Transform, Behaviour and MonoBehaviour. It keeps the bookkeeping for real (hierarchy, messages
// by name, Instantiate with references remapped to the clone, Destroy, Invoke, coroutines) and is
// driven by EngineHost, which plays the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string object_name = "";

        public virtual string name { get { return object_name; } set { object_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, null, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, position, rotation, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, position, rotation, parent);
        }

        static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only GameObjects and Components can be cloned here: any other Object fails the cast
            // to Component with an InvalidCastException, while Unity's Instantiate also copies
            // other Object kinds.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.CloneHierarchy(map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.WakeHierarchy();
            return (T)map[original];
        }

        /// <summary>
        /// Copies what Unity serializes: every field of the engine's own components, and the public or
        /// [SerializeField] fields of scripts. References into the original point at the clone's parts.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity's serializer, this also copies readonly fields and Dictionary
                    // fields. Other plain class objects, [Serializable] or not, are passed on as
                    // the same instance, so the clone and the original share them, where Unity
                    // gives the clone its own copy or leaves the field unserialized.
                    if (f.IsNotSerialized) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // Unity applies DontDestroyOnLoad only to root objects and warns on a child, while
            // this marks the child's root instead, so the whole tree is kept.
            go.transform.root.gameObject.kept_on_load = true;
        }

        internal virtual void DestroyNow() { destroyed = true; }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool is_asset;
        [NonSerialized] internal bool kept_on_load;
        [NonSerialized] bool active_self = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        /// <summary>With typeof(RectTransform) among the types, the object gets a RectTransform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Transform t = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.game_object = this;
            components.Add(t);
            EngineHost.Register(this);
            foreach (Type type in types)
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active_self; } }
        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return active_self && !destroyed && (p == null ? !is_asset : p.gameObject.activeInHierarchy);
            }
        }
        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get { return activeSelf; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (active_self == value) return;
            bool was = activeInHierarchy;
            active_self = value;
            bool now = activeInHierarchy;
            if (!was && now) WakeHierarchy();
            if (was && !now) SleepHierarchy();
        }

        internal void WakeHierarchy()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) c.Wake();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.WakeHierarchy();
        }

        void SleepHierarchy()
        {
            foreach (Component c in components.ToArray()) c.Sleep();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.SleepHierarchy();
        }

        /// <summary>The first active object of that name in the scene, or null.</summary>
        public static GameObject Find(string name) { return EngineHost.Find(name); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.game_object = this;
            components.Add(c);
            if (activeInHierarchy) c.Wake();
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T && !c.destroyed) return c as T;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            if (!activeInHierarchy) return null;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found) where T : class
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components) if (c is T && !c.destroyed) found.Add(c as T);
            foreach (Transform child in transform.children) child.gameObject.Collect(found);
        }

        /// <summary>Calls the method of that name, private or not, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // With no method of that name, nothing happens and nothing is reported here, while
            // Unity's default SendMessage option, RequireReceiver, logs an error.
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && !m.destroyed) m.Call(methodName, value);
            }
        }

        internal GameObject CloneHierarchy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, active_self = active_self };
            map[this] = copy;
            Transform t = transform, ct = copy.transform;
            if (t is RectTransform)
            {
                ct = new RectTransform { game_object = copy };
                copy.components[0] = ct;
            }
            map[t] = ct;
            ct.local_position = t.local_position; ct.local_rotation = t.local_rotation; ct.local_scale = t.local_scale;
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.game_object = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in t.children)
            {
                GameObject cg = child.gameObject.CloneHierarchy(map);
                cg.transform.parent_transform = ct;
                ct.children.Add(cg.transform);
            }
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) SleepHierarchy();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray()) c.Ending();
            Transform p = transform.parent;
            if (p != null) p.children.Remove(transform);
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            EngineHost.Unregister(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject game_object;
        public GameObject gameObject { get { return game_object; } }
        public Transform transform { get { return game_object.transform; } }
        public override string name { get { return game_object.name; } set { game_object.name = value; } }
        public string tag { get { return game_object.tag; } set { game_object.tag = value; } }
        public T GetComponent<T>() where T : class { return game_object.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return game_object.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return game_object.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { game_object.SendMessage(methodName, value); }

        internal virtual void Wake() { }
        internal virtual void Sleep() { }
        internal virtual void Ending() { }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform here destroys its whole GameObject, while Unity refuses to
            // destroy a Transform and logs an error.
            if (this is Transform) { game_object.DestroyNow(); return; }
            if (game_object.activeInHierarchy) Sleep();
            Ending();
            destroyed = true;
            game_object.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool enabled_flag = true;
        public bool enabled
        {
            get { return enabled_flag; }
            set
            {
                if (enabled_flag == value) return;
                enabled_flag = value;
                if (game_object != null && game_object.activeInHierarchy) OnEnabledChanged(value);
            }
        }
        internal virtual void OnEnabledChanged(bool value) { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        internal override void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake", null);
            }
            if (enabled && !destroyed && game_object.activeInHierarchy) Call("OnEnable", null);
        }
        internal override void Sleep()
        {
            if (awoken && enabled) Call("OnDisable", null);
            EngineHost.StopCoroutines(this, null);
        }
        internal override void Ending()
        {
            if (awoken) Call("OnDestroy", null);
            EngineHost.CancelInvokes(this, null);
            EngineHost.StopCoroutines(this, null);
        }
        internal override void OnEnabledChanged(bool value)
        {
            if (!awoken) return;
            Call(value ? "OnEnable" : "OnDisable", null);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message by name, as the engine does; an IEnumerator result runs as a coroutine.</summary>
        internal object Call(string name, object value)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return null;
            object result;
            try
            {
                result = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                // The message's own exception is rethrown to whoever caused the call, such as
                // AddComponent, SetActive, SendMessage or Instantiate, so it stops that caller.
                // Unity instead logs exceptions thrown in its messages and carries on.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && name != "OnEnable" && name != "Awake") return StartCoroutine(routine);
            return result;
        }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { EngineHost.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { EngineHost.CancelInvokes(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            // A name with no matching method gives a NullReferenceException here, while Unity logs
            // that the coroutine couldn't be started; a one-parameter method is invoked with no
            // arguments and fails.
            return EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parent_transform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local_position;
        internal Quaternion local_rotation = Quaternion.identity;
        internal Vector3 local_scale = Vector3.one;

        public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
        public Quaternion localRotation { get { return local_rotation; } set { local_rotation = value; } }
        public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }

        public Vector3 position
        {
            get { return parent_transform == null ? local_position : parent_transform.TransformPoint(local_position); }
            set { local_position = parent_transform == null ? value : parent_transform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent_transform == null ? local_rotation : parent_transform.rotation * local_rotation; }
            set { local_rotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        Vector3 lossyScale
        {
            get { return parent_transform == null ? local_scale : Vector3.Scale(parent_transform.lossyScale, local_scale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = local_position + local_rotation * Vector3.Scale(local_scale, p);
            return parent_transform == null ? inParent : parent_transform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parent_transform == null ? p : parent_transform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(local_rotation) * (inParent - local_position);
            return new Vector3(Div(v.x, local_scale.x), Div(v.y, local_scale.y), Div(v.z, local_scale.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Transform parent { get { return parent_transform; } set { SetParent(value); } }
        public Transform root { get { return parent_transform == null ? this : parent_transform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            // There is no check against making an object its own parent or a child of its own
            // descendant, which Unity refuses with an error; here such a call builds a cycle in
            // the hierarchy.
            if (p == parent_transform) return;
            bool was = game_object.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parent_transform != null) parent_transform.children.Remove(this);
            parent_transform = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                local_scale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!was && game_object.activeInHierarchy) game_object.WakeHierarchy();
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string method_name;
        internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal object waiting_for;
        internal float resume_time;
        internal int resume_frame;
        internal bool stopped, done;
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order) { } }
}
