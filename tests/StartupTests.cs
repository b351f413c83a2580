/*
 * Tests startup: GetAssetBundle shows the login UI and then loads bundles and textures, GetExml
 * resolves keys from its tables, and all_project.SetUrl sets the projects folder.
 * Tables.EnsureLoaded loads GetExml's static tables once by stepping frames until lookups resolve.
 * It then restores the scene, dataPath and filePath. Every test changes the shared scene through
 * TestScene, so the tests depend on running one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// GetExml's tables are static and load once per process: tests that need them call EnsureLoaded
/// first. It runs GetExml's load on Assets/ and leaves the scene empty and dataPath as it was.
/// </summary>
internal static class Tables
{
    /// <summary>
    /// Set only after StepUntil succeeds, so a load that times out throws and a later call tries
    /// again.
    /// </summary>
    static bool loaded;

    public static void EnsureLoaded()
    {
        if (loaded) return;
        // Saved here so both can be put back once the load finishes.
        string dataPath = Application.dataPath, filePath = all_project.filePath;
        PlayerLoop.Reset();
        // Emptied so the wait below can see when all_project sets it again.
        all_project.filePath = string.Empty;
        Application.dataPath = Path.Combine(TestScene.RepoRoot(), "Assets").Replace("\\", "/");
        TestScene.Obj("Tables", typeof(all_project), typeof(GetExml));
        // Both must hold: filePath is set, and GetButton no longer returns the not-found prefix,
        // showing that the tables are in.
        TestScene.StepUntil(() => all_project.filePath != string.Empty && !GetExml.GetAttribute("GetButton").StartsWith("没有找到"));
        loaded = true;
        // Clears the loader objects so they don't leak into later tests.
        PlayerLoop.Reset();
        Application.dataPath = dataPath;
        all_project.filePath = filePath;
    }
}

public class StartupTests
{
    [Fact]
    public void GetAssetBundle_ShowsLoginUI_LoadsTablesBundlesAndTextures()
    {
        TestScene.NewAssets();
        Transform canvas = TestScene.Obj("Canvas").transform;
        GetAssetBundle loader = TestScene.Obj("Main", typeof(GetAssetBundle)).GetComponent<GetAssetBundle>();

        TestScene.StepUntil(() => canvas.Find("LoginUI") != null);
        GameObject login = canvas.Find("LoginUI").gameObject;
        Assert.True(login.activeSelf);
        LoginUI ui = login.GetComponent<LoginUI>();
        float data = 0, progress = 0;
        // Keeps the largest values seen on any frame, because the UI fields may change once
        // loading ends; the wait stops when isBo turns true.
        TestScene.StepUntil(() => { data = Math.Max(data, ui.data); progress = Math.Max(progress, ui.progress); return loader.isBo; });
        Assert.InRange(data, 0.5f, 0.99f);   // fed while the bundles and tables load
        Assert.InRange(progress, 0.5f, 0.99f);

        Assert.False(login.activeSelf);
        Assert.NotNull(login.GetComponent<LoginUI>());
        // Assert.Equal compares the key sequences in order, so order matters here as well as
        // contents.
        Assert.Equal(new[] { "NodesComponent", "HelpUI", "Camera" }, loader.assetBundleObjDic.Keys);
        Assert.Equal(new[] { "icon_model", "icon_light" }, GetAssetBundle.assetBundleTextureDic.Keys);
        Assert.Same(GetAssetBundle.assetBundleTextureDic["icon_light"], loader.GetTexture("icon_light"));

        GameObject help = loader.GetName("HelpUI");
        // GetName places the instance under the canvas, while GetObjName below leaves it at the
        // scene root.
        Assert.Same(canvas, help.transform.parent);
        Assert.NotNull(help.transform.Find("Text"));
        GameObject cam = loader.GetObjName("Camera");
        Assert.Null(cam.transform.parent);
        Assert.NotNull(cam.GetComponent<Camera>());
    }

    [Fact]
    public void GetExml_LoadsGameAndAttributeTables_SetUrlGivesProjectsFolder()
    {
        Tables.EnsureLoaded();
        Assert.Equal("Projects/", GetExml.GetGame("ProjectPath"));
        Assert.Equal("位置/旋转/缩放/动画/显示/隐藏", GetExml.GetAttribute("GetOBJ"));
        Assert.Equal("显示/隐藏", GetExml.GetAttribute("GetButton"));

        // A fresh copy, so the expected filePath lies under this temporary Assets folder.
        string assets = TestScene.NewAssets();
        TestScene.Obj("Main", typeof(all_project)).GetComponent<all_project>().SetUrl();
        Assert.Equal(assets + "/Projects/", all_project.filePath);
        Assert.True(Directory.Exists(all_project.filePath + "AR名片模板"));
    }

    [Fact]
    public void UnknownKeyAndTexture_GetNotFoundMessageAndBlankTexture()
    {
        Tables.EnsureLoaded();
        Assert.Equal("没有找到 , key = Nope", GetExml.GetGame("Nope"));
        Assert.Equal("没有找到 , key = Nope", GetExml.GetAttribute("Nope"));

        TestScene.NewAssets();
        // An unknown name still yields a texture rather than null.
        Assert.NotNull(TestScene.Obj("Main", typeof(GetAssetBundle)).GetComponent<GetAssetBundle>().GetTexture("nope"));
    }
}
