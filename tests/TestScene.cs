using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The stand-in engine is one process-wide scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared scene set-up for the tests: a fresh scene and a temporary copy of Assets/.
/// </summary>
static class TestScene
{
    public static string RepoRoot([CallerFilePath] string file = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(file));
    }

    /// <summary>Clears the scene and points Application.dataPath at a fresh copy of Assets/.</summary>
    public static string NewAssets()
    {
        PlayerLoop.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "editor-test-" + Guid.NewGuid().ToString("N"), "Assets");
        Copy(Path.Combine(RepoRoot(), "Assets"), dir);
        Application.dataPath = dir.Replace("\\", "/");
        return Application.dataPath;
    }

    public static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from))
            File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from))
            Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    /// <summary>Makes (or finds) the object at a '/' path of the scene, adding the components to its last part.</summary>
    public static GameObject Obj(string path, params Type[] components)
    {
        Transform parent = null;
        GameObject go = null;
        foreach (string part in path.Split('/'))
        {
            Transform found = parent == null ? (GameObject.Find(part) != null ? GameObject.Find(part).transform : null) : parent.Find(part);
            go = found != null ? found.gameObject : new GameObject(part);
            if (found == null && parent != null) go.transform.SetParent(parent, false);
            parent = go.transform;
        }
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    /// <summary>Runs frames until the condition holds, failing after the given number of frames.</summary>
    public static void StepUntil(Func<bool> done, int frames = 500)
    {
        for (int i = 0; i < frames && !done(); i++)
            PlayerLoop.Step();
        Assert.True(done(), "condition not reached after " + frames + " frames");
    }
}
