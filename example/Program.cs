using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part for the startup scene: points Application.dataPath at Assets/, builds the
/// objects the startup scripts look up, adds them and steps frames until loading is done.
/// Run from the repository root.
/// </summary>
static class Program
{
    static int Main()
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        Application.dataPath = Path.GetFullPath("Assets").Replace("\\", "/");

        new GameObject("Canvas");
        GameObject main = new GameObject("Main");
        main.AddComponent<all_project>();
        main.AddComponent<NeedJson>();
        main.AddComponent<GetExml>();
        GetAssetBundle loader = main.AddComponent<GetAssetBundle>();

        int frames = 0;
        while (!(loader.isBo && all_project.filePath != string.Empty && !GetExml.GetAttribute("GetButton").StartsWith("没有找到")))
        {
            if (++frames > 1000)
            {
                Console.WriteLine("loading did not finish");
                return 1;
            }
            PlayerLoop.Step();
        }

        Console.WriteLine("loaded after " + frames + " frames");
        Console.WriteLine("bundles: " + string.Join(", ", GetAssetBundle.assetBundleDic.Keys));
        Console.WriteLine("prefabs: " + string.Join(", ", loader.assetBundleObjDic.Keys));
        Console.WriteLine("textures: " + string.Join(", ", GetAssetBundle.assetBundleTextureDic.Keys));
        Console.WriteLine("GameTable ProjectPath = " + GetExml.GetGame("ProjectPath"));
        Console.WriteLine("AttributeTable GetOBJ = " + GetExml.GetAttribute("GetOBJ"));
        Console.WriteLine("all_project.filePath = " + all_project.filePath);
        return 0;
    }
}
