/*
 * Runs three game scripts against scenes built through TestScene: MusicPlayer's loading and
 * playback through NAudio, its marker turning toward the active camera, and the weather panel
 * loading, mirroring its sliders onto the sky's and saving. Each test starts from
 * TestScene.NewAssets and creates the objects a script looks for before that script is created or
 * stepped. PlayerLoop.Step runs frames, optionally with a time step. Private NAudio objects are
 * read back by reflection through Field.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NAudio.Wave;
using Tenkoku.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MediaTests
{
    /// <summary>
    /// GetField gives null when no non-public instance field has that name, so a renamed field
    /// makes GetValue throw NullReferenceException here.
    /// </summary>
    static object Field(object o, string name) =>
        o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    [Fact]
    public void MusicPlayer_LoadsMp3FromProjectSourceAndDrivesDevice()
    {
        // The project folder sits under a fresh assets root, and the player's path is taken
        // relative to its Source folder.
        all_project.btn_path = TestScene.NewAssets() + "/Projects/AR名片模板/";
        Directory.CreateDirectory(all_project.btn_path + "Source");
        File.Copy(Path.Combine(TestScene.RepoRoot(), "tests/data/tone.mp3"), all_project.btn_path + "Source/tone.mp3");
        // NeedJson is created before the player, whose load records the file under the player's
        // UUID.
        TestScene.Obj("NeedJson", typeof(NeedJson));
        var player = TestScene.Obj("MusicMarker", typeof(MusicPlayer)).GetComponent<MusicPlayer>();
        player.path = "tone.mp3";
        player.load();

        // The stored path is relative to the project folder.
        Assert.Equal("Source/tone.mp3", NeedJson.Instance.GetPathList(StartScript.GetUUID(player.gameObject)));
        var stream = (WaveStream)Field(player, "waveStream");
        // The tone runs about one second; the range allows for MP3 padding.
        Assert.InRange(stream.TotalTime.TotalSeconds, 0.9, 1.2);
        var pcm = new byte[8192];
        // At least one nonzero byte among the first 8192 read shows that real samples came out,
        // not silence.
        Assert.Contains(pcm.Take(stream.Read(pcm, 0, pcm.Length)), b => b != 0);
        var device = (WaveOut)Field(player, "iwavePlayer");
        // The WaveOut device's PlaybackState is checked after each of play, pause and stop.
        player.play();
        Assert.Equal(PlaybackState.Playing, device.PlaybackState);
        player.pause();
        Assert.Equal(PlaybackState.Paused, device.PlaybackState);
        player.stop();
        Assert.Equal(PlaybackState.Stopped, device.PlaybackState);
        player.SetVolume(0.25f);
        Assert.Equal(0.25f, player.GetVolume());

        // A missing file is logged and leaves the controls inert; an empty path registers nothing.
        var logs = new List<string>();
        // Only the condition text of each message is kept, to look for the missing-file message.
        Application.LogCallback log = (c, s, t) => logs.Add(c);
        Application.logMessageReceived += log;
        var missing = TestScene.Obj("MusicMarker2", typeof(MusicPlayer)).GetComponent<MusicPlayer>();
        missing.path = "missing.mp3";
        missing.load();
        // None of these calls may throw on a player whose file failed to load.
        missing.play(); missing.pause(); missing.stop(); missing.SetVolume(0.5f);
        Application.logMessageReceived -= log;
        Assert.Contains("没有MP3文件", logs);
        // GetVolume gives 0 on the failed player even after SetVolume(0.5f).
        Assert.Equal(0f, missing.GetVolume());
        var empty = TestScene.Obj("MusicMarker3", typeof(MusicPlayer)).GetComponent<MusicPlayer>();
        empty.load();
        // Two entries remain after the third load, so the empty-path player adds none.
        Assert.Equal(2, NeedJson.pathDic.Count);
    }

    [Fact]
    public void MusicPlayer_MarkerFacesActiveCameraUnlessMusicButton()
    {
        TestScene.NewAssets();
        // tc and fc are the top and forward cameras. IsTopCamera picks which one the marker faces
        // on each frame.
        lightCamera.tc = TestScene.Obj("TopCamera");
        lightCamera.tc.transform.position = new Vector3(0, 0, 10);
        lightCamera.fc = TestScene.Obj("ForwardCamera");
        lightCamera.fc.transform.position = new Vector3(10, 0, 0);
        var marker = TestScene.Obj("Marker", typeof(MusicPlayer));
        var button = TestScene.Obj("MusicButton", typeof(MusicPlayer));

        lightCamera.IsTopCamera = true;
        PlayerLoop.Step();
        // The marker's forward is expected to be +z, the direction from the origin to the top
        // camera at (0, 0, 10), then +x toward the forward camera at (10, 0, 0).
        Assert.True(Vector3.Distance(Vector3.forward, marker.transform.forward) < 1e-4f);
        lightCamera.IsTopCamera = false;
        PlayerLoop.Step();
        Assert.True(Vector3.Distance(Vector3.right, marker.transform.forward) < 1e-4f);
        // An object named MusicButton is left unrotated while the marker turns.
        Assert.Equal(Quaternion.identity, button.transform.rotation);
    }

    // Panel sliders (under date&time, shezhifenwei, shezhitianqi) in the order weather.Update copies them onto the sky's.
    static readonly string[] Panel = { "date&time/tate", "date&time/time", "date&time/weidu", "date&time/double",
        "shezhifenwei/tiankonggaodu", "shezhifenwei/wanshangliangdu", "shezhifenwei/wudejuli", "shezhifenwei/tiankongmidu",
        "shezhitianqi/gaocengyun", "shezhitianqi/juanyun", "shezhitianqi/jiyun", "shezhitianqi/yintian", "shezhitianqi/xiayu",
        "shezhitianqi/xiaxue", "shezhitianqi/fengli", "shezhitianqi/fengxiang", "shezhitianqi/shandian", "shezhitianqi/caihong" };
    /// <summary>
    /// Index-matched to Panel; each name gets a Slider_ prefix to form the sky panel's object
    /// names.
    /// </summary>
    static readonly string[] Sky = { "TimeOfYear", "TimeOfDay", "Latitude", "TimeMult", "AtSkyBright", "AtNightBright", "AtFog",
        "AtDensity", "WeAltoStratus", "WeCirrus", "WeCumulus", "WeOvercast", "WeRain", "WeSnow", "WeWind", "WeWindD", "WeLightning", "WeRainbow" };

    [Fact]
    public void Weather_LoadsCopiesSlidersShowsSkyAndSaves()
    {
        string assets = TestScene.NewAssets();
        Directory.CreateDirectory(assets + "/Data");
        // The one saved entry, slider_Lat 0.75, is expected to reach the latitude slider,
        // panel[2].
        File.WriteAllText(assets + "/Data/WeatherData.txt", "[{\"key\":\"slider_Lat\",\"value\":\"0.75\"}]");
        // The skybox starts cleared so the test can see when weather sets it.
        RenderSettings.skybox = null;
        var sky = TestScene.Obj("Tenkoku DynamicSky", typeof(TenkokuModule)).GetComponent<TenkokuModule>();
        var mute = TestScene.Obj("weather_check", typeof(Toggle)).GetComponent<Toggle>();
        // Objects are named by path so weather can find them. The four Text_...Text objects below
        // are only created, never checked.
        var panel = Panel.Select(p => TestScene.Obj(p + "/Slider", typeof(Slider)).GetComponent<Slider>()).ToArray();
        var skySliders = Sky.Select(s => TestScene.Obj("Slider_" + s, typeof(Slider)).GetComponent<Slider>()).ToArray();
        var texts = new[] { "date&time/tate/riqi", "date&time/time/time", "date&time/weidu/dushu", "date&time/double/beishu" }
            .Select(p => TestScene.Obj(p, typeof(Text)).GetComponent<Text>()).ToArray();
        foreach (string s in new[] { "TimeOfYear", "TimeOfDay", "Latitude", "TimeMult" })
            TestScene.Obj("Text_" + s + "Text", typeof(Text));
        // weather starts inactive so that text and sky are set before it is enabled.
        var go = new GameObject("weather");
        go.SetActive(false);
        var w = go.AddComponent<weather>();
        w.text = TestScene.Obj("Path", typeof(TextMesh)).GetComponent<TextMesh>();
        w.sky = new Material(Shader.Find("Skybox/Procedural"));
        go.SetActive(true);

        // The Path text shows which data file was loaded.
        Assert.Equal(assets + "/Data/WeatherData.txt", w.text.text);
        Assert.Equal(0.75f, panel[2].value);
        // After 0.15 s the skybox is still unset; after another 0.1 s it is weather's sky
        // material.
        PlayerLoop.Step(0.15f);
        Assert.Null(RenderSettings.skybox);
        // Slider i gets i / 20, so panel[1] is 0.05, and panel[3] is then set to 0.25.
        for (int i = 0; i < panel.Length; i++) panel[i].value = i / 20f;
        panel[3].value = 0.25f;
        sky.currentYear = 2021; sky.currentMonth = 7; sky.currentDay = 4; sky.currentHour = 15; sky.currentMinute = 7; sky.setLatitude = 30;
        // With the mute toggle on, the sky's overallVolume is 0; with it off, it is 1.
        mute.isOn = true;
        PlayerLoop.Step(0.1f);
        Assert.Same(w.sky, RenderSettings.skybox);
        Assert.Equal(panel.Select(s => s.value), skySliders.Select(s => s.value));
        Assert.Equal(0f, sky.overallVolume);
        // The texts show the date as month/day/year, the time in 12-hour form with the 24-hour
        // value in brackets, the latitude, and a fourth value expected to be 500.
        Assert.Equal(new[] { "7/4/2021", "3:07pm (15:07)", "30", "500" }, texts.Select(t => t.text));
        mute.isOn = false;
        sky.currentHour = 12; sky.currentMinute = 30;
        PlayerLoop.Step();
        Assert.Equal(1f, sky.overallVolume);
        Assert.Equal("12:30pm (12:30)", texts[1].text);
        sky.currentHour = 0;
        // Hour 0 reads as 12am with 0 in the 24-hour part, while hour 12 reads as 12pm.
        PlayerLoop.Step();
        Assert.Equal("12:30am (0:30)", texts[1].text);

        // Save gives one entry per panel slider, 18 in all. The entries are copied into new
        // WeatherData objects before the sliders change.
        var saved = weather.Save().Select(d => new weather.WeatherData { key = d.key, value = d.value }).ToList();
        Assert.Equal(18, saved.Count);
        foreach (Slider s in panel) s.value = 1;
        // GetValue puts the saved values back over the 1 written to each slider.
        weather.GetValue(saved);
        Assert.Equal(0.25f, panel[3].value);
        Assert.Equal(0.05f, panel[1].value);
    }
}
