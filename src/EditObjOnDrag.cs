/*
 * Turns a corner handle of an editable UI rectangle into a resize grip with a custom cursor. Start
 * finds the cursor RawImage, and Update keeps that image under the mouse every frame. Entering a
 * handle pins go's pivot to the corner opposite that handle. Exiting restores a top-left pivot.
 * Both times anchoredPosition is shifted so the rectangle does not move on screen. Neither handler
 * touches the pivot while go's EditObj reports isScale, so a resize in progress keeps its pivot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 编辑ui脚本
/// </summary>
public class EditObjOnDrag : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public GameObject go;    //拖动节点
    RawImage cursorRawImage;    //鼠标图片
    Texture tex;    //鼠标图片资源
    Vector3 vec = Vector3.zero;   //编辑节点的位置
    void Start() {
        tex = Resources.Load<Texture>("Texture/Prefabs/cursor");
        // The path lookup runs once, and both pointer handlers and Update assume this image was
        // found.
        cursorRawImage = GameObject.Find("Canvas/CursorRawImage").GetComponent<RawImage>();
    }

    void Update() {
        cursorRawImage.transform.position = Input.mousePosition;
    }
    /// <summary>
    /// 进入时
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData) {
        if (!go.GetComponent<EditObj>().isScale) {
            Cursor.visible = false;
            cursorRawImage.transform.localScale = Vector3.one;
            // Setting the sibling index to the child count moves the cursor image to the end of
            // its parent, so it draws above its siblings.
            cursorRawImage.transform.SetSiblingIndex(cursorRawImage.transform.parent.childCount);
            // vec is the rectangle's center in anchored coordinates: anchoredPosition plus (0.5 -
            // pivot) times size. With pivot (0,1), size 200x100 and anchoredPosition (10,-20), the
            // center is (110,-70).
            vec = new Vector2(go.GetComponent<RectTransform>().anchoredPosition.x + (0.5f - go.GetComponent<RectTransform>().pivot.x) * go.GetComponent<RectTransform>().rect.width,
                       (0.5f - go.GetComponent<RectTransform>().pivot.y) * go.GetComponent<RectTransform>().rect.height + go.GetComponent<RectTransform>().anchoredPosition.y);
            // Each handle name picks the corner opposite it as pivot and turns the cursor 0 or 90
            // degrees for its diagonal. Any other name leaves the pivot as it is, and the
            // recompute below then gives back the same position.
            switch (base.gameObject.name) {
                case "UpLeftButton":
                    cursorRawImage.transform.localEulerAngles = new Vector3(0, 0, 0);
                    go.GetComponent<RectTransform>().pivot = new Vector2(1, 0);
                    break;
                case "UpRightButton":
                    cursorRawImage.transform.localEulerAngles = new Vector3(0, 0, 90);
                    go.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
                    break;
                case "DownLeftButton":
                    cursorRawImage.transform.localEulerAngles = new Vector3(0, 0, 90);
                    go.GetComponent<RectTransform>().pivot = new Vector2(1, 1);
                    break;
                case "DownRightButton":
                    cursorRawImage.transform.localEulerAngles = new Vector3(0, 0, 0);
                    go.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
                    break;
            }

            //计算新的中心点

            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(vec.x + (go.GetComponent<RectTransform>().pivot.x - 0.5f) * go.GetComponent<RectTransform>().rect.width,
                                        (go.GetComponent<RectTransform>().pivot.y - 0.5f) * go.GetComponent<RectTransform>().rect.height + vec.y);
        }
    }
    /// <summary>
    /// 退出时
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData) {
        Debug.Log(12312);
        if (!go.GetComponent<EditObj>().isScale) {
            // The center is taken the same way as on entry, before the pivot goes back to top-left
            // (0,1) and the position is rebuilt around it.
            vec = new Vector2(go.GetComponent<RectTransform>().anchoredPosition.x + (0.5f - go.GetComponent<RectTransform>().pivot.x) * go.GetComponent<RectTransform>().rect.width,
                       (0.5f - go.GetComponent<RectTransform>().pivot.y) * go.GetComponent<RectTransform>().rect.height + go.GetComponent<RectTransform>().anchoredPosition.y);
            Cursor.visible = true;
            cursorRawImage.transform.localScale = Vector3.zero;
            go.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(vec.x + (go.GetComponent<RectTransform>().pivot.x - 0.5f) * go.GetComponent<RectTransform>().rect.width,
                      (go.GetComponent<RectTransform>().pivot.y - 0.5f) * go.GetComponent<RectTransform>().rect.height + vec.y);
        } else {
            // While scaling is still in progress, leaving the handle keeps the system cursor
            // hidden and the custom cursor shown.
            Cursor.visible = false;
            cursorRawImage.transform.localScale = Vector3.one;
        }
    }


}
