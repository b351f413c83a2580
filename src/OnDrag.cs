/*
 * Lets dragImage take pointer raycasts only on frames where the pointer is inside this object and
 * the scroll wheel is moving. On every other frame raycastTarget is switched off, so the image
 * does not catch clicks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 鼠标在组件内滚动滚轮时开启拖动图片的射线检测，挂载在父物体上使用
/// </summary>
public class OnDrag : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    bool isInput;    //判断鼠标是否进入组件

    public Image dragImage;

    void Update() {
        if (isInput) {
            if (Input.GetAxis("Mouse ScrollWheel") != 0) {
                dragImage.raycastTarget = true;
            } else {
                dragImage.raycastTarget = false;
            }
        } else {
            dragImage.raycastTarget = false;
        }
    }

    public void OnPointerEnter (PointerEventData eventData) {
        isInput = true;
    }

    public void OnPointerExit(PointerEventData eventData) {
        isInput = false;
    }
}
