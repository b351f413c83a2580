/*
 * Models a nestable group of components that appears either as an open container or as a collapsed
 * icon. It owns its left and right nodes and child graphs, and keeps a GraphData copy that must be
 * updated alongside every reference change. Opening or collapsing reparents the graph's own nodes
 * between the container's node areas and the icon's node areas. Lines are then redrawn by passing
 * each end node's current world position. Deletion either removes the whole subtree or dissolves
 * the graph into its parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Graph : MonoBehaviour {

    public string id;//唯一标识
    public Graph_Icon icon;//mini窗口
    public Graph_Container Container;//容器窗口
    public Graph parent_graph;//父graph

    public int isOpen = 1; //0：关闭状态--1：打开状态

    public List<Graph> child_graph = new List<Graph>();//子graph列表

    /// <summary>
    /// Every change to child_graph, parent_graph or isOpen must also be written here, as
    /// DeleteButKeepContents and Graph_Container.Hide do.
    /// </summary>
    public GraphData data = new GraphData();

    public List<Node> leftNodes = new List<Node>();//左边的节点列表
    public List<Node> rightNodes = new List<Node>();//右边的节点列表
	//设置窗口是否打开
	public void SetContainerOpen(){
		if (isOpen == 1) {//打开状态
			icon.gameObject.SetActive (false);
			Container.gameObject.SetActive (true);
		} else {
			icon.gameObject.SetActive (true);
			Container.gameObject.SetActive (false);
		}
	}
    /// <summary>
    /// 更新所有有关的线条
    /// </summary>
    public void UpdateChileAllLine()
    {
        foreach(var m in Container.componentList)
        {
            foreach(var n in m.leftNodeList)
            {
                foreach(var l in n.lines)
                {
                    l.UpdateLine(l.node_end.transform.position);
                }
            }
            foreach(var n in m.rightNodeList)
            {
                foreach (var l in n.lines)
                {
                    l.UpdateLine(l.node_end.transform.position);
                }
            }
        }
        foreach(var h in child_graph)
        {
            if (h.isOpen == 1)
            {
                h.UpdateChileAllLine();
            }
        }
    }
	/// <summary>
	/// Sets the node transform.
	/// </summary>
	/// <param name="leftTrans">Left trans.</param>
	/// <param name="rightTrans">Right trans.</param>
    public void SetNodeTransform(Transform leftTrans,Transform rightTrans,bool isUpdate = true)
    {
        foreach (var m in leftNodes)
        {
            m.transform.SetParent(leftTrans);
        }
        foreach (var m in rightNodes)
        {
            m.transform.SetParent(rightTrans);
        }
        if (isUpdate)
        {
            StartCoroutine(CUpdateLine());
        }
    }
    public IEnumerator CUpdateLine()
    {
        // Waits one frame so the line redraw uses the nodes' positions under their new parents.
        yield return 0;
        UpdateLine();
    }
    /// <summary>
    /// 更新所有直属此graph的线条
    /// </summary>
    public void UpdateLine()
    {
        foreach (var m in leftNodes)
        {
            foreach (var n in m.lines)
            {
                n.UpdateLine(n.node_end.transform.position);
            }
        }
        foreach (var m in rightNodes)
        {
            foreach (var n in m.lines)
            {
                n.UpdateLine(n.node_end.transform.position);
            }
        }
    }
    /// <summary>
    /// 设置线条的活动性
    /// </summary>
    /// <param name="isActive"></param>
    public void SetLineActive(bool isActive)
    {
        List<Line> linelist = new List<Line>();
        foreach (var m in leftNodes)
        {
            foreach (var n in m.lines)
            {
                if ((n.node_start.graph != null && n.node_start.graph.parent_graph == this) || (n.node_end.graph != null && n.node_end.graph.parent_graph == this))
                {
                    linelist.Add(n);
                }
            }
        }
        foreach (var m in rightNodes)
        {
            foreach (var n in m.lines)
            {
                if ((n.node_start.graph != null && n.node_start.graph.parent_graph == this) || (n.node_end.graph != null && n.node_end.graph.parent_graph == this))
                {
                    linelist.Add(n);
                }
            }
        }
        foreach (var m in child_graph)
        {
            foreach (var n in m.leftNodes)
            {
                foreach (var l in n.lines)
                {
                    // The graph fields are read only after both ends are confirmed as graph nodes.
                    if (l.node_start.nodeParentType == NodeParentType.Graph && l.node_end.nodeParentType == NodeParentType.Graph && l.node_start.graph.parent_graph == this && l.node_end.graph.parent_graph == this)
                    {
                        linelist.Add(l);
                    }
                }
            }
            foreach (var n in m.rightNodes)
            {
                foreach (var l in n.lines)
                {
                    if (l.node_start.nodeParentType == NodeParentType.Graph && l.node_end.nodeParentType == NodeParentType.Graph && l.node_start.graph.parent_graph == this && l.node_end.graph.parent_graph == this)
                    {
                        linelist.Add(l);
                    }
                }
            }
        }
        foreach (var a in linelist)
        {
            a.gameObject.SetActive(isActive);
            a.UpdateLine(a.node_end.transform.position);
        }
    }
    /// <summary>
    /// 更新此graph及其打开的子graph的线条
    /// </summary>
    public void UpdateAllLine()
    {
        UpdateLine();
        foreach(var m in child_graph)
        {
            if (m.isOpen == 1)
            {
                m.UpdateAllLine();
            }
        }
    }
    //删除氛围&节点
    public void DeleteAll()
    {
        // Each while loop ends only if Delete removes its entry from the list being drained.
        while(Container.componentList.Count>0)
        {
            Container.componentList[0].Delete();
        }
        foreach (var m in leftNodes)
        {
            while(m.lines.Count>0)
            {
                m.lines[0].Delete();
            }
        }
        foreach (var m in rightNodes)
        {
            while (m.lines.Count > 0)
            {
                m.lines[0].Delete();
            }
        }
        MainManager.Instance.graphList.Remove(this);
        if (parent_graph != null)
        {
            parent_graph.child_graph.Remove(this);
            parent_graph.data.child_graph.Remove(id);
        }
        // Unity destroys the object at the end of the frame, so the child loop below still runs.
        // Each child's DeleteAll removes that child from this list, which ends the loop.
        Destroy(this.gameObject);
        while(child_graph.Count>0)
        {
            child_graph[0].DeleteAll();
        }
    }
    //删除ICON，保留氛围与节点
    public void DeleteButKeepContents()
    {
        // A collapsed graph is opened first, so its nodes and lines are back in the container
        // before its contents are moved.
        if (isOpen == 0)
        {
            icon.Show();
        }
        // Moves each component to the parent's container, or to the scene root for components when
        // there is no parent. The object links and the data ids are both updated, and nodes on
        // those components take the new graph, which may be null.
        foreach(var m in Container.componentList)
        {
            //设置父物体
            if (parent_graph != null)
            {
                m.transform.SetParent(parent_graph.Container.transform);
                parent_graph.Container.componentList.Add(m);
                parent_graph.data.componentList.Add(m.id);
                m.graph = parent_graph;
                m.data.graphID = parent_graph.id;
            }
            else
            {
                m.transform.SetParent(MainManager.Instance.components);
                m.graph = null;
                m.data.graphID = null;
            }
            // The local position is re-read because reparenting keeps world position, so local
            // coordinates change.
            m.data.x = m.transform.localPosition.x;
            m.data.y = m.transform.localPosition.y;
            //设置节点父物体
            foreach (var n in m.leftNodeList)
            {
                n.graph = parent_graph;
            }
            foreach (var n in m.rightNodeList)
            {
                n.graph = parent_graph;
            }
        }
        // Child graphs are lifted one level in the same way, with parent references and data ids
        // updated together.
        foreach(var m in child_graph)
        {
            if (parent_graph != null)
            {
                m.transform.SetParent(parent_graph.Container.transform);
                parent_graph.child_graph.Add(m);
                parent_graph.data.child_graph.Add(m.id);
                m.parent_graph = parent_graph;
                m.data.parent_graph = parent_graph.id;
            }
            else
            {
                m.transform.SetParent(MainManager.Instance.graphs);
                m.parent_graph = null;
                m.data.parent_graph = null;
            }
            m.data.x = m.transform.localPosition.x;
            m.data.y = m.transform.localPosition.y;
        }
        // Lines on the graph's own nodes are removed, since those nodes are destroyed with it.
        foreach (var n in leftNodes)
        {
            while (n.lines.Count > 0)
            {
                n.lines[0].Delete();
            }
        }
        foreach (var n in rightNodes)
        {
            while (n.lines.Count > 0)
            {
                n.lines[0].Delete();
            }
        }
        MainManager.Instance.graphList.Remove(this);
        if (parent_graph != null)
        {
            parent_graph.child_graph.Remove(this);
            parent_graph.data.child_graph.Remove(id);
        }
        Destroy(gameObject);
    }
}
