/*
 * Checks the add-action menu, its paged sub-menus and the position, rotation and scale editors, on
 * an editor scene that Build assembles from the template project. Build must run first in each
 * test. It fills the instance fields the helpers use, writes an optional addData.txt before the
 * add menu starts, and gives the component a cube whose tag picks the actions offered. OpenMenu
 * right-clicks the component and presses the component menu's add button; AddAction then picks an
 * entry and returns the node button it adds. Editors are reached through their static instance,
 * and their edits are read back from the node's saved VectorData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using tarsier.comm;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The add-action menu (Menu_Add, ActionEvent, HandlerUpdate) and the three tween editors, on the template project.
/// </summary>
public class MenuTests
{
    G_Component comp;
    Menu_Component menuComp;
    Menu_Add menuAdd;
    MouseManager mouse;
    GameObject cube;

    /// <summary>
    /// Walks the slash-separated path, reusing existing children and creating missing ones with a
    /// RectTransform and worldPositionStays false. Only the last part gets the listed components,
    /// so Child(templates, "Button/Text", typeof(Text)) reuses Button and adds a Text child.
    /// </summary>
    static GameObject Child(GameObject parent, string path, params Type[] types)
    {
        Transform t = parent.transform;
        foreach (string part in path.Split('/'))
        {
            Transform c = t.Find(part);
            if (c == null) { c = new GameObject(part, typeof(RectTransform)).transform; c.SetParent(t, false); }
            t = c;
        }
        foreach (Type ty in types) t.gameObject.AddComponent(ty);
        return t.gameObject;
    }

    // An editor panel under UI/Panels: widget types follow the child names.
    static void Editor<T>(GameObject ui, params string[] parts) where T : Component
    {
        // The widget type comes from the end of each path: Button, InputField or Toggle, and
        // anything else becomes a Dropdown. So RotationXInputField/Toggle is a Toggle inside that
        // input field.
        GameObject p = Child(ui, "Panels/" + typeof(T).Name);
        foreach (string s in "PreviewButton CloseButton InitialXInputField InitialYInputField InitialZInputField TimeInputField EaseDropdown".Split(' ').Concat(parts))
        {
            Type t = s.EndsWith("Button") ? typeof(Button) : s.EndsWith("InputField") ? typeof(InputField) : s.EndsWith("Toggle") ? typeof(Toggle) : typeof(Dropdown);
            GameObject w = Child(p, s, t);
            // The ease list leaves out the first Ease name, so option indices are shifted by one
            // from the enum. SetEase and Ease go by option text and are not affected.
            if (s == "EaseDropdown") w.GetComponent<Dropdown>().AddOptions(Enum.GetNames(typeof(DG.Tweening.Ease)).Skip(1).ToList());
            // Type dropdowns get two options: index 0 for typed coordinates and 1 for an object
            // target.
            if (s.EndsWith("TypeDropdown")) w.GetComponent<Dropdown>().AddOptions(new List<string> { "坐标", "物体" });
        }
        Child(p, "RawImage", typeof(RawImage), typeof(TestCube));
        // The editor component is added last, after all of its widgets exist.
        p.AddComponent<T>();
    }

    // The editor scene: frame, component menu, add menu read from the project's Data/addData.txt, editors, a component on a tagged cube.
    void Build(string tag, string addData = null)
    {
        Tables.EnsureLoaded();
        string assets = TestScene.NewAssets();
        all_project.btn_path = assets + "/Projects/AR名片模板/";
        // When given, addData replaces the project's Data/addData.txt before the add menu is
        // created.
        if (addData != null) File.WriteAllText(all_project.btn_path + "Data/addData.txt", addData);
        GameObject ui = new GameObject("UI", typeof(RectTransform));
        mouse = Child(ui, "Manager", typeof(MouseManager)).GetComponent<MouseManager>();
        Child(ui, "Frame", typeof(TopFrameUI)).GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        GameObject templates = Child(ui, "Templates");
        Child(templates, "Button", typeof(Button));
        Child(templates, "Button/Text", typeof(Text));
        Child(templates, "Button/Image1").SetActive(false);
        Child(templates, "NodeButton/Text", typeof(Text));
        foreach (string s in new[] { "LeftButton", "RightButton" }) Child(templates, "NodeButton/" + s, typeof(Node)).SetActive(false);
        // The hidden templates supply the add menu's entry button and MainManager's node button,
        // whose sides start inactive.
        templates.SetActive(false);

        GameObject mc = Child(ui, "Menu_Component");
        // Both menus are inactive while their fields are assigned. Menu_Add is enabled only once
        // butImageObj and butObj are set.
        mc.SetActive(false);
        menuComp = mc.AddComponent<Menu_Component>();
        menuComp.addButton = Child(mc, "AddButton", typeof(Button)).GetComponent<Button>();
        GameObject ma = Child(ui, "Menu_Add");
        ma.SetActive(false);
        menuAdd = ma.AddComponent<Menu_Add>();
        ma.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        // Sub-menus are found later as Menu(Clone), a copy named after this Menu object with its
        // Up and Down buttons.
        menuAdd.butImageObj = Child(ma, "Panel/Menu", typeof(VerticalLayoutGroup));
        Child(menuAdd.butImageObj, "UpButton", typeof(Button));
        Child(menuAdd.butImageObj, "DownButton", typeof(Button));
        menuAdd.butImageObj.SetActive(false);
        menuAdd.butObj = templates.transform.Find("Button").gameObject;
        ma.SetActive(true);

        Editor<PositionNode>(ui, "PositionText/PositionXInputField", "PositionText/PositionYInputField", "PositionText/PositionZInputField", "PositionTypeDropdown", "PositionObjDropdown");
        Editor<RotationNode>(ui, "RotationXInputField", "RotationYInputField", "RotationZInputField", "RotationXInputField/Toggle", "RotationYInputField/Toggle", "RotationZInputField/Toggle", "RotationTypeDropdown", "RotationObjDropdown");
        Editor<ScaleNode>(ui, "ScaleText/ScaleXInputField", "ScaleText/ScaleYInputField", "ScaleText/ScaleZInputField");
        Child(new GameObject("ForwardCamera"), "Camera_node", typeof(Camera)).SetActive(false);

        MainManager main = new GameObject("MainManager").AddComponent<MainManager>();
        main.menu_component = menuComp;
        main.nodeButton = templates.transform.Find("NodeButton").gameObject;
        // The cube's tag chooses which actions the add menu shows; the component's animatorObj
        // points at it.
        cube = new GameObject("Cube") { tag = tag };
        comp = Child(ui, "Components/Comp", typeof(G_Component)).GetComponent<G_Component>();
        comp.animatorObj = cube;
        // One frame lets the new objects start before any test step.
        PlayerLoop.Step();
    }

    // Right click on the component, then the component menu's add button.
    void OpenMenu()
    {
        // Pointer id -2 is the right mouse button in Unity's pointer events.
        comp.OnPointerDown(new PointerEventData(EventSystem.current) { pointerId = -2 });
        menuComp.addButton.onClick.Invoke();
        PlayerLoop.Step();
    }

    /// <summary>
    /// First throws when no entry has that name, so a missing entry fails the test at the click.
    /// </summary>
    static void Click(HandlerUpdate h, string name) => h.objList.First(o => o.name == name).GetComponent<Button>().onClick.Invoke();
    /// <summary>
    /// Names of the visible entries, in list order.
    /// </summary>
    static string[] Shown(HandlerUpdate h) => h.objList.Where(o => o.activeSelf).Select(o => o.name).ToArray();
    /// <summary>
    /// Unity names a copy after its source with (Clone) appended.
    /// </summary>
    HandlerUpdate SubMenu() => menuAdd.transform.Find("Menu(Clone)").GetComponent<HandlerUpdate>();
    /// <summary>
    /// Negative when the sub-menu opens to the left of its entry, positive when it opens to the
    /// right.
    /// </summary>
    float SubMenuOffset(string entry) => SubMenu().transform.position.x - menuAdd.handler.objList.First(o => o.name == entry).transform.position.x;
    static InputField Field(Component p, string path) => p.transform.Find(path).GetComponent<InputField>();
    static Dropdown Drop(Component p, string path) => p.transform.Find(path).GetComponent<Dropdown>();
    static Transform NodeParent => GameObject.Find("NodeParentObj").transform;
    static VectorData Saved(GameObject nb) => nb.transform.Find("LeftButton").GetComponent<Node>().data.vectorData;

    /// <summary>
    /// Selects the option with that text; a name that is not listed gives index -1.
    /// </summary>
    static void SetEase(Component p, string ease) => Drop(p, "EaseDropdown").value = Drop(p, "EaseDropdown").options.FindIndex(o => o.text == ease);
    static string Ease(Component p) => Drop(p, "EaseDropdown").captionText.text;

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, actual.ToString());

    /// <summary>
    /// Setting text does not raise onEndEdit in Unity's InputField, so it is invoked by hand, as a
    /// finished edit would.
    /// </summary>
    static void Edit(Component p, string path, string text)
    {
        Field(p, path).text = text;
        Field(p, path).onEndEdit.Invoke(text);
    }

    static void Preview(Component p)
    {
        p.transform.Find("PreviewButton").GetComponent<Button>().onClick.Invoke();
        // The 60 frames let the preview tween finish.
        for (int i = 0; i < 60; i++) PlayerLoop.Step();
    }

    GameObject AddAction(string name)
    {
        OpenMenu();
        Click(menuAdd.handler, name);
        PlayerLoop.Step();
        // The new action's node button is the last one in the list.
        return comp.nodeButtonList.Last();
    }

    [Fact]
    public void MenuAdd_ComponentRightClickShowsTagActions_SubMenuEntryAddsNodeAndCloses()
    {
        Build("mp3");
        // With the pointer at (100, 500), the add menu opens 200 units to its right, at (300,
        // 500).
        Input.mousePosition = new Vector3(100, 500, 0);
        OpenMenu();
        Assert.True(menuComp.gameObject.activeSelf);
        Near(new Vector3(300, 500, 0), menuAdd.handler.transform.position);
        // The mp3 tag offers show, hide and a media sub-menu.
        Assert.Equal(new[] { "显示", "隐藏", "媒体" }, Shown(menuAdd.handler));
        Click(menuAdd.handler, "媒体");
        Assert.Equal(new[] { "播放", "暂停", "停止" }, Shown(SubMenu()));

        // Picking a sub-menu entry closes both menus, removes the sub-menu copy on the next frame,
        // and adds one node button labelled with the entry.
        Click(SubMenu(), "播放");
        PlayerLoop.Step();
        Assert.False(menuAdd.gameObject.activeSelf);
        Assert.False(menuComp.gameObject.activeSelf);
        Assert.Null(menuAdd.transform.Find("Menu(Clone)"));
        GameObject nb = Assert.Single(comp.nodeButtonList);
        Assert.Equal("播放", nb.transform.Find("Text").GetComponent<Text>().text);
        // This action has no right node, so that side stays hidden. Its data records value 8 with
        // type Left and is the same object the left node holds.
        Assert.False(nb.transform.Find("RightButton").gameObject.activeSelf);
        NodeData d = Assert.Single(comp.data.leftNodeList);
        Assert.Same(Assert.Single(comp.leftNodeList).data, d);
        Assert.Equal(("播放", 8, NodeType.Left), (d.nodeName, d.nodeValue, d.type));
        Assert.NotNull(d.id);

        // Later opens show exactly the new object's row, also after the panel closed itself, with sub-menus on the panel's side.
        cube.tag = "Light";
        OpenMenu();
        Assert.Equal(new[] { "旋转", "显示", "隐藏" }, Shown(menuAdd.handler));
        // Left alone for 60 frames, the panel closes itself and its handler is destroyed, which
        // compares equal to null under Unity's ==.
        for (int i = 0; i < 60; i++) PlayerLoop.Step();
        Assert.True(menuAdd.handler == null);
        cube.tag = "Obj";
        // At x 900 the sub-menu opens left of its entry; back at x 100 it opens right of it.
        Input.mousePosition = new Vector3(900, 500, 0);
        OpenMenu();
        Assert.Equal(new[] { "位置", "旋转", "缩放", "动画", "显示", "隐藏" }, Shown(menuAdd.handler));
        Click(menuAdd.handler, "动画");
        Assert.True(SubMenuOffset("动画") < 0);
        Click(menuAdd.handler, "显示");
        cube.tag = "mp3";
        Input.mousePosition = new Vector3(100, 500, 0);
        OpenMenu();
        Click(menuAdd.handler, "媒体");
        Assert.True(SubMenuOffset("媒体") > 0);
        // An animatorObj named StartButton gets only show and hide.
        comp.animatorObj = new GameObject("StartButton");
        OpenMenu();
        Assert.Equal(new[] { "显示", "隐藏" }, Shown(menuAdd.handler));
    }

    [Fact]
    public void MenuAdd_Actions345_AddTwoSidedNodesAndOpenTheirEditors()
    {
        Build("Obj");
        // Each action opens its editor and sets mouse.isThis false until the editor's Close button
        // sets it true again.
        var editors = new Dictionary<string, MonoBehaviour> { { "位置", PositionNode.instance }, { "旋转", RotationNode.instance }, { "缩放", ScaleNode.instance } };
        foreach (var e in editors)
        {
            AddAction(e.Key);
            Assert.True(e.Value.gameObject.activeSelf);
            Assert.False(mouse.isThis);
            e.Value.transform.Find("CloseButton").GetComponent<Button>().onClick.Invoke();
            Assert.True(mouse.isThis);
        }
        Assert.Equal(new[] { "位置", "旋转", "缩放" }, comp.data.leftNodeList.Select(d => d.nodeName));
        // Each of these actions also adds a right node named 结束 of type Right, indexed 0, 1 and 2
        // in the order added.
        Assert.Equal(new[] { 0, 1, 2 }, comp.data.rightNodeList.Select(d => d.index));
        Assert.All(comp.rightNodeList, n => Assert.Equal(("结束", NodeType.Right), (n.data.nodeName, n.data.type)));
    }

    [Fact]
    public void MenuAdd_AnimatorActionListsParameters_SetWriteJsonWritesList()
    {
        Build("Obj");
        // The animation sub-menu lists the Animator's parameter names in order; picking Jump adds
        // a node named Jump with value 0.
        cube.AddComponent<Animator>().parameters = new[] { new AnimatorControllerParameter { name = "Run" }, new AnimatorControllerParameter { name = "Jump" } };
        OpenMenu();
        Click(menuAdd.handler, "动画");
        Assert.Equal(new[] { "Run", "Jump" }, Shown(SubMenu()));
        Click(SubMenu(), "Jump");
        Assert.Equal(("Jump", 0), (Assert.Single(comp.data.leftNodeList).nodeName, comp.data.leftNodeList[0].nodeValue));

        // btn_path moves to a sibling folder. For .../Projects/AR名片模板/, the trimmed parent is
        // .../Projects, giving .../Projects/New/, where SetWriteJson writes Data/addData.txt.
        all_project.btn_path = Path.GetDirectoryName(all_project.btn_path.TrimEnd('/')) + "/New/";
        menuAdd.SetWriteJson();
        var back = JsonMapper.ToObject<List<AddData>>(File.ReadAllText(all_project.btn_path + "Data/addData.txt"));
        Assert.Equal(menuAdd.addDataList.Select(a => a.name), back.Select(a => a.name));
        // The written list has the same entry names, and its last entry has 3 sub-entries.
        Assert.Equal(3, back.Last().addDataList.Count);
    }

    [Fact]
    public void HandlerUpdate_TwentyEntries_PagesByEightBothWays()
    {
        // Twenty Left entries of value 1, under one media entry of value 6, become the whole
        // add-menu content.
        var entries = Enumerable.Range(0, 20).Select(i => new AddData { name = "e" + i, value = 1, Left = true }).ToList();
        Build("mp3", JsonMapper.ToJson(new List<AddData> { new AddData { name = "媒体", value = 6, addDataList = entries } }));
        OpenMenu();
        Click(menuAdd.handler, "媒体");
        HandlerUpdate h = SubMenu();
        h.OnPointerEnter(null);
        // page() runs a frame, then reports the first and last visible entries, which arrows show,
        // the panel height, and the top and bottom padding.
        Func<string> page = () =>
        {
            PlayerLoop.Step();
            var rt = h.GetComponent<RectTransform>();
            var pad = h.GetComponent<VerticalLayoutGroup>().padding;
            return $"{Shown(h).First()}-{Shown(h).Last()} up:{h.upButton.gameObject.activeSelf} down:{h.downButton.gameObject.activeSelf} {rt.sizeDelta.y} {pad.top}/{pad.bottom}";
        };
        // Pages hold 8 entries: e0-e7, e8-e15 and e16-e19. Each side with an arrow gets 12 of
        // padding, and the height is 212 with one arrow and 224, 12 more, with both.
        Assert.Equal("e0-e7 up:False down:True 212 0/12", page());
        h.downButton.onClick.Invoke();
        Assert.Equal("e8-e15 up:True down:True 224 12/12", page());
        h.downButton.onClick.Invoke();
        Assert.Equal("e16-e19 up:True down:False 212 12/0", page());
        h.upButton.onClick.Invoke();
        Assert.Equal("e8-e15 up:True down:True 224 12/12", page());
        h.upButton.onClick.Invoke();
        Assert.Equal("e0-e7 up:False down:True 212 0/12", page());
    }

    // typeDic lists start with two entries the editors skip; targets carry a "uuid:" child.
    static GameObject Target(string name, Vector3 pos, string uuid)
    {
        GameObject t = new GameObject(name);
        t.transform.position = pos;
        new GameObject("uuid:" + uuid).transform.SetParent(t.transform);
        return t;
    }

    /// <summary>
    /// The two fillers come first in typeDic["Obj"], so the object dropdown's options start with
    /// the first target passed here.
    /// </summary>
    static void Targets(params GameObject[] targets) =>
        TopFrameUI.Instance.typeDic["Obj"] = new[] { new GameObject("a"), new GameObject("b") }.Concat(targets).ToList();

    [Fact]
    public void PositionNode_EditPreviewFromObjectClose_ReopenShowsStoredValues()
    {
        Build("Obj");
        cube.transform.localPosition = new Vector3(1.5f, 0, 2);
        Targets(Target("T1", new Vector3(5, 6, 7), "u1"), Target("T2", new Vector3(8, 9, 10), "u2"));
        GameObject nb = AddAction("位置");
        PositionNode p = PositionNode.instance;
        // The editor puts a copy of the cube under NodeParentObj as child 1, and previews move
        // that copy.
        Assert.Equal(2, NodeParent.childCount);
        // The initial fields show the cube's local position with two decimals.
        Assert.Equal("1.50", Field(p, "InitialXInputField").text);
        Assert.Equal("NodeCamera", p.transform.Find("RawImage").GetComponent<RawImage>().texture.name);
        Edit(p, "PositionText/PositionXInputField", "3");
        // An unparsable entry is shown as 0.
        Edit(p, "PositionText/PositionYInputField", "abc");
        Edit(p, "PositionText/PositionZInputField", "4");
        Edit(p, "TimeInputField", "0.5");
        SetEase(p, "OutQuad");
        Assert.Equal("0", Field(p, "PositionText/PositionYInputField").text);
        Preview(p);
        // The typed target (3, 0, 4) comes from X 3, the Y of 0 and Z 4.
        Near(new Vector3(3, 0, 4), NodeParent.GetChild(1).localPosition);

        // Object mode lists the targets without the two fillers. Index 1 is T2, whose x of 8 fills
        // the X field, which becomes read-only.
        Drop(p, "PositionTypeDropdown").value = 1;
        Assert.Equal(new[] { "T1", "T2" }, Drop(p, "PositionObjDropdown").options.Select(o => o.text));
        Drop(p, "PositionObjDropdown").value = 1;
        Assert.Equal("8", Field(p, "PositionText/PositionXInputField").text);
        Assert.False(Field(p, "PositionText/PositionXInputField").interactable);
        Preview(p);
        Near(new Vector3(8, 9, 10), NodeParent.GetChild(1).localPosition);
        p.transform.Find("CloseButton").GetComponent<Button>().onClick.Invoke();
        VectorData v = Saved(nb);
        // Close saves the type as one more than the dropdown index (2 for an object, 1 for typed)
        // and takes the uuid from the target's uuid: child.
        Assert.Equal((8.0, 0.5, "OutQuad", "2", "u2"), (v.vector_x_Value, v.time_Value, v.ease_Value, v.rotation_Type, v.rotation_uuid));
        Assert.True(mouse.isThis);

        PlayerLoop.Step();
        // Reopening restores the saved fields and the object choice.
        p.Open(cube, nb);
        Assert.Equal(("8", "0.5", "OutQuad", 1), (Field(p, "PositionText/PositionXInputField").text, Field(p, "TimeInputField").text, Ease(p), Drop(p, "PositionObjDropdown").value));
        // Back to typed coordinates: the cleared fields are what Close saves.
        Drop(p, "PositionTypeDropdown").value = 0;
        p.Close();
        Assert.Equal((0.0, "1"), (Saved(nb).vector_x_Value, Saved(nb).rotation_Type));
    }

    // Fault: reopening saved nodes after another node reset the type: a type-1 node reached Contains(null), a type-2 node lost its target;
    // opening a new node wrote its ease into the earlier node's data.
    [Fact]
    public void PositionNode_ReopenSavedNodes_KeepTypeOneAndTarget()
    {
        Build("Obj");
        Targets(Target("T1", Vector3.one, "u1"), Target("T2", Vector3.zero, "u2"));
        // Node a is saved in object mode on T2 with InOutSine. b is added next and saved typed
        // with X 2.
        GameObject a = AddAction("位置");
        PositionNode p = PositionNode.instance;
        SetEase(p, "InOutSine");
        Drop(p, "PositionTypeDropdown").value = 1;
        Drop(p, "PositionObjDropdown").value = 1;
        p.Close();
        GameObject b = AddAction("位置");
        Edit(p, "PositionText/PositionXInputField", "2");
        p.Close();
        // b is expected to be typed, and a's ease must not be overwritten by b.
        Assert.Equal(("1", "InOutSine"), (Saved(b).rotation_Type, Saved(a).ease_Value));

        // Reopening and closing each node in turn must keep a's target and b's X.
        p.Open(cube, a);
        p.Close();
        p.Open(cube, b);
        p.Close();
        Assert.Equal(("u2", 2.0), (Saved(a).rotation_uuid, Saved(b).vector_x_Value));
    }

    [Fact]
    public void RotationNode_PreviewTypedAndAroundObject_CloseStores()
    {
        Build("Obj");
        cube.transform.localPosition = new Vector3(1, 0, 0);
        GameObject t = Target("T1", Vector3.zero, "r1");
        // T1 is at the origin, turned 90 degrees about y, and the cube is at (1, 0, 0).
        t.transform.localEulerAngles = new Vector3(0, 90, 0);
        Targets(t);
        GameObject nb = AddAction("旋转");
        RotationNode r = RotationNode.instance;
        Edit(r, "RotationYInputField", "180");
        Edit(r, "TimeInputField", "0.2");
        Preview(r);
        Transform copy = NodeParent.GetChild(1);
        // The typed preview turns the copy to y 180.
        Assert.Equal(180, copy.localEulerAngles.y, 2);

        // Type 2 lists the typeDic objects (Init) and turns the copy to the typed angle around the chosen one.
        Drop(r, "RotationTypeDropdown").value = 1;
        Assert.Equal(new[] { "T1" }, Drop(r, "RotationObjDropdown").options.Select(o => o.text));
        // In object mode the copy moves under another object inside NodeParent; it is found here
        // as the Cube(Clone) whose parent is not NodeParent.
        copy = NodeParent.GetComponentsInChildren<Transform>().First(c => c.name == "Cube(Clone)" && c.parent != NodeParent);
        Preview(r);
        // That parent turns to y 180, which leaves the copy at (0, 0, -1) in NodeParent space.
        Assert.Equal(180, copy.parent.localEulerAngles.y, 2);
        Near(new Vector3(0, 0, -1), NodeParent.InverseTransformPoint(copy.position));
        SetEase(r, "OutBounce");
        r.Close();
        VectorData v = Saved(nb);
        // time_Value is rounded because 0.2 as a float does not convert to exactly 0.2 as a
        // double.
        Assert.Equal((180.0, 0.2, "2", "r1"), (v.vector_y_Value, Math.Round(v.time_Value, 3), v.rotation_Type, v.rotation_uuid));

        // A new node leaves the saved ease alone, which comes back as saved.
        AddAction("旋转");
        r.Close();
        PlayerLoop.Step();
        r.Open(cube, nb);
        Assert.Equal("OutBounce", Ease(r));
        // Switched back to typed and saved, the node previews in place, not around its old target.
        Drop(r, "RotationTypeDropdown").value = 0;
        r.Close();
        PlayerLoop.Step();
        r.Open(cube, nb);
        Preview(r);
        // NodeParent is back to two children, so no extra parent was made around the copy.
        Assert.Equal(2, NodeParent.childCount);
        Assert.Equal(180, NodeParent.GetChild(1).localEulerAngles.y, 2);
    }

    [Fact]
    public void ScaleNode_EditPreviewClose_ReopenShowsStoredValues()
    {
        Build("Obj");
        cube.transform.localScale = new Vector3(2, 2, 2);
        GameObject nb = AddAction("缩放");
        ScaleNode s = ScaleNode.instance;
        // The initial field shows the cube's scale with two decimals, and the target field starts
        // at the same scale, shown as 2.
        Assert.Equal(("2.00", "2"), (Field(s, "InitialXInputField").text, Field(s, "ScaleText/ScaleXInputField").text));
        Edit(s, "ScaleText/ScaleXInputField", "3");
        // Unlike the position editor, which shows 0, an unparsable Y here keeps 2, and 2 is the
        // value saved below.
        Edit(s, "ScaleText/ScaleYInputField", "x");
        Edit(s, "TimeInputField", "0.25");
        Preview(s);
        Near(new Vector3(3, 2, 2), NodeParent.GetChild(1).localScale);
        s.transform.Find("CloseButton").GetComponent<Button>().onClick.Invoke();
        // With no ease chosen, Linear is saved.
        Assert.Equal((3.0, 2.0, 0.25, "Linear"), (Saved(nb).vector_x_Value, Saved(nb).vector_y_Value, Saved(nb).time_Value, Saved(nb).ease_Value));
        Assert.True(mouse.isThis);

        s.Open(cube, nb);
        Assert.Equal(("3", "0.25"), (Field(s, "ScaleText/ScaleXInputField").text, Field(s, "TimeInputField").text));
    }
}
