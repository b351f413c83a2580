using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// A component (氛围) in the node editor: a box of node buttons driving one scene object.
/// </summary>
public class G_Component : MonoBehaviour, IPointerDownHandler {

    public string id;//唯一标识
    public ComponentData data = new ComponentData();
    public Graph graph;//所属graph
    public GameObject animatorObj;//控制的场景物体

    public List<GameObject> nodeButtonList = new List<GameObject>();
    public List<Node> leftNodeList = new List<Node>();
    public List<Node> rightNodeList = new List<Node>();

    //删除氛围及其线条
    public void Delete()
    {
        foreach (var n in leftNodeList)
        {
            while (n.lines.Count > 0)
            {
                n.lines[0].Delete();
            }
        }
        foreach (var n in rightNodeList)
        {
            while (n.lines.Count > 0)
            {
                n.lines[0].Delete();
            }
        }
        if (graph != null)
        {
            graph.Container.componentList.Remove(this);
            graph.data.componentList.Remove(id);
        }
        Destroy(gameObject);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // Right button opens the component menu.
        if (eventData.pointerId == -2)
        {
            MainManager.Instance.menu_component.Open(this);
        }
    }
}
