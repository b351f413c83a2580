/*
 * While the left button is held, hides this object if the pointer is outside it. If the parent has
 * a TitleTest, its _isActive decides instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 在组件外按下鼠标时隐藏
/// </summary>
public class OnDrag1 : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public bool isInput = false;    //是否鼠标进入

    /// <summary>
    /// FixedUpdate stops running once the object is inactive, so the SetActive(true) branch only
    /// has an effect while the object is still active.
    /// </summary>
    void FixedUpdate () {
        if (Input.GetMouseButton (0)) {
            if (!isInput) {
                if (gameObject.transform.parent.GetComponent<TitleTest> () != null) {
                    TitleTest t = gameObject.transform.parent.GetComponent<TitleTest> ();
                    gameObject.SetActive (t._isActive);

                } else {
                    gameObject.SetActive (false);
                }
            } else {
                gameObject.SetActive (true);
            }
        }
    }

    public void OnPointerEnter (PointerEventData eventData) {
        isInput = true;
    }

    public void OnPointerExit (PointerEventData eventData) {
        isInput = false;


    }

}
