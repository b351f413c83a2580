// Stand-in for Unity's engine (UnityEngine): Debug, Application, Screen, Cursor, RenderSettings and GL (calls are recorded, nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);

        static void Write(object message, LogType type, string stack = null)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, stack ?? Environment.StackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace("\\", "/");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        static readonly Resolution defaultResolution = new Resolution { width = 1920, height = 1080 };
        public static Resolution currentResolution { get; set; } = defaultResolution;
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// The new size and mode apply at once here; Unity switches the resolution only after the
        /// current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
        internal static void Clear() { currentResolution = defaultResolution; SetResolution(1920, 1080, true); }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    // GL immediate-mode calls; the host reads back what the last Begin/End drew.
    public static class GL
    {
        public const int QUADS = 7;
        public static readonly List<Vector3> vertices = new List<Vector3>();
        static readonly List<Vector3> current = new List<Vector3>();
        public static Color color { get; private set; } = UnityEngine.Color.white;
        public static int mode { get; private set; } = -1;
        public static int matrixDepth { get; private set; }

        public static void PushMatrix() => matrixDepth++;
        public static void PopMatrix() => matrixDepth--;
        /// <summary>
        /// Empty in this stub, whereas Unity loads an orthographic projection matrix.
        /// </summary>
        public static void LoadOrtho() { }
        public static void Color(Color c) => color = c;
        public static void Begin(int mode) { GL.mode = mode; current.Clear(); }
        public static void Vertex3(float x, float y, float z) => current.Add(new Vector3(x, y, z));
        public static void End() { vertices.Clear(); vertices.AddRange(current); }
        internal static void Clear() { vertices.Clear(); current.Clear(); color = UnityEngine.Color.white; mode = -1; matrixDepth = 0; }
    }
}
