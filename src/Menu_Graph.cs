using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Right-click menu of a graph: delete it with its contents, or delete it keeping them.
/// </summary>
public class Menu_Graph : MonoBehaviour {

    public Graph graph;
    public Button deleteAllButton;//删除氛围&节点
    public Button deleteKeepButton;//删除ICON，保留氛围与节点

    void Awake()
    {
        deleteAllButton.onClick.AddListener(() =>
        {
            graph.DeleteAll();
            Close();
        });
        deleteKeepButton.onClick.AddListener(() =>
        {
            graph.DeleteButKeepContents();
            Close();
        });
    }
    public void Open(Graph _graph)
    {
        graph = _graph;
        transform.position = Input.mousePosition;
        gameObject.SetActive(true);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
