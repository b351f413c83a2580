using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A line between two nodes: an image stretched from node_start towards its end point.
/// </summary>
public class Line : MonoBehaviour {

    public string id;//唯一标识
    public Node node_start;
    public Node node_end;

    public Color normalColor = Color.white;
    public Color touchColor = Color.yellow;

    /// <summary>
    /// 画线：placed at node_start, turned towards end, as wide as the distance.
    /// </summary>
    public void UpdateLine(Vector3 end)
    {
        RectTransform rect = GetComponent<RectTransform>();
        Vector3 start = node_start.transform.position;
        Vector3 dir = end - start;
        rect.position = start;
        rect.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        rect.sizeDelta = new Vector2(dir.magnitude, rect.sizeDelta.y);
    }
    //置于最前
    public void SetLineFront()
    {
        transform.SetAsLastSibling();
    }
    public void SetColorTouch()
    {
        GetComponent<Image>().color = touchColor;
    }
    public void SetColorNormal()
    {
        GetComponent<Image>().color = normalColor;
    }
    //删除线条
    public void Delete()
    {
        node_start.lines.Remove(this);
        node_start.data.linesID.Remove(id);
        node_end.lines.Remove(this);
        node_end.data.linesID.Remove(id);
        Destroy(gameObject);
    }
}
