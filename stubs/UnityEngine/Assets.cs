// Stand-in for Unity's engine (UnityEngine): assets and renderers (nothing is drawn), Resources, AssetBundle and WWW over text placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height) { this.width = width; this.height = height; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, unlike Unity, which returns null when no shader of
        /// that name is found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color = Color.white;
        public Texture mainTexture;
        /// <summary>
        /// The shader argument is ignored here, unlike Unity, where the new material uses that
        /// shader.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; floats = new Dictionary<string, float>(source.floats); name = source.name; }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public bool SetPass(int pass) => true;
        internal override Object CloneAsset() => new Material(this) { name = name + "(Clone)" };
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;
        // The first get of material(s) gives this renderer its own copies, as in Unity.
        public Material material { get => materials.FirstOrDefault(); set { shared = new[] { value }; instanced = true; } }
        public Material[] materials
        {
            get
            {
                if (!instanced) shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                if (!instanced && shared.Length == 0) shared = new[] { new Material((Shader)null) { name = "Default-Material (Instance)" } };
                instanced = true;
                return (Material[])shared.Clone();
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystem : Component { }
    public class TextMesh : Component { public string text = ""; }

    public class Camera : Behaviour { }

    public class AnimatorControllerParameter { public string name; }
    public class Animator : Behaviour
    {
        public AnimatorControllerParameter[] parameters { get; set; } = new AnimatorControllerParameter[0];
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>
        /// Only a .prefab placeholder file directly under Application.dataPath/Resources is found
        /// here; Unity searches every Resources folder for assets of any kind.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Application.dataPath + "/Resources/" + path + ".prefab";
            if (cache.TryGetValue(file, out var o)) return o;
            if (!File.Exists(file)) return null;
            var assets = Placeholder.Parse(File.ReadAllText(file));
            string name = path.Split('/').Last();
            return cache[file] = assets.TryGetValue(name, out o) ? o : assets.Values.FirstOrDefault();
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Nothing is unloaded here, unlike Unity, which frees assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class AssetBundle : Object
    {
        Dictionary<string, Object> assets;
        internal static AssetBundle FromText(string text, string name) => new AssetBundle { assets = Placeholder.Parse(text), name = name };
        public Object LoadAsset(string name) => assets != null && assets.TryGetValue(name, out var o) ? o : null;
        /// <summary>
        /// Only drops this bundle's asset table, whatever the argument; in Unity, true also
        /// destroys the objects already loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => assets = null;
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        AssetBundle bundle;
        public string text { get; } = "";
        public string error { get; }
        // The content is there at once; isDone and progress follow a load that takes four frames.
        readonly int startFrame = Time.frameCount;
        public float progress => error != null ? 1 : Math.Min(1f, (Time.frameCount - startFrame) / 4f);
        public bool isDone => progress >= 1;
        public override bool keepWaiting => !isDone;

        // Only file:// URLs.
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path))
            {
                text = new UTF8Encoding(false).GetString(File.ReadAllBytes(path)).TrimStart('\uFEFF');
            }
            else error = "Couldn't open file " + path;
        }
        public AssetBundle assetBundle => error != null ? null : bundle ?? (bundle = AssetBundle.FromText(text, "bundle"));
        public void Dispose() { }
    }

    // Placeholder asset text: lines "Path/In/Prefab: Component, Component" (parents first) or "name: Texture2D".
    static class Placeholder
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Dictionary<string, Object> Parse(string text)
        {
            var assets = new Dictionary<string, Object>();
            var objects = new Dictionary<string, GameObject>();
            foreach (var raw in text.Split('\n'))
            {
                int colon = raw.IndexOf(':');
                if (colon < 0) continue;
                string path = raw.Substring(0, colon).Trim();
                var comps = raw.Substring(colon + 1).Split(',').Select(s => s.Trim()).Where(s => s != "").Select(Resolve).Where(t => t != null).ToList();
                if (comps.Count == 1 && !typeof(Component).IsAssignableFrom(comps[0]))
                {
                    var asset = comps[0] == typeof(Texture2D) ? new Texture2D(2, 2) : comps[0] == typeof(RenderTexture) ? new RenderTexture(256, 256) : (Object)Activator.CreateInstance(comps[0], true);
                    asset.name = path;
                    assets[path] = asset;
                    continue;
                }
                int slash = path.LastIndexOf('/');
                var go = new GameObject(path.Substring(slash + 1), comps.Contains(typeof(RectTransform)), true);
                if (slash < 0) assets[path] = go;
                else if (objects.TryGetValue(path.Substring(0, slash), out var parent)) go.transform.SetParentRaw(parent.transform, false);
                objects[path] = go;
                foreach (var t in comps) if (t != typeof(RectTransform) && t != typeof(Transform)) go.AddComponent(t);
            }
            return assets;
        }

        static Type Resolve(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            var found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .Where(x => x.Name == name && typeof(Object).IsAssignableFrom(x) && !x.IsAbstract).ToList();
            t = found.FirstOrDefault(x => typeof(Component).IsAssignableFrom(x)) ?? found.FirstOrDefault();
            if (t == null) Debug.LogWarning("Placeholder: unknown type " + name);
            else types[name] = t;
            return t;
        }
    }
}
