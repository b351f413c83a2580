// Stand-in for Unity's engine (UnityEngine): Object (destroy, instantiate, null-on-destroy), Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) PlayerLoop.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }
        internal virtual void DestroyNow() { destroyed = true; }

        public static Object Instantiate(Object original) => Clone(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

        internal virtual Object CloneAsset() { var o = (Object)MemberwiseClone(); o.SetNewId(); o.name = name + "(Clone)"; return o; }
        void SetNewId() => typeof(Object).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, ++nextId);

        static Object Clone(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src.transform, map);
            copy.name = src.name + "(Clone)";
            Transform t = copy.transform, st = src.transform;
            t.lp = st.position; t.lr = st.rotation;
            PlayerLoop.roots.Add(t);
            foreach (var pair in map)
            {
                if (!(pair.Key is Component sc)) continue;
                for (Type ty = sc.GetType(); ty != typeof(Transform) && ty != typeof(Behaviour) && ty != typeof(Component); ty = ty.BaseType)
                {
                    if (ty == typeof(MonoBehaviour)) continue;
                    // This copies every declared instance field, private ones included. Unity's
                    // copy carries only the fields it serializes (public or marked
                    // SerializeField), so any other field keeps the value set when the clone was
                    // constructed.
                    foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!PlainClass(f.FieldType)) f.SetValue(pair.Value, CopyValue(f.GetValue(sc), map));
                }
                if (sc is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
            }
            GameObject.RunActivation(copy.transform, new HashSet<Behaviour>());
            return map[original];
        }

        static GameObject CopyTree(Transform st, Dictionary<Object, Object> map)
        {
            GameObject sg = st.gameObject;
            var g = new GameObject(sg.name, st is RectTransform, false) { layer = sg.layer, tag = sg.tag };
            g.activeSelfFlag = sg.activeSelf;
            map[sg] = g;
            Transform t = g.transform;
            map[st] = t;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            foreach (var c in sg.components.Skip(1)) { var nc = (Component)Activator.CreateInstance(c.GetType(), true); nc.go = g; g.components.Add(nc); map[c] = nc; }
            foreach (var ch in st.children) { var cg = CopyTree(ch, map); cg.transform.parentT = t; t.children.Add(cg.transform); }
            return g;
        }

        // Unity does not serialize fields of plain classes without [Serializable]: the copy keeps its own initial value.
        static bool PlainClass(Type t) => t.IsClass && !t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(UnityEventBase).IsAssignableFrom(t);

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // A UnityEvent field becomes a new, empty event here. Unity's copy keeps the
                // original's persistent listeners and drops only the ones added at runtime.
                case UnityEventBase e: return Activator.CreateInstance(e.GetType(), true);
                case Array a:
                    var na = (Array)a.Clone();
                    for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object) na.SetValue(CopyValue(na.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map));
                    return nl;
                default: return v;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class UnityException : Exception { }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        /// <summary>
        /// Destroying a MonoBehaviour here sends OnDisable but never OnDestroy; Unity also calls
        /// OnDestroy on a destroyed script that has been awoken.
        /// </summary>
        internal override void DestroyNow()
        {
            if (this is Transform) { go.DestroyNow(); return; }
            if (this is MonoBehaviour mb && mb.awoken && mb.enabled && go.activeInHierarchy) PlayerLoop.Send(mb, "OnDisable");
            go.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy) PlayerLoop.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        internal Coroutine StartCoroutine(IEnumerator routine, Coroutine parent)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine, parent = parent };
            PlayerLoop.coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopAllCoroutines() { foreach (var c in PlayerLoop.coroutines.Where(c => c.owner == this).ToList()) c.Finish(); }
    }
}
