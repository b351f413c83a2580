/*
 * Holds plain data records for components, graphs, lines, nodes, variables and curve values, which
 * refer to each other by string ids rather than object references. It also holds HandlerUpdate, a
 * UI list that shows objList eight items per page with up and down buttons, resizes itself for
 * whichever buttons are visible, and destroys itself once childObj is gone and the pointer is not
 * over it. HandlerUpdate.Init must run before Start, because Start attaches listeners to the
 * buttons that Init looks up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Positions are the component's local position in its parent; Graph_Container.Add_Component and
/// Graph.DeleteButKeepContents rewrite x and y after reparenting. graphID is set to the enclosing
/// graph's id, or to null at top level.
/// </summary>
public class ComponentData
{
    public string id;
    public string name;
    public ComponentType type;
    //
    public double x;
    public double y;
    //
    public string graphID;//所属graph的唯一ID
    public string graphObjID;//所属场景obj的唯一ID

    public List<NodeData> leftNodeList = new List<NodeData>();
    public List<NodeData> rightNodeList = new List<NodeData>();
}

/// <summary>
/// Mirrors a Graph for storage: child graphs and components are kept as id strings, and isOpen is 1
/// when open and 0 when collapsed, written together with Graph.isOpen by Graph_Container.Hide and
/// Graph_Icon.Show.
/// </summary>
public class GraphData
{
    public string id;
    public string name;
    public double x;
    public double y;
    public double width;
    public double height;
    /// <summary>
    /// Id of the enclosing graph, or null for a top-level graph, as set by
    /// Graph.DeleteButKeepContents.
    /// </summary>
    public string parent_graph;
    public int isOpen = 1;

    //child_graph
    public List<string> child_graph = new List<string>();
    //存储的氛围
    public List<string> componentList = new List<string>();
    //存储节点
    public List<NodeData> leftNodeList = new List<NodeData>();
    public List<NodeData> rightNodeList = new List<NodeData>();

    // 存储变量
    public List<VariableData> variableList = new List<VariableData>();

}
/// <summary>
/// Joins two nodes by their ids: the node where the line starts and the node where it ends.
/// </summary>
public class LineData
{
    public string id;
    public string nodeStartID;
    public string nodeEndID;
}
public class NodeData
{
    public string id;
    public NodeType type;
    public string nodeName = "Node";
    public int nodeValue;

    /// <summary>
    /// Ids of the lines attached to this node, matching LineData.id values.
    /// </summary>
    public List<string> linesID = new List<string>();

    public string controlValue = string.Empty;
    public int index;

    //曲线信息
    public VectorData vectorData;
}

public class VariableData
{
    public string id;
    public string name;
    public VariableType type;
    /// <summary>
    /// Untyped storage; the actual kind of value is given by type.
    /// </summary>
    public System.Object value;
}

public class VectorData
{
    public double vector_x_Value;
    public double vector_y_Value;
    public double vector_z_Value;
    public double time_Value;

    public string ease_Value;

    public string rotation_Type;
    public string rotation_uuid;
}

/// <summary>
/// Pages objList eight items at a time. sum is the zero-based index of the visible page, and
/// listCount is the end index (exclusive) of the range about to be shown.
/// </summary>
public class HandlerUpdate : MonoBehaviour,UnityEngine.EventSystems.IPointerEnterHandler,UnityEngine.EventSystems.IPointerExitHandler {

    public bool is_event;
    public List<UnityEngine.GameObject> objList = new List<UnityEngine.GameObject>();
    public GameObject childObj;
    float sumTime;
    private GameObject posObj;
    public int listCount;
    public int sum;
    public UnityEngine.UI.Button downButton;
    public UnityEngine.UI.Button upButton;

    public bool is_direction;


    void Awake()
    {
    }

    public void Init()
    {
        downButton = transform.Find("DownButton").GetComponent<UnityEngine.UI.Button>();
        upButton = transform.Find("UpButton").GetComponent<UnityEngine.UI.Button>();
        downButton.gameObject.SetActive(false);
        upButton.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start() {
        downButton.onClick.AddListener(delegate ()
        {
            // Worked example with 20 items and sum 0: 8 is not above 20, and 16 is at most 20, so
            // listCount becomes 16. Items 0 to 7 are hidden, 8 to 15 are shown and sum becomes 1.
            // On the next press 24 is above 20, so listCount becomes 20, the down button is hidden
            // and items 16 to 19 are shown.
            if ((sum + 1) * 8 > objList.Count)
            {
                return;
            }
            else
            {
                if ((sum + 2) * 8 <= objList.Count)
                {
                    listCount = (sum + 2) * 8;
                }
                else
                {
                    listCount = objList.Count;
                    downButton.gameObject.SetActive(false);
                }
            }
            // Hides the current page; the bounds check covers a page that holds fewer than eight
            // items.
            for (int i = sum * 8; i < (sum + 1) * 8; i++)
            {
                if (i < objList.Count)
                {
                    objList[i].SetActive(false);
                }
            }
            for (int i = (sum + 1) * 8; i < listCount; i++)
            {
                objList[i].SetActive(true);
            }
            sum += 1;
            if ((sum + 1) * 8 >= objList.Count)
            {
                downButton.gameObject.SetActive(false);
            }
            upButton.gameObject.SetActive(true);
        });

        upButton.onClick.AddListener(delegate ()
        {
            // sum * 8 is at most 7 only when sum is 0, so the first page cannot go further up.
            // Example with 20 items and sum 2: 24 is above 20, so listCount becomes 20, items 16
            // to 19 are hidden, items 8 to 15 are shown and sum becomes 1.
            if (sum * 8 <= 7)
            {
                return;
            }
            else
            {
                if ((sum + 1) * 8 > objList.Count)
                {
                    listCount = objList.Count;
                }
                else
                {
                    listCount = (sum + 1) * 8;
                }
            }
            for (int i = sum * 8; i < listCount; i++)
            {
                objList[i].SetActive(false);
            }
            for (int i = (sum - 1) * 8; i < sum * 8; i++)
            {
                objList[i].SetActive(true);
            }
            sum -= 1;
            if (sum == 0)
            {
                upButton.gameObject.SetActive(false);
            }
            downButton.gameObject.SetActive(true);
        });
    }
	
	// Update is called once per frame
	void Update () {
        foreach (var a in objList)
        {
            if (a.activeSelf)
            {
                posObj = a;
            }
        }

        // Height is 200 plus 12 of padding for each visible arrow button: 224 with both, 212 with
        // one, 200 with none. Padding goes on the side where a button shows.
        if (upButton.gameObject.activeSelf && downButton.gameObject.activeSelf)
        {
            GetComponent<VerticalLayoutGroup>().padding.top = 12;
            GetComponent<VerticalLayoutGroup>().padding.bottom = 12;
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, 224);
        }
        else if (upButton.gameObject.activeSelf && !downButton.gameObject.activeSelf)
        {
            GetComponent<VerticalLayoutGroup>().padding.top = 12;
            GetComponent<VerticalLayoutGroup>().padding.bottom = 0;
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, 212);
        }
        else if (!upButton.gameObject.activeSelf && downButton.gameObject.activeSelf)
        {
            GetComponent<VerticalLayoutGroup>().padding.top = 0;
            GetComponent<VerticalLayoutGroup>().padding.bottom = 12;
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, 212);
        }
        else
        {
            GetComponent<VerticalLayoutGroup>().padding.top = 0;
            GetComponent<VerticalLayoutGroup>().padding.bottom = 0;
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, 200);
        }


        // With no childObj, time accumulates every frame. While the pointer is not over the list,
        // sumTime % 3 > 1 first holds just after one second, and the object is then destroyed.
        if (childObj == null)
        {
            sumTime += Time.deltaTime;
            if (!is_event && sumTime % 3 > 1)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// is_event records hover and blocks the self-destruction in Update while it is true.
    /// </summary>
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        is_event = true;
    }
    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        is_event = false;
    }
}
