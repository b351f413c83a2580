using System;
using System.IO;
using UnityEngine;

public class StartScript
{
    /// <summary>
    /// Copies the files of a prefab folder into a project folder (no .meta files); type is the
    /// project kind the files are copied for (Jieya: "AR").
    /// </summary>
    public static void SetCopy(string from, string to, string type)
    {
        if (!Directory.Exists(to))
            Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
        {
            if (file.EndsWith(".meta"))
                continue;
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }
        Debug.Log(type + " 复制: " + from + " -> " + to);
    }

    /// <summary>
    /// The object's id is held by its child named "uuid:id"; a missing one is created.
    /// </summary>
    public static string GetUUID(GameObject obj)
    {
        foreach (Transform t in obj.transform)
        {
            if (t.name.StartsWith("uuid:"))
                return t.name.Substring("uuid:".Length);
        }
        string id = Guid.NewGuid().ToString();
        GameObject child = new GameObject("uuid:" + id);
        child.transform.SetParent(obj.transform, false);
        return id;
    }
}
