/*
 * Only records in the public isInput flag whether the pointer is over this object, for other code
 * to read; nothing here acts on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 判断鼠标是否进入组件，挂载在父物体上使用
/// </summary>
public class OnDrag3 : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool isInput;    //判断鼠标是否进入组件

    public void OnPointerEnter(PointerEventData eventData) {
        isInput = true;
    }

    public void OnPointerExit(PointerEventData eventData) {
        isInput = false;
    }


}
