using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A connection point on a component (its node buttons) or on a graph's boundary.
/// </summary>
public class Node : MonoBehaviour {

    public List<Line> lines = new List<Line>();//连接的线条
    public Graph graph;//所属graph
    public NodeParentType nodeParentType;
    public NodeData data = new NodeData();

    /// <summary>
    /// 设置父物体类型：the nearest G_Component or Graph above the node; a component's node takes its graph.
    /// </summary>
    public void SetNodeParentType()
    {
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            G_Component component = t.GetComponent<G_Component>();
            if (component != null)
            {
                nodeParentType = NodeParentType.Component;
                graph = component.graph;
                return;
            }
            Graph g = t.GetComponent<Graph>();
            if (g != null)
            {
                nodeParentType = NodeParentType.Graph;
                graph = g;
                return;
            }
        }
        nodeParentType = NodeParentType.Null;
        graph = null;
    }
    //初始化节点数据
    public void InitNode()
    {
        data.id = System.Guid.NewGuid().ToString();
        data.type = name == "RightButton" ? NodeType.Right : NodeType.Left;
    }
}
