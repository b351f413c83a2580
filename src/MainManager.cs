using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-wide hub of the node editor: the menus, the graph list, the scene roots and the node-button prefab.
/// </summary>
public class MainManager : MonoBehaviour {

    public static MainManager Instance;

    public Menu_Line menu_line;//线条菜单
    public Menu_Graph menu_graph;//graph菜单
    public Menu_Component menu_component;//氛围菜单

    public List<Graph> graphList = new List<Graph>();

    public Transform components;//氛围的根物体
    public Transform graphs;//graph的根物体

    public GameObject nodeButton;//节点按钮预设
    public float rowHeight = 20;//节点按钮的行高

    void Awake()
    {
        Instance = this;
    }
    //关闭所有菜单
    public void CloseAllMenu()
    {
        menu_line.Close();
        menu_graph.Close();
        menu_component.Close();
    }
    /// <summary>
    /// 创建节点按钮：row index counts from the top of parent.
    /// </summary>
    public GameObject CreateNodeButton(Transform parent, int index)
    {
        GameObject go = Instantiate(nodeButton);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(0, -index * rowHeight, 0);
        return go;
    }
}
