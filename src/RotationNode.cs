/*
 * Edits a rotation tween for one node and previews it on copies of that node, under a shared root
 * object named "NodeParentObj", with the view shown through a loaded render texture. Awake finds
 * the UI children and hides the panel, and Start wires the field and dropdown listeners. Open must
 * run before those listeners are used, because it sets vectorData, obj1, obj2 and nodeObj. Type 1
 * rotates a copy in place, while type 2 parents the copy under an empty pivot placed at a chosen
 * target, so the copy turns around that target. Close writes the angles and duration into
 * vectorData, hands it back to the Node on the button's LeftButton child, and destroys the whole
 * preview root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RotationNode : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to this component, so it refers to whichever panel woke last.
    /// </summary>
    public static RotationNode instance;

    /// <summary>
    /// Loaded from Resources in Awake and assigned to the RawImage on every frame in Update.
    /// </summary>
    private RenderTexture render;
    /// <summary>
    /// go is the node passed to Open; obj1 is a copy that keeps its starting pose, and obj2 is the
    /// copy that preview rotates.
    /// </summary>
    private GameObject go, obj1, obj2;
    /// <summary>
    /// Angles in degrees as typed; type 1 adds them to obj2's rotation, and type 2 treats them as
    /// the pivot's end rotation.
    /// </summary>
    private Vector3 rotationV3;
    private float time_Value;
    /// <summary>
    /// rotationObj is the copy of the type-2 target, and newRotationObj is an empty pivot that
    /// carries obj2 as a child.
    /// </summary>
    private GameObject parentGO, rotationObj, newRotationObj;
    private GameObject butObj;
    private InputField rotationXInputField, rotationYInputField,
        rotationZInputField,
        initialXInputField, initialYInputField, initialZInputField,
        timeInputField;
    private Button previewButton, closeButton;
    private Toggle rotationXToggle, rotationYToggle, rotationZToggle;
    private RawImage raw;
    private Dropdown easeDropdown, rotationTypeDropdown, rotationObjDropdown;
    private VectorData vectorData;
    /// <summary>
    /// objList and strList run in parallel, so dropdown option i is the name of objList[i].
    /// </summary>
    private List<GameObject> objList;
    private List<string> strList = new List<string>();
    private MouseManager mouse;
    private GameObject nodeObj;

    /// <summary>
    /// Every lookup uses a fixed child path, so a renamed or missing child makes GetComponent run
    /// on null and throw.
    /// </summary>
    private void Awake() {
        instance = this.GetComponent<RotationNode>();
        parentGO = this.gameObject;
        previewButton = parentGO.transform.Find("PreviewButton")
            .GetComponent<Button>();
        closeButton = parentGO.transform.Find("CloseButton")
            .GetComponent<Button>();
        rotationXToggle = parentGO.transform.Find(
            "RotationXInputField/Toggle")
            .GetComponent<Toggle>();
        rotationYToggle = parentGO.transform.Find(
            "RotationYInputField/Toggle")
            .GetComponent<Toggle>();
        rotationZToggle = parentGO.transform.Find(
            "RotationZInputField/Toggle")
            .GetComponent<Toggle>();
        initialXInputField = parentGO.transform.Find(
            "InitialXInputField")
            .GetComponent<InputField>();
        initialYInputField = parentGO.transform.Find(
            "InitialYInputField")
            .GetComponent<InputField>();
        initialZInputField = parentGO.transform.Find(
            "InitialZInputField")
            .GetComponent<InputField>();
        rotationXInputField = parentGO.transform.Find(
            "RotationXInputField")
            .GetComponent<InputField>();
        rotationYInputField = parentGO.transform.Find(
            "RotationYInputField")
            .GetComponent<InputField>();
        rotationZInputField = parentGO.transform.Find(
            "RotationZInputField")
            .GetComponent<InputField>();
        raw = parentGO.transform.Find("RawImage")
            .GetComponent<RawImage>();
        timeInputField = parentGO.transform.Find("TimeInputField")
            .GetComponent<InputField>();
        easeDropdown = parentGO.transform.Find("EaseDropdown")
            .GetComponent<Dropdown>();
        rotationTypeDropdown = parentGO.transform.Find("RotationTypeDropdown")
            .GetComponent<Dropdown>();
        rotationObjDropdown = parentGO.transform.Find("RotationObjDropdown")
            .GetComponent<Dropdown>();
        render = Resources.Load<RenderTexture>("NodeCamera");
        rotationV3 = Vector3.zero;
        
        time_Value = 0;
        objList = new List<GameObject>();
        // Found two levels up under a sibling named Manager; Open clears its isThis flag and Close
        // sets it again.
        mouse = parentGO.transform.parent.parent.
            Find("Manager").GetComponent<MouseManager>();
        parentGO.SetActive(false);
    }

    private void Start()
    {
        rotationXInputField.onEndEdit.AddListener(delegate {
            float out_float;
            if (float.TryParse(rotationXInputField.text, out out_float))
            {
                // Each axis field replaces only its own component; text that fails to parse shows
                // the stored component again, which stays as it was.
                rotationV3 = new Vector3(out_float, rotationV3.y, rotationV3.z);
            }
            else
            {
                rotationXInputField.text = rotationV3.x.ToString();
            }
        });
        rotationYInputField.onEndEdit.AddListener(delegate
        {
            float out_float;
            if (float.TryParse(rotationYInputField.text, out out_float))
            {
                rotationV3 = new Vector3(rotationV3.x, out_float, rotationV3.z);
            }
            else
            {
                rotationYInputField.text = rotationV3.y.ToString();
            }
        });
        rotationZInputField.onEndEdit.AddListener(delegate
        {
            float out_float;
            if (float.TryParse(rotationZInputField.text, out out_float))
            {
                rotationV3 = new Vector3(rotationV3.x, rotationV3.y, out_float);
            }
            else
            {
                rotationZInputField.text = rotationV3.z.ToString();
            }
        });
        // The duration in seconds passed to DORotate; a value that parses is kept with no range
        // check, so a negative one is stored as typed.
        timeInputField.onEndEdit.AddListener(delegate
        {
            float out_float;
            if (float.TryParse(timeInputField.text, out out_float))
            {
                time_Value = out_float;
            }
            else
            {
                timeInputField.text = time_Value.ToString();
            }
        });
        // Stores the caption text, which preview later parses back to Ease by name, so a caption
        // that names no Ease member makes Enum.Parse throw.
        easeDropdown.onValueChanged.AddListener(delegate(int var) {
            vectorData.ease_Value = easeDropdown.captionText.text;
        });
        previewButton.onClick.AddListener(delegate {
            // A preview still running is stopped before the copy is put back.
            if (rotationObj != null)
            {
                newRotationObj.transform.DOKill();
                newRotationObj.transform.localRotation = rotationObj
                    .transform.localRotation;

                // The target's Euler angles are subtracted from the angles typed in degrees, so the
                // pivot ends at the typed rotation.
                Vector3 v = new Vector3(
                    rotationV3.x - rotationObj.transform.localEulerAngles.x,
                    rotationV3.y - rotationObj.transform.localEulerAngles.y,
                    rotationV3.z - rotationObj.transform.localEulerAngles.z
                );
                Debug.Log("Vector3 ="+v);
                // LocalAxisAdd adds v to the pivot's local rotation over time_Value seconds, and
                // obj2 is carried along as its child; with a target y of 30 and a typed y of 90,
                // v.y is 60 and the pivot turns 60 more degrees.
                newRotationObj.transform.DORotate(v, time_Value, RotateMode.LocalAxisAdd)
                    .SetEase((Ease)Enum.Parse(typeof(Ease), easeDropdown.captionText.text));
            }
            else
            {
                // Type 1 first resets obj2 to obj1's angles, so each preview starts from the same
                // pose and the typed values act as offsets: a start y of 45 plus a typed 90 ends
                // near 135.
                obj2.transform.DOKill();
                obj2.transform.localEulerAngles = obj1.transform.localEulerAngles;
                obj2.transform.DORotate(rotationV3, time_Value, RotateMode.LocalAxisAdd)
                    .SetEase((Ease)Enum.Parse(typeof(Ease), easeDropdown.captionText.text));
            }
         });
        // Index 0 is stored as type "1" and index 1 as "2"; Open maps them back with type - 1.
        rotationTypeDropdown.onValueChanged.AddListener(
            delegate(int var) {
                if (var == 0)
                {
                    rotationObjDropdown.gameObject.SetActive(false);
                    Destroy(rotationObj);
                    rotationObj = null;
                    vectorData.rotation_Type = "1";
                    // Moving obj2 back under the root takes it out of the pivot, so type 1 turns
                    // it in place; the pivot itself stays in the scene.
                    obj2.transform.SetParent(nodeObj.transform);
                }
                else if (var == 1)
                {
                    Init();
                    rotationObjDropdown.gameObject.SetActive(true);
                    vectorData.rotation_Type = "2";
                    // With no saved target, the first one is chosen; the direct call covers the
                    // case where the value is already 0 and the setter raises no change event.
                    if (string.IsNullOrEmpty(vectorData.rotation_uuid))
                    {
                        rotationObjDropdown.value = 0;
                        OnValueChanged(0);
                    }
                }
            });
        rotationObjDropdown.onValueChanged.AddListener(
            delegate(int var) {
            OnValueChanged(var);
        });
        closeButton.onClick.AddListener(Close);
    }

    /// <summary>
    ///  旋转目标转换事件
    /// </summary>
    /// <param name="var"></param>
    public void OnValueChanged(int var)
    {
        // Rebuilds the type-2 scene by destroying the old target copy and obj2; var must be a
        // valid index into objList, which Init fills.
        Destroy(rotationObj);
        Destroy(obj2);

        // 实例化旋转目标
        rotationObj = Instantiate(objList[var]);
        // The copy and, below, each of its child transforms go on layer 16, the same layer as the
        // other preview objects.
        rotationObj.layer = 16;
        if (rotationObj.GetComponent<fbxObj>() != null) {
            rotationObj.GetComponent<fbxObj>().enabled = false;
        }
        rotationObj.tag = "nodeCamera";
        rotationObj.transform.SetParent(nodeObj.transform);
        rotationObj.transform.localPosition = objList[var].transform.
            localPosition;
        rotationObj.transform.localEulerAngles = objList[var].transform.
            localEulerAngles;
        // The pivot is made once and reused on later target changes, until Close drops the
        // reference.
        if (newRotationObj == null)
        {
            newRotationObj = new GameObject();
        }

        foreach (var trans in rotationObj.GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = 16;
        }
        // The pivot takes the target's local position and angles, so turning it moves obj2 around
        // the target.
        newRotationObj.transform.SetParent(nodeObj.transform);
        newRotationObj.transform.localPosition = rotationObj.transform.
           localPosition;
        newRotationObj.transform.localEulerAngles = rotationObj.transform.
            localEulerAngles;
        // obj2 is rebuilt from go with go's local pose under the root and is then reparented, so
        // its offset from the pivot comes from where it already stands.
        obj2 = Instantiate(go);

        obj2.layer = 16;
        if (obj2.GetComponent<fbxObj>() != null)
        {
            obj2.GetComponent<fbxObj>().enabled = false;
        }

        foreach (var trans in obj2.GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = 16;
        }
        obj2.tag = "nodeCamera";
        

        obj2.transform.SetParent(nodeObj.transform);
        obj2.transform.localPosition = go.transform.localPosition;
        obj2.transform.localEulerAngles = go.transform.localEulerAngles;
        obj2.transform.localScale = go.transform.localScale;
        obj2.transform.SetParent(newRotationObj.transform);
        // The uuid comes from a direct child named with "uuid:"; if several match, the last one
        // wins, and if none does, the old rotation_uuid stays.
        foreach (Transform t in rotationObj.transform)
	    {
		    if (t.name.Contains("uuid:"))
	        {
	           vectorData.rotation_uuid = t.name.Replace("uuid:", string.Empty);
	        }
	    }
    }

    /// <summary>
    /// Rebuilds the target list and dropdown options from TopFrameUI.Instance.typeDic, dropping the
    /// previous options.
    /// </summary>
    public void Init()
    {
        rotationObjDropdown.ClearOptions();
        if (objList != null)
        {
            objList.Clear();
        }
        if (strList != null)
        {
            strList.Clear();
        }
        // Runs when type 2 is chosen, also from Open restoring a saved type 2, before Open looks up
        // the saved uuid in objList to restore the selected target.
        foreach (KeyValuePair<string, List<GameObject>> kv in TopFrameUI.Instance.typeDic)
        {
            // Each list is read from index 2, so its first two entries never become targets.
            for (int i = 2; i < kv.Value.Count; i++)
            {
                objList.Add(kv.Value[i]);
            }

        }
        foreach (GameObject go in objList)
        {
            strList.Add(go.name);
        }
        // The options are added in objList order, which keeps dropdown indices equal to list
        // indices.
        rotationObjDropdown.AddOptions(strList);
    }

    private void Update()
    {        
        // The texture is reassigned on every frame rather than once.
        raw.texture = render;
    }

    /// <summary>
    /// Ease and type were already written by their listeners; here the angles and time are added
    /// before the data goes back to the Node.
    /// </summary>
    public void Close()
    {
        mouse.isThis = true;
        vectorData.vector_x_Value = rotationV3.x;
        vectorData.vector_y_Value = rotationV3.y;
        vectorData.vector_z_Value = rotationV3.z;
        vectorData.time_Value = time_Value;
        // Clearing the reference makes the next OnValueChanged create a new pivot; the old one is
        // a child of nodeObj and goes with it.
        newRotationObj = null;
        butObj.transform.Find("LeftButton").GetComponent<Node>().data.vectorData
            = vectorData;
        // Destroying the root also removes obj1, obj2, the pivot and the target copy, because all
        // of them are its children.
        Destroy(nodeObj);
        this.gameObject.SetActive(false);
    }

    public void Open(GameObject _go, GameObject _but)
    {
        go = _go;
        butObj = _but;
        mouse.isThis = false;
        // An existing root is found by name and reused; otherwise one is created on layer 16 at
        // the origin.
        if (null == GameObject.Find("NodeParentObj"))
        {
            nodeObj = new GameObject();
            nodeObj.name = "NodeParentObj";
            nodeObj.transform.position = Vector3.zero;
            nodeObj.tag = "nodeCamera";
            nodeObj.layer = 16;
        }
        else
        {
            nodeObj = GameObject.Find("NodeParentObj");
        }
       
        // The root is turned 180 degrees about y before the copies are parented to it.
        nodeObj.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        obj1 = Instantiate(go);

        obj2 = Instantiate(go);

        obj2.layer = 16;
        obj1.layer = 16;
        // The check is made on go, but the component is switched off on both copies, which carry
        // it too.
        if (go.GetComponent<fbxObj>() != null) {
            obj1.GetComponent<fbxObj>().enabled = false;
            obj2.GetComponent<fbxObj>().enabled = false;
        }
        foreach (var trans in obj1.GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = 16;
        }
        foreach (var trans in obj2.GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = 16;
        }
        obj2.tag = "nodeCamera";
        obj1.tag = "nodeCamera";
        obj1.transform.SetParent(nodeObj.transform);
        obj2.transform.SetParent(nodeObj.transform);
        obj2.transform.localPosition = obj1.transform.localPosition =
            go.transform.localPosition;
        obj2.transform.localEulerAngles = obj1.transform.localEulerAngles =
            go.transform.localEulerAngles;
        obj2.transform.localScale = obj1.transform.localScale =
            go.transform.localScale;
        // The initial fields only show go's local position to two decimals; no listener is
        // attached to them here.
        initialXInputField
            .text = go.transform.localPosition.x.ToString("#0.00");
        initialYInputField
            .text = go.transform.localPosition.y.ToString("#0.00");
        initialZInputField
            .text = go.transform.localPosition.z.ToString("#0.00");
        // A node with no saved data starts from zero angles, zero time and the first ease and
        // type.
        if (butObj.transform.Find("LeftButton").GetComponent<Node>().data.vectorData == null)
        {
            rotationV3 = Vector3.zero;
            time_Value = 0;
            // The new data comes first: the ease listener writes into vectorData.
            vectorData = new VectorData();
            easeDropdown.value = 0;
            rotationTypeDropdown.value = 0;

        }
        else
        {
            vectorData =
                butObj.transform.Find("LeftButton").GetComponent<Node>().data.vectorData;
            rotationV3 =
                new Vector3((float)vectorData.vector_x_Value,
                    (float)vectorData.vector_y_Value,
                    (float)vectorData.vector_z_Value);
            time_Value =
                (float)vectorData.time_Value;
            // The ease is matched by its option text; if no option matches, the dropdown keeps its
            // current value.
            for (var i = 0; i < easeDropdown.options.Count; i++)
            {
                if (easeDropdown.options[i].text == vectorData.ease_Value)
                {
                    easeDropdown.value = i;
                }
            }
            int type;
            // A failed parse leaves type at 0, which also skips the target search below.
            if (int.TryParse(vectorData.rotation_Type,out type))
            {
                // When the value changes, this raises the type listener, and for index 1 that runs
                // Init to fill objList before the uuid search.
                rotationTypeDropdown.value = type - 1;
                if (type==2)
                {
                    rotationObjDropdown.gameObject.SetActive(true);
                }

            }
            else
            {
                rotationTypeDropdown.value = 0;
            }
            for (var i = 0; i < objList.Count && type == 2; i++)
            {
                foreach (Transform t in objList[i].transform)
                {
                    // The target is restored only for type 2 with a saved uuid; the break leaves only
                    // the inner loop, so a later object that also matches can override the selection.
                    if (vectorData.rotation_uuid!=null)
                    {
                        if (t.name.Contains(vectorData.rotation_uuid))
                        {
                            rotationObjDropdown.value = i;
                            OnValueChanged(i);
                            break;
                        }                        
                    }

                }
            }
        }    
        // The fields show the restored values, which are then copied back into vectorData so it
        // matches what is shown.
        rotationXInputField.text = rotationV3.x.ToString();
        rotationYInputField.text = rotationV3.y.ToString();
        rotationZInputField.text = rotationV3.z.ToString();
        timeInputField.text = time_Value.ToString();
        vectorData.vector_x_Value = rotationV3.x;
        vectorData.vector_y_Value = rotationV3.y;
        vectorData.vector_z_Value = rotationV3.z;
        vectorData.time_Value = time_Value;
        vectorData.ease_Value = easeDropdown.captionText.text;
        // The Camera_node child under ForwardCamera is switched on while the panel is open.
        GameObject.Find("ForwardCamera")
            .transform.Find("Camera_node").gameObject.SetActive(true);
        this.gameObject.SetActive(true);
    }
}
