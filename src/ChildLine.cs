/*
 * Relays pointer input on a line segment to the Line component two parents up. A right-button
 * press (pointer id -2) opens the line menu for that Line, and hovering brings the line to the
 * front and highlights it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChildLine : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.pointerId == -2)
        {
            //打开菜单
            MainManager.Instance.menu_line.Open(transform.parent.parent.GetComponent<Line>());
        }
    }
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Both hover handlers do nothing while LineManager.isLine is set, so neither the highlight
        // nor the reset to normal color runs then.
        if(LineManager.Instance.isLine)
        {
            return;
        }
        transform.parent.parent.GetComponent<Line>().SetLineFront();
        transform.parent.parent.GetComponent<Line>().SetColorTouch();
    }
    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (LineManager.Instance.isLine)
        {
            return;
        }
        transform.parent.parent.GetComponent<Line>().SetColorNormal();
    }
}
