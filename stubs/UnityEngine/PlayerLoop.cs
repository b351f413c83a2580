// Stand-in for Unity's engine (UnityEngine): the player loop the host steps (messages, coroutines, deferred Destroy), Time, Input, KeyCode.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        public static event Action onReset;
        static float fixedTime;

        public static void Step(float deltaTime = 0.02f)
        {
            Time.frameCount++;
            // Time.deltaTime keeps this frame's value while FixedUpdate runs below. In Unity,
            // reading Time.deltaTime inside FixedUpdate gives the fixed timestep instead.
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var all = GameObject.SceneObjects(false).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in all)
                if (Live(b) && b.awoken && !b.started) { b.started = true; Send(b, "Start"); }
            // FixedUpdate runs once per whole fixed step of 0.02 s that the frame completes, so a short frame may have none.
            for (fixedTime += deltaTime; fixedTime >= 0.02f; fixedTime -= 0.02f)
                foreach (var b in all) if (Live(b) && b.started) Send(b, "FixedUpdate");
            // No LateUpdate message is sent here, whereas Unity calls LateUpdate after Update and
            // the coroutines that yielded null.
            foreach (var b in all) if (Live(b) && b.started) Send(b, "Update");
            foreach (var c in coroutines.ToList()) if (c.Ready()) c.Advance();
            foreach (var b in all)
                if (Live(b) && b.go.GetComponent<Camera>() is Camera cam && cam.isActiveAndEnabled) Send(b, "OnPostRender");
            // Queued destruction runs here after OnPostRender. Unity completes deferred
            // destruction after the Update loop but before rendering.
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                Object.DestroyImmediate(d.Key);
            }
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (var r in roots.ToList()) r.gameObject.DestroyNow();
            roots.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Resources.cache.Clear();
            Time.time = Time.deltaTime = fixedTime = 0;
            Time.frameCount = 0;
            Input.Clear();
            Screen.Clear();
            GL.Clear();
            Cursor.visible = true;
            RenderSettings.skybox = null;
            onReset?.Invoke();
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.isActiveAndEnabled;

        // Calls a message method (any visibility, declared on the type or a base) the way Unity does; exceptions are logged.
        internal static void Send(MonoBehaviour b, string name)
        {
            var key = new KeyValuePair<Type, string>(b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(b, null) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine parent;
        internal bool done;
        object wait;
        int waitFrame;
        float resumeTime;

        internal bool Ready()
        {
            if (done || Time.frameCount <= waitFrame) return false;
            if (owner.destroyed || !owner.go.activeInHierarchy) { Finish(); return false; }
            switch (wait)
            {
                case Coroutine c: return c.done;
                case WaitForSeconds _: return Time.time >= resumeTime;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        // Runs the routine to its next yield and records what it waits for.
        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { Finish(); return; }
            wait = routine.Current;
            waitFrame = Time.frameCount;
            if (wait is WaitForSeconds w) resumeTime = Time.time + w.seconds;
            else if (wait is Coroutine c && c.parent == null) c.parent = this;
            else if (wait is IEnumerator e && !(wait is CustomYieldInstruction)) wait = owner.StartCoroutine(e, this);
        }

        internal void Finish()
        {
            if (done) return;
            done = true;
            PlayerLoop.coroutines.Remove(this);
            if (parent != null && parent.wait == this && parent.Ready()) parent.Advance();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        // Host side: a press shows as Down until the end of the next PlayerLoop.Step; axes keep their value.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed) held.Remove(key);
            else if (held.Add(key)) down.Add(key);
        }
        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        internal static void EndFrame() => down.Clear();
        internal static void Clear() { held.Clear(); EndFrame(); axes.Clear(); mousePosition = Vector3.zero; }
    }

    public enum KeyCode
    {
        Space = 32, E = 101, R = 114, T = 116, F4 = 285, LeftShift = 304,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
