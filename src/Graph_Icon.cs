/*
 * Shows the collapsed view of a graph. Dragging with the left button moves the graph's parent
 * transform and redraws its lines. Two left clicks within 0.4 seconds reopen the container through
 * Show, and a right press opens the graph menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Graph_Icon : MonoBehaviour,IPointerDownHandler,IPointerClickHandler,IPointerUpHandler{

    public Graph graph;
    public Graph_Container contaier;
    public Text name_text;
    public Transform leftNodes;
    public Transform rightNodes;
    private float t_count;
    private Transform graphTransform;
    private bool isDown;
    private Vector3 offset;
    private float time = 0.4f;

    void Awake()
    {
        // The parent object is what moves while dragging, and its local position is saved on
        // release.
        graphTransform = transform.parent;
    }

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
        Drag();
    }
    //鼠标点击事件
    public void OnPointerClick(PointerEventData eventData)
    {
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
                Show();
            }
        }
    }
    /// <summary>
    /// Reverses Graph_Container.Hide: it shows the container lines, marks the graph open, and moves
    /// the nodes back with a deferred redraw.
    /// </summary>
    public void Show()
    {
        contaier.gameObject.SetActive(true);
        contaier.SetLineActive(true);
        graph.isOpen = graph.data.isOpen = 1;
        this.gameObject.SetActive(false);
        //设置节点的父物体
        graph.SetNodeTransform(contaier.leftNodes, contaier.rightNodes);
        graph.SetLineActive(true);
    }
    /// <summary>
    /// 鼠标按下，准备拖拽
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.pointerId == -1)
        {
            isDown = true;
            // Stores the gap between the icon and the cursor so the grab point stays under the
            // mouse while dragging.
            offset = transform.position - Input.mousePosition;
        }
        if (eventData.pointerId == -2)
        {
            MainManager.Instance.menu_graph.Open(graph);
        }
    }
    /// <summary>
    /// 鼠标抬起，拖拽完成
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.pointerId == -1)
        {
            isDown = false;
            // The position is written to data only on release, not on every frame of the drag.
            graph.data.x = graphTransform.localPosition.x;
            graph.data.y = graphTransform.localPosition.y;
        }
    }
    //拖拽中
    void Drag()
    {
        if (isDown)
        {
            graphTransform.position = Input.mousePosition + offset;
            graph.UpdateLine();
        }
    }
    public void SetIconHeight()
    {
        int value = Mathf.Max(graph.leftNodes.Count, graph.rightNodes.Count);
        RectTransform rect = GetComponent<RectTransform>();
        // Height is 40 for zero or one node, plus 20 for each extra node on the fuller side; with
        // 3 left and 5 right nodes it is 40 + 4 * 20 = 120.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, 40 + Mathf.Max(value-1,0) * 20);
    }
}
