/*
 * Exercises the node-graph classes through their pointer handlers and menu buttons, on scenes
 * assembled in code. Main must run first in each test. It creates the MainManager whose Instance
 * and graphs and components roots NewGraph and Comp read, and it replaces the static lines parent
 * that Link uses. NewGraph, Comp and Link wire every reference both ways, on the objects and in
 * their data records, so the assertions can check that collapse, delete and move keep both sides
 * in step. PlayerLoop.Step advances one frame and is needed before checking anything destroyed or
 * redrawn later. Laid checks a line's geometry against its two nodes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Node graph: groups of components built in code from the project's classes, driven through their handlers.
/// </summary>
public class GraphTests
{
    /// <summary>
    /// Parent of every line Link makes. Main replaces it, so Link works only after Main has run in
    /// the same test.
    /// </summary>
    static Transform lines;

    /// <summary>
    /// Pointer id -1 is Unity's left mouse button and -2 its right, so tests click with P(-1) and
    /// open context menus with P(-2).
    /// </summary>
    static PointerEventData P(int id) => new PointerEventData(EventSystem.current) { pointerId = id };

    static GameObject Go(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // worldPositionStays false keeps the local transform as created, and the next line then
        // places the object at (x, y) in its parent's space; Go("Left", c.transform, -100) sits
        // 100 units left of the container's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Button Btn(Component menu) => Go("Button", menu.transform).AddComponent<Button>();

    static T Menu<T>(Action<T> init) where T : Component
    {
        var go = Go(typeof(T).Name, null);
        // The object is made inactive before the component is added, so init can fill the menu's
        // button fields before the menu is ever enabled, and it stays hidden until something opens
        // it.
        go.SetActive(false);
        T m = go.AddComponent<T>();
        init(m);
        return m;
    }

    /// <summary>MainManager with its menus, roots and node-button prefab, and a LineManager.</summary>
    static MainManager Main()
    {
        TestScene.NewAssets();
        // MainManager is created first because NewGraph and Comp reach it through
        // MainManager.Instance.
        var mm = Go("MainManager", null).AddComponent<MainManager>();
        Go("LineManager", null).AddComponent<LineManager>();
        mm.components = Go("Components", null).transform;
        mm.graphs = Go("Graphs", null).transform;
        lines = Go("Lines", null).transform;
        mm.menu_line = Menu<Menu_Line>(m => m.deleteButton = Btn(m));
        mm.menu_graph = Menu<Menu_Graph>(m => { m.deleteAllButton = Btn(m); m.deleteKeepButton = Btn(m); });
        mm.menu_component = Menu<Menu_Component>(m => m.addButton = Btn(m));
        // The node-button prefab has LeftButton at x -50 and RightButton at x 50, both inactive,
        // plus a Text child. Comp gets its button from CreateNodeButton, looks the sides up by
        // these names and activates them.
        mm.nodeButton = Go("NodeButton", Go("Prefabs", null).transform);
        Go("LeftButton", mm.nodeButton.transform, -50).AddComponent<Node>().gameObject.SetActive(false);
        Go("RightButton", mm.nodeButton.transform, 50).AddComponent<Node>().gameObject.SetActive(false);
        Go("Text", mm.nodeButton.transform).AddComponent<Text>();
        return mm;
    }

    static Node NewNode(Transform parent, string name)
    {
        Node n = Go(name, parent).AddComponent<Node>();
        n.SetNodeParentType();
        n.InitNode();
        return n;
    }

    /// <summary>An open graph (container at its origin, icon hidden) with one left and one right boundary node.</summary>
    static Graph NewGraph(string id, Graph parent, float x = 0, float y = 0)
    {
        // A nested graph goes inside its parent's container and a top-level one under the graphs
        // root. The id is written to the object and its data record alike.
        Graph g = Go(id, parent != null ? parent.Container.transform : MainManager.Instance.graphs, x, y).AddComponent<Graph>();
        g.id = g.data.id = id;
        var c = Go("Container", g.transform).AddComponent<Graph_Container>();
        var i = Go("Icon", g.transform).AddComponent<Graph_Icon>();
        c.graph = i.graph = g;
        c.graph_icon = i;
        i.contaier = c;
        // The container holders sit at x ±100 and the icon holders at ±30. The first test checks
        // that collapsing moves the boundary nodes under the icon holders and reopening moves them
        // back.
        c.leftNodes = Go("Left", c.transform, -100).transform;
        c.rightNodes = Go("Right", c.transform, 100).transform;
        i.leftNodes = Go("Left", i.transform, -30).transform;
        i.rightNodes = Go("Right", i.transform, 30).transform;
        g.icon = i;
        g.Container = c;
        g.SetContainerOpen();
        g.leftNodes.Add(NewNode(c.leftNodes, "LeftButton"));
        g.rightNodes.Add(NewNode(c.rightNodes, "RightButton"));
        // The delete tests expect removed graphs to leave graphList and kept ones to stay in
        // creation order.
        MainManager.Instance.graphList.Add(g);
        // With a parent, the link is set both ways, as object references and as data ids, which
        // the delete tests read back.
        if (parent != null)
        {
            g.parent_graph = parent;
            g.data.parent_graph = parent.id;
            parent.child_graph.Add(g);
            parent.data.child_graph.Add(id);
        }
        return g;
    }

    /// <summary>A component with one node button (left and right node), in graph g or at the scene root.</summary>
    static G_Component Comp(string id, Graph g, float x = 0, float y = 0)
    {
        // A component inside a graph sits in its container and is registered there both as an
        // object and as an id in the graph's data. Otherwise it goes under the components root.
        G_Component c = Go(id, g != null ? g.Container.transform : MainManager.Instance.components, x, y).AddComponent<G_Component>();
        c.id = c.data.id = id;
        if (g != null)
        {
            c.graph = g;
            c.data.graphID = g.id;
            g.data.componentList.Add(id);
            g.Container.Add_Component(c);
        }
        // The index is the current button count, 0 for a new component, so this makes its first
        // node button.
        GameObject b = MainManager.Instance.CreateNodeButton(c.transform, c.nodeButtonList.Count);
        c.nodeButtonList.Add(b);
        foreach (string side in new[] { "LeftButton", "RightButton" })
        {
            // Both sides come from the prefab inactive. Each is found by name, activated and
            // initialised, then listed as the component's left or right node.
            Node n = b.transform.Find(side).GetComponent<Node>();
            n.gameObject.SetActive(true);
            n.SetNodeParentType();
            n.InitNode();
            (side == "LeftButton" ? c.leftNodeList : c.rightNodeList).Add(n);
        }
        return c;
    }

    /// <summary>A line with its ChildLine hit area two levels down.</summary>
    static Line Link(Node a, Node b)
    {
        Line l = Go("Line", lines).AddComponent<Line>();
        l.gameObject.AddComponent<Image>();
        // A fresh Guid keeps line ids distinct, so each linesID entry names a single line.
        l.id = Guid.NewGuid().ToString();
        l.node_start = a;
        l.node_end = b;
        // The line is registered on both end nodes as an object and as an id. The delete tests
        // expect both to be cleared.
        a.lines.Add(l);
        b.lines.Add(l);
        a.data.linesID.Add(l.id);
        b.data.linesID.Add(l.id);
        // The hover and right-click handlers live on a ChildLine under Image/Hit, which Hit finds
        // by that path, while the Image on the line object itself carries the colour.
        Go("Hit", Go("Image", l.transform).transform).AddComponent<ChildLine>();
        return l;
    }

    static ChildLine Hit(Line l) => l.transform.Find("Image/Hit").GetComponent<ChildLine>();

    /// <summary>True when the line starts at node_start, points at node_end and is as long as the gap.</summary>
    static bool Laid(Line l)
    {
        // There are three checks, each with tolerance 1e-3: the line's pivot is at the start node,
        // its width equals the gap, and its rotated x axis points along the gap. For start (0, 0,
        // 0) and end (3, 4, 0), sizeDelta.x must be 5 and rotation * right must be (0.6, 0.8, 0).
        Vector3 s = l.node_start.transform.position, d = l.node_end.transform.position - s;
        var r = l.GetComponent<RectTransform>();
        return (r.position - s).magnitude < 1e-3f && Mathf.Abs(r.sizeDelta.x - d.magnitude) < 1e-3f
            && (r.rotation * Vector3.right - d.normalized).magnitude < 1e-3f;
    }

    [Fact]
    public void Double_click_collapses_container_and_icon_opens_it()
    {
        var mm = Main();
        Graph g = NewGraph("G", null), h = NewGraph("H", g, 0, 200);
        G_Component a = Comp("A", g, 0, -100), o = Comp("O", null, -400);
        Line inner = Link(a.rightNodeList[0], h.leftNodes[0]), edge = Link(o.rightNodeList[0], g.leftNodes[0]);
        // The first click arms the double click, and the 25 frames below let its window lapse.
        g.Container.OnPointerClick(P(-1));
        for (int i = 0; i < 25; i++) PlayerLoop.Step();
        g.Container.OnPointerClick(P(-1));
        Assert.Equal(1, g.isOpen); // second click after 0.4 s only re-arms
        // An open line menu is expected to close together with the collapse.
        mm.menu_line.Open(inner);
        // This click follows the previous one with no frame between them, so it counts as the
        // double click and collapses g.
        g.Container.OnPointerClick(P(-1));
        // The four flags summing to 0 means g and its nested h are expected to be closed, on the
        // objects and in data.
        Assert.Equal(0, g.isOpen + g.data.isOpen + h.isOpen + h.data.isOpen);
        Assert.False(g.Container.gameObject.activeSelf || inner.gameObject.activeSelf || mm.menu_line.gameObject.activeSelf);
        Assert.True(g.icon.gameObject.activeSelf && edge.gameObject.activeSelf);
        Assert.Same(g.icon.leftNodes, g.leftNodes[0].transform.parent);
        Assert.Same(g.icon.rightNodes, g.rightNodes[0].transform.parent);
        // Once a frame has passed, o is moved, so the edge no longer matches its nodes until it is
        // redrawn.
        PlayerLoop.Step();
        o.transform.position += new Vector3(0, 50, 0);
        // Two icon clicks with no frame between them open the group again.
        g.icon.OnPointerClick(P(-1));
        g.icon.OnPointerClick(P(-1));
        Assert.Equal(2, g.isOpen + g.data.isOpen);
        Assert.True(g.Container.gameObject.activeSelf && inner.gameObject.activeSelf && !g.icon.gameObject.activeSelf);
        Assert.Same(g.Container.leftNodes, g.leftNodes[0].transform.parent);
        // Reopening does not redraw the edge at once; the next frame does.
        Assert.False(Laid(edge));
        PlayerLoop.Step();
        Assert.True(Laid(edge));
    }

    [Fact]
    public void Dragging_icon_moves_group_and_stores_position()
    {
        Main();
        Graph g = NewGraph("G", null, 10, 20);
        G_Component o = Comp("O", null, -400);
        Line edge = Link(o.rightNodeList[0], g.leftNodes[0]);
        // Hide closes the container, so the icon is what gets dragged.
        g.Container.Hide();
        Vector3 start = g.transform.position;
        Input.mousePosition = new Vector3(100, 100, 0);
        // The drag follows the mouse from where the press happened. Going from (100, 100) to (150,
        // 130) moves the group by (50, 30) on the next frame, and the edge is redrawn in that same
        // frame.
        g.icon.OnPointerDown(P(-1));
        Input.mousePosition = new Vector3(150, 130, 0);
        PlayerLoop.Step();
        Assert.Equal(start + new Vector3(50, 30, 0), g.transform.position);
        Assert.True(Laid(edge));
        // After release, further mouse movement no longer moves the group.
        g.icon.OnPointerUp(P(-1));
        Input.mousePosition = new Vector3(400, 400, 0);
        PlayerLoop.Step();
        Assert.Equal(start + new Vector3(50, 30, 0), g.transform.position);
        // The stored position is the new one: 10 + 50 = 60 and 20 + 30 = 50.
        Assert.Equal(60.0, g.data.x, 3);
        Assert.Equal(50.0, g.data.y, 3);
        // With three right nodes on the icon, SetIconHeight is expected to give a height of 80.
        g.rightNodes.Add(NewNode(g.icon.rightNodes, "RightButton"));
        g.rightNodes.Add(NewNode(g.icon.rightNodes, "RightButton"));
        g.icon.SetIconHeight();
        Assert.Equal(80f, g.icon.GetComponent<RectTransform>().sizeDelta.y);
    }

    [Fact]
    public void Group_menu_delete_all_removes_nested_contents()
    {
        var mm = Main();
        Graph g = NewGraph("G", null), h = NewGraph("H", g), k = NewGraph("K", h);
        G_Component a = Comp("A", g), b = Comp("B", h), c = Comp("C", k);
        Line ah = Link(a.rightNodeList[0], h.leftNodes[0]), hb = Link(h.leftNodes[0], b.leftNodeList[0]);
        Line bk = Link(b.rightNodeList[0], k.leftNodes[0]);
        // A right click on an open container, or on a closed group's icon, points the graph menu
        // at that group.
        g.Container.OnPointerDown(P(-2));
        Assert.Same(g, mm.menu_graph.graph);
        h.Container.Hide();
        h.icon.OnPointerDown(P(-2));
        Assert.True(mm.menu_graph.gameObject.activeSelf);
        Assert.Same(h, mm.menu_graph.graph);
        // Delete all is expected to remove h with everything nested in it: k, components b and c,
        // and every line touching them. Destroy takes effect at frame end, hence the Step, and
        // Unity's == then makes the destroyed objects equal null.
        mm.menu_graph.deleteAllButton.onClick.Invoke();
        PlayerLoop.Step();
        Assert.True(h == null && k == null && b == null && c == null && ah == null && hb == null && bk == null);
        Assert.Equal(new[] { g }, mm.graphList);
        Assert.Empty(g.child_graph);
        Assert.Empty(g.data.child_graph);
        // a stays, but the line to h is removed from its node both as an object and as an id.
        Assert.Empty(a.rightNodeList[0].lines);
        Assert.Empty(a.rightNodeList[0].data.linesID);
        Assert.False(mm.menu_graph.gameObject.activeSelf);
    }

    [Fact]
    public void Group_menu_delete_keeping_contents_moves_them_up()
    {
        var mm = Main();
        // h sits at (50, 60) in g and b at (7, 8) in h. Moved into g's container, b's x there
        // becomes 50 + 7 = 57, which data.x must hold.
        Graph g = NewGraph("G", null), h = NewGraph("H", g, 50, 60), k = NewGraph("K", h, 5, 5);
        G_Component a = Comp("A", g), b = Comp("B", h, 7, 8);
        // ah ends on h's own node and goes with h. bk joins b and k, both kept, so it survives.
        Line ah = Link(a.rightNodeList[0], h.leftNodes[0]), bk = Link(b.rightNodeList[0], k.leftNodes[0]);
        h.Container.Hide();
        h.icon.OnPointerDown(P(-2));
        mm.menu_graph.deleteKeepButton.onClick.Invoke();
        PlayerLoop.Step();
        Assert.True(h == null && ah == null && bk != null);
        Assert.Same(g.Container.transform, b.transform.parent);
        Assert.True(b.graph == g && b.leftNodeList[0].graph == g && b.data.graphID == "G");
        Assert.Equal(new[] { a, b }, g.Container.componentList);
        Assert.Equal(new[] { "A", "B" }, g.data.componentList);
        Assert.Equal(57.0, b.data.x, 3);
        // k is re-parented to g on the objects and in data, and graphList keeps g, then k.
        Assert.True(k.parent_graph == g && k.data.parent_graph == "G");
        Assert.Equal(new[] { k }, g.child_graph);
        Assert.Equal(new[] { "K" }, g.data.child_graph);
        Assert.Equal(new[] { g, k }, mm.graphList);
        // At the root the contents go to the scene roots.
        g.Container.OnPointerDown(P(-2));
        mm.menu_graph.deleteKeepButton.onClick.Invoke();
        PlayerLoop.Step();
        // Deleting g at the root moves b under the components root and k under the graphs root,
        // clearing their graph links. k's stored x stays 55 (its 50 + 5 in g's container), since g
        // is at the origin.
        Assert.True(g == null && b.transform.parent == mm.components && b.graph == null && b.data.graphID == null);
        Assert.True(k.transform.parent == mm.graphs && k.parent_graph == null && k.data.parent_graph == null);
        Assert.Equal(55.0, k.data.x, 3);
    }

    [Fact]
    public void Line_hover_front_colour_and_menu_delete()
    {
        var mm = Main();
        G_Component a = Comp("A", null), b = Comp("B", null, 300);
        // l1 is created first, so it starts at sibling index 0 under the lines root and l2 at 1.
        Line l1 = Link(a.rightNodeList[0], b.leftNodeList[0]), l2 = Link(b.rightNodeList[0], a.leftNodeList[0]);
        // Entering moves l1 to the front (the last index) and tints it with touchColor. Leaving
        // restores normalColor.
        Hit(l1).OnPointerEnter(P(-1));
        Assert.Equal(1, l1.transform.GetSiblingIndex());
        Assert.Equal(l1.touchColor, l1.GetComponent<Image>().color);
        Hit(l1).OnPointerExit(P(-1));
        Assert.Equal(l1.normalColor, l1.GetComponent<Image>().color);
        // While LineManager.isLine is true, entering does nothing: l2 keeps index 0 behind l1, and
        // its colour is not the touch colour.
        LineManager.Instance.isLine = true;
        Hit(l2).OnPointerEnter(P(-1));
        Assert.Equal(0, l2.transform.GetSiblingIndex());
        Assert.NotEqual(l2.touchColor, l2.GetComponent<Image>().color);
        LineManager.Instance.isLine = false;
        Hit(l1).OnPointerEnter(P(-1));
        // Exit is ignored too while isLine is true, so l1 keeps the touch colour it got on entry.
        LineManager.Instance.isLine = true;
        Hit(l1).OnPointerExit(P(-1));
        Assert.Equal(l1.touchColor, l1.GetComponent<Image>().color);
        // A right click on the hit area opens the line menu for l1. Delete removes l1 and its id
        // from both end nodes but leaves l2's entries in place.
        Hit(l1).OnPointerDown(P(-2));
        Assert.Same(l1, mm.menu_line.line);
        mm.menu_line.deleteButton.onClick.Invoke();
        PlayerLoop.Step();
        Assert.True(l1 == null && l2 != null && !mm.menu_line.gameObject.activeSelf);
        Assert.Empty(a.rightNodeList[0].lines);
        Assert.Empty(b.leftNodeList[0].data.linesID);
        Assert.Equal(new[] { l2.id }, a.leftNodeList[0].data.linesID);
    }

    [Fact]
    public void Update_lines_redraws_open_groups_only()
    {
        Main();
        Graph g = NewGraph("G", null), h = NewGraph("H", g, 0, 200), k = NewGraph("K", g, 0, -200);
        G_Component a = Comp("A", g), b = Comp("B", h), c = Comp("C", k), o = Comp("O", null, -400);
        Line l1 = Link(o.rightNodeList[0], g.leftNodes[0]), l2 = Link(a.rightNodeList[0], h.leftNodes[0]);
        Line l3 = Link(b.rightNodeList[0], h.rightNodes[0]), l4 = Link(c.rightNodeList[0], k.rightNodes[0]);
        // k is closed, so the lines inside it are left alone by both redraws below.
        k.Container.Hide();
        g.transform.position += new Vector3(30, 40, 0);
        // UpdateChileAllLine redraws the lines inside g and its open child groups (l2, l3). It
        // skips l1, which reaches g's boundary from outside, and l4, which is inside closed k.
        g.UpdateChileAllLine();
        Assert.True(Laid(l2) && Laid(l3));
        Assert.False(Laid(l1) || Laid(l4));
        g.transform.position += new Vector3(30, 40, 0);
        // UpdateAllLine also redraws the line reaching g's boundary from outside, still skipping
        // closed k.
        g.UpdateAllLine();
        Assert.True(Laid(l1) && Laid(l2) && Laid(l3));
        Assert.False(Laid(l4));
    }

    [Fact]
    public void Collapse_hides_lines_between_child_groups_and_closes_grandchildren()
    {
        Main();
        Graph g = NewGraph("G", null), h1 = NewGraph("H1", g, 0, 200), h2 = NewGraph("H2", g, 0, -200), k = NewGraph("K", h1);
        Line between = Link(h1.rightNodes[0], h2.leftNodes[0]), down = Link(g.leftNodes[0], h1.leftNodes[0]);
        // Collapsing g hides the lines among its children and from its boundary into them, and
        // closes every nested group, grandchild k included.
        g.Container.Hide();
        Assert.False(between.gameObject.activeSelf || down.gameObject.activeSelf);
        Assert.Equal(0, h1.isOpen + h2.isOpen + k.isOpen + k.data.isOpen);
        // Show brings those lines back and lays them out, but the child groups stay closed.
        g.icon.Show();
        Assert.True(between.gameObject.activeSelf && down.gameObject.activeSelf && Laid(between));
        Assert.Equal(0, h1.isOpen);
    }
}
