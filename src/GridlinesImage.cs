/*
 * Draws an outline image over whichever UI Image was last passed to SetObj. The target is kept in
 * a static field, and Update copies its anchors, pivot and position every frame. When there is no
 * target, or the Canvas/ARUI panel is inactive, the outline is parked off-screen at zero size and
 * scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 格线生成
/// </summary>
public class GridlinesImage : MonoBehaviour {
    static GameObject obj;    //格线生成的img

    public static GridlinesImage Instance;

    GameObject gameObj;

    void Awake() {
        Instance = this.GetComponent<GridlinesImage>();
    }
    void Start () {
        gameObj = GameObject.Find("Canvas/ARUI").gameObject;
    }
	
	// Update is called once per frame
	void Update () {
        // Hiding the ARUI panel drops the target, so after the panel reopens there is no outline
        // until SetObj is called again.
        if (!gameObj.activeSelf) {
            obj = null;
        }

        if (obj != null) {
            transform.localScale = Vector2.one;
            GetComponent<RectTransform>().anchorMax = obj.GetComponent<RectTransform>().anchorMax;
            GetComponent<RectTransform>().anchorMin = obj.GetComponent<RectTransform>().anchorMin;
            GetComponent<RectTransform>().pivot = obj.GetComponent<RectTransform>().pivot;
            GetComponent<RectTransform>().anchoredPosition3D = obj.GetComponent<RectTransform>().anchoredPosition3D;
            // The size is the target's rect plus 3 on each axis; with anchors meeting at a point,
            // a 100x40 target gives a 103x43 outline.
            GetComponent<Image>().rectTransform.sizeDelta = new Vector2(obj.GetComponent<Image>().rectTransform.rect.size.x + 3,
                                                                           obj.GetComponent<Image>().rectTransform.rect.size.y + 3);
        } else {
			transform.position = new Vector3(1000,1000,1000);
            GetComponent<Image>().rectTransform.sizeDelta = Vector2.zero;
            transform.localScale = Vector2.zero;

        }


    }

    public void SetObj(GameObject go) {

        // Null, or an object without an Image, clears the target instead.
        if (null != go && null != go.GetComponent<Image>() ) {
                       
            obj = go;

            // The outline is reparented next to the target and given the following sibling index,
            // so it shares the target's coordinate space and draws just above it.
            transform.SetParent(go.transform.parent);

            transform.SetSiblingIndex(go.transform.GetSiblingIndex() + 1);
        } else {
            obj = null;
        }
    }

}
