// Stand-in for Unity's engine (UnityEngine): GameObject (components, activation with Awake/OnEnable/OnDisable, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, isAsset;
        /// <summary>
        /// Any int is kept here, unlike Unity, which accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be set here, unlike Unity, where setting a tag that is not defined
        /// throws.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), false)
        {
            PlayerLoop.roots.Add(transform);
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }
        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name;
            isAsset = asset;
            components.Add(rect ? new RectTransform { go = this } : new Transform { go = this });
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !isAsset && activeSelfFlag && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
        bool ActiveInTree() => activeSelfFlag && (transform.parentT == null || transform.parentT.gameObject.ActiveInTree());

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            var before = ActiveBehaviours(transform);
            activeSelfFlag = value;
            RunActivation(transform, before);
        }

        internal static HashSet<Behaviour> ActiveBehaviours(Transform root) =>
            new HashSet<Behaviour>(Tree(root).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()));

        // Calls Awake/OnEnable on behaviours that became active since `before`, OnDisable on those that left.
        internal static void RunActivation(Transform root, HashSet<Behaviour> before)
        {
            foreach (var g in Tree(root).ToList())
            {
                bool active = g.activeInHierarchy;
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (active && !before.Contains(mb)) Wake(mb);
                    else if (!active && before.Contains(mb) && mb.awoken)
                    {
                        if (mb.isEnabled) PlayerLoop.Send(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; PlayerLoop.Send(mb, "Awake"); }
            if (mb.isEnabled && !mb.destroyed && mb.go.activeInHierarchy) PlayerLoop.Send(mb, "OnEnable");
        }

        internal static IEnumerable<GameObject> Tree(Transform root)
        {
            yield return root.gameObject;
            foreach (var c in root.children.ToList()) foreach (var g in Tree(c)) yield return g;
        }

        internal static IEnumerable<GameObject> SceneObjects(bool includeInactive) =>
            PlayerLoop.roots.ToList().SelectMany(Tree).Where(g => includeInactive || g.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                var old = transform;
                var rt = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT };
                var list = old.Siblings();
                if (list != null) list[list.IndexOf(old)] = rt;
                rt.children.AddRange(old.children);
                foreach (var c in rt.children) c.parentT = rt;
                old.children.Clear();
                old.destroyed = true;
                components[0] = rt;
                return rt;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.go = this;
            components.Add(comp);
            if (comp is MonoBehaviour mb && activeInHierarchy) Wake(mb);
            return comp;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree(transform).Where(g => includeInactive || g.ActiveInTree()).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var g in SceneObjects(false))
            {
                var t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parentT; i--; }
                if (i < 0) return g;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var c in transform.children.ToList()) c.gameObject.DestroyNow();
            bool active = activeInHierarchy;
            // Only OnDisable is sent here, unlike Unity, which also sends OnDestroy to each
            // behaviour whose Awake was called.
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && active && mb.isEnabled) PlayerLoop.Send(mb, "OnDisable");
            transform.Siblings()?.Remove(transform);
            transform.parentT = null;
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
        }
    }
}
