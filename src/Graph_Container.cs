/*
 * Shows the open view of a graph and holds the components placed inside it. Two left clicks within
 * 0.4 seconds collapse it to its icon, and a right-button press opens the graph menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class Graph_Container : MonoBehaviour,IPointerDownHandler, IPointerClickHandler {
    public Graph graph;//所属graph
    public Graph_Icon graph_icon;
    public Transform leftNodes;//容器左侧节点范围
    public Transform rightNodes;//容器右侧节点范围

    public List<G_Component> componentList = new List<G_Component>();

    /// <summary>
    /// Remaining seconds of the double-click window; 0 means no first click is pending.
    /// </summary>
    private float t_count;
    private float time = 0.4f;
    void Update()
    {
        if (t_count > 0)
        {
            t_count -= Time.deltaTime;
            if (t_count < 0)
            {
                t_count = 0;
            }
        }
    }
    //添加氛围
    public void Add_Component(G_Component g)
    {
        componentList.Add(g);
        g.transform.SetParent(transform);
        g.data.x = g.transform.localPosition.x;
        g.data.y = g.transform.localPosition.y;
    }
    //鼠标点击事件
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The first click opens a 0.4-second window. A second click at 0.3 seconds finds 0.1 left
        // and collapses the graph; at 0.5 seconds the window has run out, so the click starts a
        // new one.
        if (eventData.pointerId == -1)
        {
            if (t_count == 0)
            {
                t_count = time;
            }
            else if (t_count > 0)
            {
                t_count = 0;
                MainManager.Instance.CloseAllMenu();
                Hide();
                graph.SetNodeTransform(graph_icon.leftNodes, graph_icon.rightNodes);
            }
        }
    }
    //隐藏容器
    public void Hide()
    {
        //隐藏子graph
        foreach (var m in graph.child_graph)
        {
            if (m.Container != this)
            {
                m.Container.Hide();
                m.isOpen = m.data.isOpen = 0;
            }
        }
        gameObject.SetActive(false);
        SetLineActive(false);
        graph.isOpen = graph.data.isOpen = 0;
        graph_icon.gameObject.SetActive(true);
        //更改子节点的父物体
        graph.SetNodeTransform(graph_icon.leftNodes, graph_icon.rightNodes,false);
        graph.SetLineActive(false);
    }
    /// <summary>
    /// 设置线条的活动性
    /// </summary>
    /// <param name="isActive"></param>
    public void SetLineActive(bool isActive)
    {
        for (int i = 0; i < componentList.Count; i++)
        {
            for (int j = 0; j < componentList[i].leftNodeList.Count; j++)
            {
                for (int k = 0; k < componentList[i].leftNodeList[j].lines.Count; k++)
                {
                    Line line = componentList[i].leftNodeList[j].lines[k];
                    line.gameObject.SetActive(isActive);
                    line.UpdateLine(line.node_end.transform.position);
                }
            }
            for (int j = 0; j < componentList[i].rightNodeList.Count; j++)
            {
                for (int k = 0; k < componentList[i].rightNodeList[j].lines.Count; k++)
                {
                    Line line = componentList[i].rightNodeList[j].lines[k];
                    line.gameObject.SetActive(isActive);
                    line.UpdateLine(line.node_end.transform.position);
                }
            }
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // Pointer id -2 is the right mouse button in Unity's event system.
        if (eventData.pointerId == -2)
        {
            MainManager.Instance.menu_graph.Open(graph);
        }
    }
}
