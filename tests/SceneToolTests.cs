/*
 * Drives scene-editing behaviours through the stubbed Unity player loop: lightCamera's keyboard
 * shortcuts, export_vr2's panorama capture, the fade overlay's GL drawing, the corner resize
 * handle, the selection frame and several small behaviours. Each test sets fake input, runs one
 * PlayerLoop.Step so Update sees it, then clears the input so the next step starts clean. Woken
 * lets a test set fields before Awake runs, and Logs collects the messages logged during a call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CapturePanorama.Internals;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SceneToolTests
{
    /// <summary>
    /// Holds every given key for exactly one step, so a modifier and a letter are seen together in
    /// the same frame.
    /// </summary>
    static void Press(params KeyCode[] keys)
    {
        foreach (var k in keys) Input.SetKey(k, true);
        PlayerLoop.Step();
        foreach (var k in keys) Input.SetKey(k, false);
    }

    // Adds T to an inactive object so its fields are set before Awake runs on activation.
    static T Woken<T>(string name, Action<T> set) where T : Component
    {
        var go = new GameObject(name);
        // The object starts inactive, which is what delays Awake on the added component until
        // SetActive(true).
        go.SetActive(false);
        var c = go.AddComponent<T>();
        set(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Keeps only the message text, not the log type or stack trace. The handler is removed in
    /// finally, so even if run throws, later code does not feed this list.
    /// </summary>
    static List<string> Logs(Action run)
    {
        var logs = new List<string>();
        Application.LogCallback log = (c, s, t) => logs.Add(c);
        Application.logMessageReceived += log;
        try { run(); } finally { Application.logMessageReceived -= log; }
        return logs;
    }

    [Fact]
    public void LightCamera_KeysSwitchScreenToolAndCameras()
    {
        TestScene.NewAssets();
        var es = TestScene.Obj("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
        var top = TestScene.Obj("TopCamera");
        var fwd = TestScene.Obj("ForwardCamera", typeof(forwardCamera)).GetComponent<forwardCamera>();
        fwd.target = TestScene.Obj("Target").transform;
        fwd.target.position = Vector3.one;
        var ui = TestScene.Obj("SceneUI", typeof(SceneUI)).GetComponent<SceneUI>();
        foreach (string n in new[] { "Move_op", "Rotation_op", "Scale_op" })
            ui.butList.Add(TestScene.Obj("Canvas/" + n, typeof(Button)));
        Woken<lightCamera>("Directional light", l => { l.top_camera = top; l.forward_camera = fwd.gameObject; });
        lightCamera.is_windows = false;
        Screen.currentResolution = new Resolution { width = 2560, height = 1440 };

        // The first F4 switches to fullscreen at the current 2560x1440 resolution.
        Press(KeyCode.F4);
        Assert.Equal((2560, 1440, true), (Screen.width, Screen.height, Screen.fullScreen));
        // The second F4 returns to a window 80% of the desktop height with width 1.92 times that;
        // for a 1080-pixel-high desktop that is 1658 by 864 after truncation.
        Press(KeyCode.F4);
        var desk = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
        Assert.Equal(((int)(desk.Height * 1.92f * 0.8f), (int)(desk.Height * 0.8f), false), (Screen.width, Screen.height, Screen.fullScreen));

        // Shift with R, E or T selects the rotate, move or scale tool; only the button named after
        // the active tool turns non-interactable.
        foreach (var (key, op) in new[] { (KeyCode.R, typeof(Sample.Rotation_op)), (KeyCode.E, typeof(Sample.Move_op)), (KeyCode.T, typeof(Sample.Scale_op)) })
        {
            Press(KeyCode.LeftShift, key);
            Assert.Equal(op, Sample.Tool.current);
            Assert.All(ui.butList, b => Assert.Equal(b.name != op.Name, b.GetComponent<Button>().interactable));
        }

        // With the top camera active, Space puts it back at (0, 20, 0).
        lightCamera.IsTopCamera = true;
        Press(KeyCode.Space);
        Assert.Equal(new Vector3(0, 20, 0), top.transform.position);
        lightCamera.IsTopCamera = false;
        // With the forward camera active, Space resets it: pattern on, target at the origin,
        // distance 6.77 and angles x = 0, y ≈ 21.963.
        Press(KeyCode.Space);
        Assert.Equal((true, Vector3.zero, 6.77f), (fwd.pattern, fwd.target.position, fwd.distance));
        Assert.Equal((0.0, 21.963), (Math.Round(fwd.x, 2), Math.Round(fwd.y, 3)));

        // Over UI neither the tool keys nor Space act.
        es.pointerOverGameObject = true;
        lightCamera.IsTopCamera = true;
        top.transform.position = Vector3.zero;
        Press(KeyCode.LeftShift, KeyCode.R);
        Press(KeyCode.Space);
        // The tool is still Scale_op from the last loop pass, and the top camera stays at the
        // origin.
        Assert.Equal((typeof(Sample.Scale_op), Vector3.zero), (Sample.Tool.current, top.transform.position));
    }

    [Fact]
    public void ExportVr2_Run_PlacesVRcameraAtStartAndCaptures()
    {
        TestScene.NewAssets();
        // fc and FPSc are static, so run reaches these cameras without any field set on
        // export_vr2.
        lightCamera.fc = TestScene.Obj("ForwardCamera");
        lightCamera.FPSc = TestScene.Obj("Camera");
        var hierarchy = TestScene.Obj("Canvas/Hierarchy");
        Woken<HierarchyUI>("HierarchyUI", h => h.panel = hierarchy);
        // The export panel is first tweened up to y = 300, so its return to 0 after run can be
        // seen.
        var ui = TestScene.Obj("Canvas/exportUI", typeof(RectTransform), typeof(DG.Tweening.DOTweenAnimation)).transform;
        ui.GetComponent<DG.Tweening.DOTweenAnimation>().endValueV3 = new Vector3(0, 300, 0);
        TestScene.StepUntil(() => ui.localPosition.y == 300);
        var start = TestScene.Obj("ParentObj/初始点");
        start.transform.position = new Vector3(1, 2, 3);
        var export = TestScene.Obj("export", typeof(export_vr2)).GetComponent<export_vr2>();

        export.run(null);
        var cam = GameObject.Find("VRcamera");
        // run hides the forward and first-person cameras and the hierarchy panel before capturing.
        Assert.False(lightCamera.fc.activeSelf || lightCamera.FPSc.activeSelf || hierarchy.activeSelf);
        Assert.Equal(start.transform.position, cam.transform.position);
        var capture = cam.GetComponent<CapturePanorama.CapturePanorama>();
        // run only raises the capture flag; the capture itself happens on the next step, which
        // also clears the flag.
        Assert.True(capture.captureKeyPressed);
        var logs = Logs(() => PlayerLoop.Step());
        Assert.False(capture.captureKeyPressed);
        // Substring(18) removes "Panorama saved to " (18 characters), leaving the saved file path.
        Assert.Contains(logs, l => l.StartsWith("Panorama saved to ") && File.Exists(l.Substring(18)));
        TestScene.StepUntil(() => ui.localPosition.y == 0);

        // A second run reuses the camera there and re-enables it under ParentObj.
        cam.GetComponent<Camera>().enabled = false;
        export.run(null);
        Assert.Same(cam, GameObject.Find("VRcamera"));
        Assert.True(cam.GetComponent<Camera>().enabled);
        Assert.Equal(start.transform.parent, cam.transform.parent);
    }

    [Fact]
    public void ScreenFadeControl_DrawsFullFrameQuadInMaterialColour()
    {
        TestScene.NewAssets();
        var fade = TestScene.Obj("VRcamera", typeof(Camera), typeof(ScreenFadeControl)).GetComponent<ScreenFadeControl>();
        fade.fadeMaterial = new Material(Shader.Find("Unlit/Color")) { color = new Color(0, 0, 0, 0.5f) };
        PlayerLoop.Step();
        // A matrix depth of 0 after the frame means every matrix push made while drawing was
        // popped again.
        Assert.Equal((GL.QUADS, 0, new Color(0, 0, 0, 0.5f)), (GL.mode, GL.matrixDepth, GL.color));
        // The quad covers 0 to 1 on x and y, the whole frame, at z = -12.
        Assert.Equal(new[] { new Vector3(0, 0, -12), new Vector3(0, 1, -12), new Vector3(1, 1, -12), new Vector3(1, 0, -12) }, GL.vertices);
    }

    [Fact]
    public void EditObjOnDrag_CornerMovesPivotToOppositeCornerInPlace()
    {
        TestScene.NewAssets();
        var cursor = TestScene.Obj("Canvas/CursorRawImage", typeof(RawImage));
        var edit = TestScene.Obj("Canvas/Edit", typeof(RectTransform), typeof(EditObj));
        var rt = edit.GetComponent<RectTransform>();
        // Pivot (0, 1) is the top-left corner; the rectangle is 200 by 80 at (100, -50).
        rt.pivot = new Vector2(0, 1);
        rt.anchoredPosition = new Vector2(100, -50);
        rt.sizeDelta = new Vector2(200, 80);
        var handle = TestScene.Obj("Canvas/Edit/UpLeftButton", typeof(EditObjOnDrag)).GetComponent<EditObjOnDrag>();
        handle.go = edit;
        PlayerLoop.Step();

        handle.OnPointerEnter(null);
        // Entering the top-left handle moves the pivot to the opposite corner (1, 0) and shifts
        // the position by the size to keep the rectangle in place: 100 + 200 = 300, -50 - 80 =
        // -130. The system cursor is hidden and the cursor image shown at scale one.
        Assert.Equal((new Vector2(1, 0), new Vector2(300, -130), false, Vector3.one), (rt.pivot, rt.anchoredPosition, Cursor.visible, cursor.transform.localScale));
        handle.OnPointerExit(null);
        // Leaving the handle restores the pivot, the position and the system cursor.
        Assert.Equal((new Vector2(0, 1), new Vector2(100, -50), true, Vector3.zero), (rt.pivot, rt.anchoredPosition, Cursor.visible, cursor.transform.localScale));

        // While scaling the pivot stays and the cursor image stays shown.
        edit.GetComponent<EditObj>().isScale = true;
        handle.OnPointerEnter(null);
        handle.OnPointerExit(null);
        Assert.Equal((new Vector2(0, 1), new Vector2(100, -50), false, Vector3.one), (rt.pivot, rt.anchoredPosition, Cursor.visible, cursor.transform.localScale));
    }

    [Fact]
    public void GridlinesImage_FramesImageUntilClearedOrARUIHidden()
    {
        TestScene.NewAssets();
        var arui = TestScene.Obj("Canvas/ARUI");
        var target = TestScene.Obj("Canvas/Content/Target", typeof(Image));
        TestScene.Obj("Canvas/Content/Other", typeof(Image));
        var trt = target.GetComponent<RectTransform>();
        trt.sizeDelta = new Vector2(100, 40);
        trt.pivot = new Vector2(0, 1);
        trt.anchoredPosition = new Vector2(5, -6);
        var grid = TestScene.Obj("Canvas/Grid", typeof(Image), typeof(GridlinesImage)).GetComponent<GridlinesImage>();
        var grt = grid.GetComponent<RectTransform>();
        PlayerLoop.Step();

        grid.SetObj(target);
        PlayerLoop.Step();
        // The frame becomes a sibling of the target at index 1, straight after the target at index
        // 0.
        Assert.Equal((trt.parent, 1), (grt.parent, grt.GetSiblingIndex()));
        // The frame is 3 larger than the target in both directions (100 by 40 becomes 103 by 43),
        // with the target's pivot and position.
        Assert.Equal((new Vector2(103, 43), trt.pivot, trt.anchoredPosition, Vector2.one), (grt.sizeDelta, grt.pivot, grt.anchoredPosition, (Vector2)grt.localScale));

        // Three ways to clear the frame: no object, the ARUI object itself, or ARUI being
        // deactivated.
        foreach (Action hide in new Action[] { () => grid.SetObj(null), () => grid.SetObj(arui), () => arui.SetActive(false) })
        {
            grid.SetObj(target);
            hide();
            PlayerLoop.Step();
            arui.SetActive(true);
            PlayerLoop.Step();
            // Each way leaves the frame collapsed and parked at (1000, 1000, 1000), even after
            // ARUI is active again.
            Assert.Equal((Vector2.zero, Vector3.zero, new Vector3(1000, 1000, 1000)), (grt.sizeDelta, grt.localScale, grt.position));
        }
    }

    [Fact]
    public void SmallBehaviours_TextureAspectMaskHoverClicksDestroyButtonAndLogs()
    {
        TestScene.NewAssets();
        var plane = TestScene.Obj("Marker/Plane", typeof(MeshRenderer), typeof(IdentifyScript));
        plane.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { mainTexture = new Texture2D(512, 256) };
        plane.transform.localPosition = Vector3.one;
        var mask = TestScene.Obj("Canvas/Mask", typeof(RectTransform), typeof(ParticleMask));
        mask.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 50);
        mask.transform.position = new Vector3(10, 20, 0);
        var fx = TestScene.Obj("Canvas/Mask/Fx", typeof(ParticleSystem), typeof(Renderer)).GetComponent<Renderer>();
        var drag = TestScene.Obj("Panel", typeof(OnDrag)).GetComponent<OnDrag>();
        drag.dragImage = TestScene.Obj("Panel/DragImage", typeof(Image)).GetComponent<Image>();
        drag.OnPointerEnter(null);
        Input.SetAxis("Mouse ScrollWheel", 0.1f);
        PlayerLoop.Step();

        // The plane is moved to the local origin and scaled from its 512x256 texture; the values
        // match 512 / 2000 and 256 / 2000, with y fixed at 0.1.
        Assert.Equal((Vector3.zero, new Vector3(0.256f, 0.1f, 0.128f)), (plane.transform.localPosition, plane.transform.localScale));
        // The clip bounds are the mask's corners: centre (10, 20) with half size (50, 25) gives
        // -40, -5, 60 and 45.
        Assert.Equal(new[] { -40f, -5f, 60f, 45f }, new[] { "_MinX", "_MinY", "_MaxX", "_MaxY" }.Select(fx.material.GetFloat));
        // Hovering plus a wheel turn makes the drag image catch raycasts; leaving clears that
        // again.
        Assert.True(drag.dragImage.raycastTarget);
        drag.OnPointerExit(null);
        PlayerLoop.Step();
        Assert.False(drag.dragImage.raycastTarget);
        // A wheel turn in a frame shorter than the fixed step is seen too.
        drag.OnPointerEnter(null);
        PlayerLoop.Step(0.01f);
        Assert.True(drag.dragImage.raycastTarget);
        Input.SetAxis("Mouse ScrollWheel", 0);

        // A held left button hides OnDrag1 panels not under the pointer, unless their TitleTest parent keeps them.
        TestScene.Obj("Title", typeof(TitleTest)).GetComponent<TitleTest>()._isActive = true;
        var kept = TestScene.Obj("Title/Menu", typeof(OnDrag1));
        var hidden = TestScene.Obj("Panel/Menu", typeof(OnDrag1));
        var hovered = TestScene.Obj("Panel/Hovered", typeof(OnDrag1));
        hovered.GetComponent<OnDrag1>().OnPointerEnter(null);
        var hover = TestScene.Obj("Panel/Hover", typeof(OnDrag3)).GetComponent<OnDrag3>();
        hover.OnPointerEnter(null);
        // The left button is held for one frame only.
        Input.SetMouseButton(0, true);
        PlayerLoop.Step();
        Input.SetMouseButton(0, false);
        // The panel under a TitleTest with _isActive stays, the one under the pointer stays, the
        // other is hidden, and OnDrag3 under the pointer records the input.
        Assert.Equal((true, false, true, true), (kept.activeSelf, hidden.activeSelf, hovered.activeSelf, hover.isInput));

        var temp = TestScene.Obj("Temp", typeof(Destroy));
        PlayerLoop.Step(1.5f);
        // After 2.9 seconds the object still exists; after 3.1 it is gone, so its lifetime lies
        // between the two.
        PlayerLoop.Step(1.4f);
        Assert.True(temp != null);
        PlayerLoop.Step(0.2f);
        Assert.True(temp == null);

        var ui = TestScene.Obj("SceneUI", typeof(SceneUI)).GetComponent<SceneUI>();
        ui.announcement = TestScene.Obj("Canvas/Announcement");
        ui.announcement.SetActive(false);
        var test = TestScene.Obj("Test", typeof(Test)).GetComponent<Test>();
        test.but1 = TestScene.Obj("Canvas/But1", typeof(Button)).GetComponent<Button>();
        PlayerLoop.Step();
        // pointerId -1 is the left mouse button, which the click needs to show the announcement.
        test.but1.OnPointerClick(new PointerEventData(EventSystem.current) { pointerId = -1 });
        Assert.True(ui.announcement.activeSelf);

        var logs = Logs(() => new MaterialData(7, 3, "灯光", 1, 9, "a,b", null).GetData());
        // GetData logs each constructor value as "Name = value" in constructor order; the null
        // last argument produces no line.
        Assert.Equal(new[] { "CategoryId = 7", "ParentId = 3", "CategoryName = 灯光", "Start = 1", "End = 9", "Lables = a,b" }, logs);
    }
}
