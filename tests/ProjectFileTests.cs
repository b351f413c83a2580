/*
 * Exercises the project-file components against a fresh asset folder: NeedJson's per-project data
 * files, Jieya's zip-and-restore of the template project, UnZipClass's two extraction modes and
 * export_vr's player export. The components take no paths as arguments, so OpenProject first
 * points the static all_project paths at a Projects folder under the new assets root. Assertions
 * then read back the files and the static collections (NeedJson.pathDic, noisyPathDic,
 * xml_to_scene.dirss) that the components leave behind.
 */
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProjectFileTests
{
    /// <summary>
    /// Sets filePath, btn_path and btn_pathorname in that order because each is built from the one
    /// before. The project folder and its xml share the name AR名片模板. The returned NeedJson sits on
    /// a Main object that also carries all_project.
    /// </summary>
    static NeedJson OpenProject(string assets)
    {
        all_project.filePath = assets + "/Projects/";
        all_project.btn_path = all_project.filePath + "AR名片模板/";
        all_project.btn_pathorname = all_project.btn_path + "AR名片模板.xml";
        return TestScene.Obj("Main", typeof(all_project), typeof(NeedJson)).GetComponent<NeedJson>();
    }

    [Fact]
    public void NeedJson_PathsDestroyNamesAndNoisy_RoundTripTheirDataFiles()
    {
        NeedJson nj = OpenProject(TestScene.NewAssets());
        string p = all_project.btn_path;
        // Three kinds of stored path: an in-project texture written with a backslash, a key that
        // itself starts with the project path paired with a file URL, and a model bundle inside
        // the project.
        nj.SetPathList("id1", p + "Texture\\a.png");
        nj.SetPathList(p + "id2", "file:///x/b.png");
        nj.SetPathList("id3", p + "ABModel/m_prefab.unity3d");
        nj.SetJson();
        // Clearing the static cache forces GetJson to reload from disk, so the asserts test what
        // SetJson wrote rather than what is still in memory.
        NeedJson.pathDic.Clear();
        nj.GetJson();
        // The project prefix is stripped and the backslash becomes a forward slash.
        Assert.Equal("Texture/a.png", nj.GetPathList("id1"));
        Assert.Equal("file:///x/b.png", nj.GetPathList(p + "id2"));
        // The ABModel bundle path reads back as an empty string.
        Assert.Equal("", nj.GetPathList("id3"));

        Directory.CreateDirectory(p + "Texture");
        File.WriteAllText(p + "Texture/old.png", "x");
        File.WriteAllText(p + "old.zip", "x");
        // Registering the texture in dirss lets the test check that GetDestroyData also drops it
        // from that list.
        xml_to_scene.dirss.Add(p + "Texture/old.png");
        // AddDestroy writes its entries to Data/DestroyData.txt; the deletions themselves are
        // checked only after GetDestroyData runs.
        nj.AddDestroy(p + "Texture/old.png", p + "old.zip");
        Assert.True(File.Exists(p + "Data/DestroyData.txt"));
        nj.GetDestroyData();
        Assert.False(File.Exists(p + "Texture/old.png") || File.Exists(p + "old.zip"));
        Assert.DoesNotContain(p + "Texture/old.png", xml_to_scene.dirss);
        // Done entries leave the file: a new texture of that name stays on the next open.
        File.WriteAllText(p + "Texture/old.png", "new");
        nj.GetDestroyData();
        Assert.True(File.Exists(p + "Texture/old.png"));

        // Two display names for the same base name with different extensions; after NameDataInit
        // reloads, looking up the bare base name returns the later one.
        nj.SetName("椅子", "chair.fbx");
        nj.SetName("新椅子", "chair.prefab");
        nj.NameDataInit();
        Assert.Equal("新椅子", nj.GetName("chair"));

        // Entries are passed as one string, each followed by the separator &|n; reading back
        // yields just the two names, with no empty trailing entry.
        nj.SetNoisyPathList("id1", "a.mp3&|nb.mp3&|n");
        NeedJson.noisyPathDic.Clear();
        nj.GetNoisyJson();
        Assert.Equal(new[] { "a.mp3", "b.mp3" }, nj.GetNoisyPathList("id1"));
        // An unknown id gives an empty collection, not null.
        Assert.Empty(nj.GetNoisyPathList("none"));
    }

    [Fact]
    public void Jieya_ZipsTemplate_ThenUnzipsCopiesPrefabsAndOpensIt()
    {
        string assets = TestScene.NewAssets();
        OpenProject(assets);
        File.WriteAllText(assets + "/LightPrefabs/ImagePrefabs/imageplane_prefab.unity3d.meta", "");
        Jieya jieya = TestScene.Obj("Jieya", typeof(Jieya)).GetComponent<Jieya>();
        jieya.but1 = TestScene.Obj("Jieya/but1", typeof(Button)).GetComponent<Button>();
        jieya.but2 = TestScene.Obj("Jieya/but2", typeof(Button)).GetComponent<Button>();
        // The open project paths are blanked so the later asserts show that restoring sets them
        // again.
        all_project.btn_path = all_project.btn_pathorname = "";
        PlayerLoop.Step();

        // but1 zips the template into the assets root.
        jieya.but1.onClick.Invoke();
        Assert.True(File.Exists(assets + "/AR名片模板.zip"));
        // The project folder is deleted so that everything but2 restores has to come out of the
        // zip.
        Directory.Delete(all_project.filePath + "AR名片模板", true);
        jieya.but2.onClick.Invoke();

        string p = all_project.filePath + "AR名片模板/";
        Assert.Equal(p, all_project.btn_path);
        Assert.Equal(p + "AR名片模板.xml", all_project.btn_pathorname);
        Assert.Equal("AR名片模板", all_project.Instance.xml.DocumentElement.GetAttribute("name"));
        Assert.True(File.Exists(p + "Data/addData.txt"));
        foreach (string d in new[] { "Texture", "Source", "ABModel", "Model", "Avi", "Data" })
            Assert.True(Directory.Exists(p + d), d);
        Assert.True(File.Exists(p + "Source/videoplane_prefab.unity3d") && File.Exists(p + "Avi/aviplane_prefab.unity3d"));
        Assert.Equal(new[] { p + "Texture/imageplane_prefab.unity3d" }, xml_to_scene.dirss);
    }

    [Fact]
    public void UnZipClass_ExtractsNestedGb2312Entries_SkipsRootedParentAndDsStore()
    {
        // dir is the parent of the assets folder, so the archive and both output folders sit
        // outside it.
        string dir = Path.GetDirectoryName(TestScene.NewAssets()), zip = dir + "/t.zip";
        // Entry names are written in GB2312 so the extractor has to decode that code page to get
        // the Chinese names right.
        ZipConstants.DefaultCodePage = Encoding.GetEncoding("GB2312").CodePage;
        using (var zs = new ZipOutputStream(File.Create(zip)))
            foreach (string name in new[] { "根/空.txt", "根/子/文件.txt", "根/a.txt", "Xrooted.txt", "根/../up.txt", "根/.DS_Store" })
            {
                zs.PutNextEntry(new ZipEntry(name) { CompressionMethod = CompressionMethod.Stored });
                // The 空 entry is written with zero bytes; every other entry gets the two bytes 1,
                // 2.
                zs.Write(new byte[] { 1, 2 }, 0, name.Contains("空") ? 0 : 2);
            }
        // ZipEntry drops a leading '/', so the rooted name is patched into the archive's bytes.
        Encoding l1 = Encoding.GetEncoding(28591);
        // Code page 28591 maps each byte to one char and back, so the string replace edits the raw
        // archive bytes without altering anything else. "Xrooted" and "/rooted" are both seven
        // characters, so every offset in the archive stays valid.
        File.WriteAllBytes(zip, l1.GetBytes(l1.GetString(File.ReadAllBytes(zip)).Replace("Xrooted", "/rooted")));

        // UnZipDirectory keeps the folder structure under out.
        new UnZipClass().UnZipDirectory(zip, dir + "/out/");
        // Only the three nested files come out; the rooted name, the ../ entry and .DS_Store are
        // skipped. Substring(dir.Length + 5) cuts the leading dir plus "/out/" (five characters).
        Assert.Equal(new[] { "根/a.txt", "根/子/文件.txt", "根/空.txt" },
            Directory.GetFiles(dir + "/out", "*", SearchOption.AllDirectories).Select(f => f.Substring(dir.Length + 5).Replace("\\", "/")).OrderBy(f => f));
        Assert.False(File.Exists(dir + "/up.txt"));

        Directory.CreateDirectory(dir + "/flat");
        // UnZipFile writes each file by its bare name straight into flat, dropping its folders.
        new UnZipClass().UnZipFile(zip, dir + "/flat/");
        // An empty file first does not end the extraction.
        Assert.Empty(File.ReadAllBytes(dir + "/flat/空.txt"));
        Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(dir + "/flat/文件.txt"));
    }

    [Fact]
    public void ExportVr_CopiesPlayerAndProject_WritesVive_CancelHidesPanel()
    {
        // The fake player build sits beside the assets folder, and the export target is a separate
        // out folder.
        string assets = TestScene.NewAssets(), player = Path.GetDirectoryName(assets) + "/player", dest = Path.GetDirectoryName(assets) + "/out";
        Directory.CreateDirectory(player + "/rplayer_Data");
        File.WriteAllText(player + "/rplayer.exe", "x");
        // The .meta file is there to check that the export copies the player without it.
        File.WriteAllText(player + "/rplayer.exe.meta", "x");
        OpenProject(assets);
        Transform start = TestScene.Obj("ParentObj/初始点").transform;
        start.localPosition = new Vector3(1, 2, 3);
        // The export panel is tweened out to x = 100 first, so that the return to 0 after run
        // shows run plays the panel back.
        GameObject ui = TestScene.Obj("exportUI", typeof(DG.Tweening.DOTweenAnimation));
        TestScene.Obj("exportUI/cancel", typeof(Button));
        export_vr ev = ui.AddComponent<export_vr>();
        var anim = ui.GetComponent<DG.Tweening.DOTweenAnimation>();
        anim.endValueV3 = new Vector3(100, 0, 0);
        anim.duration = 0.1f;
        for (int i = 0; i < 10; i++) PlayerLoop.Step();
        Assert.Equal(100, ui.transform.position.x, 3);

        ev.run(dest);
        for (int i = 0; i < 10; i++) PlayerLoop.Step();
        Assert.Equal(0, ui.transform.position.x, 3);
        Assert.True(File.Exists(dest + "/rplayer.exe"));
        Assert.False(File.Exists(dest + "/rplayer.exe.meta"));
        // Vive.txt holds the xml file name, the start point's x, y and z, then three zeros; here
        // the start point is (1, 2, 3).
        Assert.Equal(new[] { "AR名片模板.xml", "1", "2", "3", "0", "0", "0" }, File.ReadAllLines(dest + "/rplayer_Data/Vive.txt"));
        Assert.True(File.Exists(dest + "/rplayer_export_Data/AR名片模板.xml"));
        Assert.True(File.Exists(dest + "/rplayer_export_Data/Data/addData.txt"));
        Assert.True(File.Exists(dest + "/rplayer_export_Data/Data/Vive.txt"));
        // A second export into the same folder names the project and start point of that export.
        all_project.btn_path = all_project.filePath + "B/";
        all_project.btn_pathorname = all_project.btn_path + "B.xml";
        Directory.CreateDirectory(all_project.btn_path + "Data");
        start.localPosition = new Vector3(4, 5, 6);
        ev.run(dest);
        Assert.Equal(new[] { "B.xml", "4", "5", "6", "0", "0", "0" }, File.ReadAllLines(dest + "/rplayer_Data/Vive.txt"));

        ui.transform.Find("cancel").GetComponent<Button>().onClick.Invoke();
        // Cancel hides the panel by scaling it to zero rather than deactivating it.
        Assert.Equal(Vector3.zero, ui.transform.localScale);
    }
}
