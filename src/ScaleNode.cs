/*
 * Edits the scale tween kept on a node button's LeftButton Node. Open fills the fields from the
 * object's scale and any saved VectorData, and makes two copies under NodeParentObj on layer 16.
 * obj1 keeps the start scale, while Preview tweens obj2 to the target, so every preview restarts
 * from the start. Field edits change only scaleV3 and time_Value. Close writes them into
 * vectorData, stores it on the node, and destroys NodeParentObj with both copies. Open must run
 * before Preview or Close, which use obj1, obj2, butObj and vectorData.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scale tween editor of a node, in the form of PositionNode: target scale, time and ease, previewed on a copy.
/// </summary>
public class ScaleNode : MonoBehaviour
{
    public static ScaleNode instance;
    private RenderTexture render;
    private GameObject go, obj1, obj2, butObj, nodeObj;
    private Vector3 scaleV3;
    private float time_Value;
    private InputField initialXInputField, initialYInputField, initialZInputField;
    private InputField scaleXInputField, scaleYInputField, scaleZInputField, timeInputField;
    private Dropdown easeDropdown;
    private Button previewButton, closeButton;
    private RawImage raw;
    private VectorData vectorData;
    private MouseManager mouse;

    void Awake()
    {
        instance = this;
        previewButton = transform.Find("PreviewButton").GetComponent<Button>();
        closeButton = transform.Find("CloseButton").GetComponent<Button>();
        initialXInputField = transform.Find("InitialXInputField").GetComponent<InputField>();
        initialYInputField = transform.Find("InitialYInputField").GetComponent<InputField>();
        initialZInputField = transform.Find("InitialZInputField").GetComponent<InputField>();
        scaleXInputField = transform.Find("ScaleText/ScaleXInputField").GetComponent<InputField>();
        scaleYInputField = transform.Find("ScaleText/ScaleYInputField").GetComponent<InputField>();
        scaleZInputField = transform.Find("ScaleText/ScaleZInputField").GetComponent<InputField>();
        timeInputField = transform.Find("TimeInputField").GetComponent<InputField>();
        easeDropdown = transform.Find("EaseDropdown").GetComponent<Dropdown>();
        raw = transform.Find("RawImage").GetComponent<RawImage>();
        render = Resources.Load<RenderTexture>("NodeCamera");
        mouse = transform.parent.parent.Find("Manager").GetComponent<MouseManager>();
        // Hidden right after the lookups, so Start and its listeners run only once Open first
        // activates the panel.
        gameObject.SetActive(false);
    }

    void Start()
    {
        scaleXInputField.onEndEdit.AddListener(v => scaleV3.x = Parse(scaleXInputField, v, scaleV3.x));
        scaleYInputField.onEndEdit.AddListener(v => scaleV3.y = Parse(scaleYInputField, v, scaleV3.y));
        scaleZInputField.onEndEdit.AddListener(v => scaleV3.z = Parse(scaleZInputField, v, scaleV3.z));
        timeInputField.onEndEdit.AddListener(v => time_Value = Parse(timeInputField, v, time_Value));
        // Only the ease name is kept, taken from the dropdown's caption text.
        easeDropdown.onValueChanged.AddListener(i => vectorData.ease_Value = easeDropdown.captionText.text);
        previewButton.onClick.AddListener(() =>
        {
            // A running preview is stopped and obj2 is reset to obj1's scale, so a second click
            // replays from the start. The caption is parsed as an Ease member name.
            obj2.transform.DOKill();
            obj2.transform.localScale = obj1.transform.localScale;
            obj2.transform.DOScale(scaleV3, time_Value).SetEase((Ease)Enum.Parse(typeof(Ease), easeDropdown.captionText.text));
        });
        closeButton.onClick.AddListener(Close);
    }

    // Text that is not a number shows the old value again, which is kept.
    float Parse(InputField field, string text, float old)
    {
        if (float.TryParse(text, out float f))
        {
            return f;
        }
        // Typing "abc" into a field holding 1.5 puts "1.5" back and keeps 1.5.
        field.text = old.ToString();
        return old;
    }

    void Update()
    {
        // Reassigned each frame while the panel is active, so the RawImage shows the NodeCamera
        // render texture.
        raw.texture = render;
    }

    public void Close()
    {
        // The mouse goes back to the scene. vectorData is the object read or made in Open, so
        // filling it and assigning it to the LeftButton Node keeps the edits.
        mouse.isThis = true;
        vectorData.vector_x_Value = scaleV3.x;
        vectorData.vector_y_Value = scaleV3.y;
        vectorData.vector_z_Value = scaleV3.z;
        vectorData.time_Value = time_Value;
        butObj.transform.Find("LeftButton").GetComponent<Node>().data.vectorData = vectorData;
        // Both preview copies go with their parent, so the next Open creates NodeParentObj again.
        Destroy(nodeObj);
        gameObject.SetActive(false);
    }

    public void Open(GameObject _go, GameObject _but)
    {
        go = _go;
        butObj = _but;
        mouse.isThis = false;
        // An existing NodeParentObj is reused. A new one gets the same tag and layer as the
        // copies.
        nodeObj = GameObject.Find("NodeParentObj");
        if (nodeObj == null)
        {
            nodeObj = new GameObject("NodeParentObj");
            nodeObj.tag = "nodeCamera";
            nodeObj.layer = 16;
        }
        nodeObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
        obj1 = Copy();
        obj2 = Copy();

        initialXInputField.text = go.transform.localScale.x.ToString("#0.00");
        initialYInputField.text = go.transform.localScale.y.ToString("#0.00");
        initialZInputField.text = go.transform.localScale.z.ToString("#0.00");

        // Saved data sits on the child LeftButton, the same place Close writes it.
        vectorData = butObj.transform.Find("LeftButton").GetComponent<Node>().data.vectorData;
        if (vectorData == null)
        {
            // A new node starts at the object's own scale.
            vectorData = new VectorData();
            scaleV3 = go.transform.localScale;
            time_Value = 0;
            easeDropdown.value = 0;
        }
        else
        {
            scaleV3 = new Vector3((float)vectorData.vector_x_Value, (float)vectorData.vector_y_Value, (float)vectorData.vector_z_Value);
            time_Value = (float)vectorData.time_Value;
            // Selects the option whose text matches the saved ease name. If none matches, the
            // dropdown keeps its previous value.
            for (int i = 0; i < easeDropdown.options.Count; i++)
            {
                if (easeDropdown.options[i].text == vectorData.ease_Value)
                {
                    easeDropdown.value = i;
                }
            }
        }
        scaleXInputField.text = scaleV3.x.ToString();
        scaleYInputField.text = scaleV3.y.ToString();
        scaleZInputField.text = scaleV3.z.ToString();
        timeInputField.text = time_Value.ToString();
        // The shown ease is written back at once, so a Close with no change still stores a name.
        vectorData.ease_Value = easeDropdown.captionText.text;

        GameObject.Find("ForwardCamera").transform.Find("Camera_node").gameObject.SetActive(true);
        // TestCube aims Camera_node at NodeParentObj each frame.
        raw.GetComponent<TestCube>().center = nodeObj;
        gameObject.SetActive(true);
    }

    // A preview copy of the object on the node camera's layer, under NodeParentObj.
    GameObject Copy()
    {
        GameObject copy = Instantiate(go);
        foreach (var item in copy.GetComponentsInChildren<Transform>())
        {
            // Layer 16 is set on every child, not just the root, because Unity does not pass a
            // layer down to children.
            item.gameObject.layer = 16;
        }
        if (copy.GetComponent<fbxObj>() != null)
        {
            // Only the copy's fbxObj is disabled. The scene object's fbxObj stays enabled.
            copy.GetComponent<fbxObj>().enabled = false;
        }
        copy.tag = "nodeCamera";
        copy.transform.SetParent(nodeObj.transform);
        // The local pose is copied after parenting, so the copy has the original's local position,
        // rotation and scale under NodeParentObj.
        copy.transform.localPosition = go.transform.localPosition;
        copy.transform.localEulerAngles = go.transform.localEulerAngles;
        copy.transform.localScale = go.transform.localScale;
        return copy;
    }
}
