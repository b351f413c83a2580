/*
 * Sets up a move tween for a scene object from a node panel, and previews it on copies of that
 * object. Open takes the object and the node button, makes two copies under a shared preview
 * parent, and loads either the node's stored VectorData or a new one into the fields and
 * dropdowns. The field and dropdown listeners keep positionV3, time_Value and parts of vectorData
 * current. The preview button tweens the second copy from the first copy's position to positionV3.
 * Close writes the vector and time back, hands vectorData to the node, destroys the preview parent
 * and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class PositionNode : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this component, so a later Awake of another PositionNode replaces it.
    /// </summary>
    public static PositionNode instance;
    private RenderTexture render = null;
    /// <summary>
    /// The scene object passed to Open; the two preview copies and the initial fields are taken
    /// from it.
    /// </summary>
    private GameObject go;

    /// <summary>
    /// axturl的GameObject
    /// </summary>
    private GameObject obj1;
    /// <summary>
    /// cube的GameObject
    /// </summary>
    private GameObject obj2;
    /// <summary>
    /// Tween target. In type 1 it is typed into the fields; in type 2 it is copied from the chosen
    /// object's world position. Close writes it to vectorData.
    /// </summary>
    private Vector3 positionV3;
    /// <summary>
    /// Tween duration in seconds, used by the preview and saved on Close.
    /// </summary>
    private float time_Value;

    private GameObject parentGO;        //NodeCanvas

    private GameObject positionObj;             //从Dropdown选择的obj
    private GameObject butObj;                  //从按键选择的obj

    private GameObject positionTextObj;         //PositionText
    private Button previewButton;               //预览按钮
    private Button closeButton;                 //关闭按钮
    private RawImage raw;

    private InputField initialXInputField;      //初始X
    private InputField initialYInputField;      //初始Y
    private InputField initialZInputField;      //初始Z

    private InputField positionXInputField;     //X
    private InputField positionYInputField;     //Y
    private InputField positionZInputField;     //Z

    private InputField timeInputField;          //时间
    private Dropdown easeDropdown;              //缓动类型
    private Dropdown positionTypeDropdown;      //放置方式
    private Dropdown positionObjDropdown;

    /// <summary>
    /// When Open restores saved data, this is the same object the node holds, so edits reach the
    /// node at once; a new one reaches the node only through Close.
    /// </summary>
    private VectorData vectorData;                //数据类
    /// <summary>
    /// Filled by Init. A positionObjDropdown index is an index into this list, so the two must be
    /// rebuilt together.
    /// </summary>
    private List<GameObject> objList;           //获取场景内所有Object
    private List<string> strList = new List<string>();           //场景内所有Object的名称
    private MouseManager mouse;                 //禁用
    /// <summary>
    /// Preview parent that holds both copies.
    /// </summary>
    private GameObject nodeObj;

    // Use this for initialization
    void Awake()
    {
        instance = GetComponent<PositionNode>();
        parentGO = gameObject;

        previewButton = parentGO.transform.Find("PreviewButton").GetComponent<Button>();
        closeButton = parentGO.transform.Find("CloseButton").GetComponent<Button>();

        initialXInputField = parentGO.transform.Find("InitialXInputField").GetComponent<InputField>();
        initialYInputField = parentGO.transform.Find("InitialYInputField").GetComponent<InputField>();
        initialZInputField = parentGO.transform.Find("InitialZInputField").GetComponent<InputField>();

        positionTextObj = parentGO.transform.Find("PositionText").gameObject;
        positionXInputField = parentGO.transform.Find("PositionText/PositionXInputField").GetComponent<InputField>();
        positionYInputField = parentGO.transform.Find("PositionText/PositionYInputField").GetComponent<InputField>();
        positionZInputField = parentGO.transform.Find("PositionText/PositionZInputField").GetComponent<InputField>();

        raw = parentGO.transform.Find("RawImage").GetComponent<RawImage>();

        timeInputField = parentGO.transform.Find("TimeInputField").GetComponent<InputField>();
        easeDropdown = parentGO.transform.Find("EaseDropdown").GetComponent<Dropdown>();
        positionTypeDropdown = parentGO.transform.Find("PositionTypeDropdown").GetComponent<Dropdown>();
        positionObjDropdown = parentGO.transform.Find("PositionObjDropdown").GetComponent<Dropdown>();

        render = Resources.Load<RenderTexture>("NodeCamera");
        positionV3 = new Vector3();
        time_Value = 0;


        objList = new List<GameObject>();
        // Manager is looked up two levels above the panel; Open sets its isThis to false and Close
        // sets it back to true.
        mouse = parentGO.transform.parent.parent.Find("Manager").GetComponent<MouseManager>();


        //初始SetActive(false)
        parentGO.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        //输入框结束编辑时调用
        positionXInputField.onEndEdit.AddListener((_var) => {
            //尝试将字符串转为浮点型
            if (float.TryParse(_var, out float out_float))
            {
                // Only X is replaced; Y and Z keep their earlier values. On bad input the text
                // shows positionV3's value again, which stays as it was.
                positionV3 = new Vector3(out_float, positionV3.y, positionV3.z);
            }
            else
            {
                positionXInputField.text = positionV3.x.ToString();
            }

        });
        positionYInputField.onEndEdit.AddListener((_var) => {
            if (float.TryParse(_var, out float out_float))
            {
                positionV3 = new Vector3(positionV3.x, out_float, positionV3.z);
            }
            else
            {
                positionYInputField.text = positionV3.y.ToString();
            }
        });
        positionZInputField.onEndEdit.AddListener((_var) => {
            if (float.TryParse(_var, out float out_float))
            {
                positionV3 = new Vector3(positionV3.x, positionV3.y, out_float);
            }
            else
            {
                positionZInputField.text = positionV3.z.ToString();
            }
        });
        timeInputField.onEndEdit.AddListener((_var) => {
            if (float.TryParse(_var, out float out_float))
            {
                // The time is the tween duration in seconds. On bad input the text shows the last
                // valid duration again, which stays in use.
                time_Value = out_float;
            }
            else
            {
                timeInputField.text = time_Value.ToString();
            }
        });


        //下拉菜单值改变
        easeDropdown.onValueChanged.AddListener(delegate (int _var)
        {
            // When this runs, the caption already shows the chosen option, so the stored ease is
            // that option's text, which the preview later parses as an Ease name.
            vectorData.ease_Value = easeDropdown.captionText.text;
        });

        previewButton.onClick.AddListener(delegate ()
        {
            Debug.Log("1234");
            // obj2 is put back at obj1's position before each preview, so repeated previews always
            // start from the same point; a preview still running is stopped first.
            obj2.transform.DOKill();
            obj2.transform.localPosition = obj1.transform.localPosition;
            if (positionObj != null)
            {
                // The copy moves in the preview parent's frame, where the copies stand at their
                // objects' local positions. Enum.Parse throws if the caption text is not an Ease
                // member name.
                obj2.transform.DOLocalMove(positionV3, time_Value).SetEase((Ease)(Enum.Parse(typeof(Ease), easeDropdown.captionText.text)));
            }
            else
            {
                obj2.transform.DOLocalMove(positionV3, time_Value).SetEase((Ease)(Enum.Parse(typeof(Ease), easeDropdown.captionText.text)));
            }
        });

        positionTypeDropdown.onValueChanged.AddListener(delegate (int _var)
        {
            // Indexes 0 and 1 are stored as rotation_Type "1" and "2"; Open reverses this by
            // subtracting 1.
            if (_var == 0)
            {
                // Index 0 is typed coordinates, saved as type "1". The fields and the vector are
                // cleared to 0 and the fields made editable again.
                positionObjDropdown.gameObject.SetActive(false);
                positionObj = null;
                positionV3 = Vector3.zero;
                vectorData.rotation_Type = "1";

                positionXInputField.text = "0";
                positionYInputField.text = "0";
                positionZInputField.text = "0";
                positionXInputField.interactable = true;
                positionYInputField.interactable = true;
                positionZInputField.interactable = true;
            }
            else if (_var == 1)
            {
                Init();

                // Init has already chosen object 0 through OnValueChanged; this line throws if
                // Init found no objects.
                positionObj = objList[0];
                positionXInputField.text = positionObj.transform.position.x.ToString();
                positionYInputField.text = positionObj.transform.position.y.ToString();
                positionZInputField.text = positionObj.transform.position.z.ToString();
                positionXInputField.interactable = false;
                positionYInputField.interactable = false;
                positionZInputField.interactable = false;
            }
        });

        //下拉菜单值改变
        positionObjDropdown.onValueChanged.AddListener(delegate (int _var)
        {
            OnValueChanged(_var);
        });

        closeButton.onClick.AddListener(Close);
    }

    /// <summary>
    /// Requires _var to be a valid index into objList, which matches positionObjDropdown's options
    /// only after Init.
    /// </summary>
    public void OnValueChanged(int _var)
    {
        positionObj = objList[_var];
        foreach (Transform item in positionObj.transform)
        {
            // A child named "uuid:abc" gives "abc"; if several children match, the last one in
            // child order wins.
            if (item.name.Contains("uuid:"))
            {
                vectorData.rotation_uuid = item.name.Replace("uuid:", string.Empty);
            }
        }
        // The chosen object's position is what the preview goes to and what Close saves.
        positionV3 = positionObj.transform.position;
        positionXInputField.text = positionObj.transform.position.x.ToString();
        positionYInputField.text = positionObj.transform.position.y.ToString();
        positionZInputField.text = positionObj.transform.position.z.ToString();
        positionXInputField.interactable = false;
        positionYInputField.interactable = false;
        positionZInputField.interactable = false;
    }

    public void Init()
    {
        //清除选项
        positionObjDropdown.ClearOptions();

        if (objList != null)
        {
            objList.Clear();
        }

        if (strList != null)
        {
            strList.Clear();
        }

        //遍历所有字典的值
        foreach (var item in TopFrameUI.Instance.typeDic)
        {
            //从索引2开始到字典长度
            for (int i = 2; i < item.Value.Count; i++)
            {
                //添加到场景列表内
                objList.Add(item.Value[i]);
            }
        }

        //遍历场景列表，添加名称
        foreach (var item in objList)
        {
            strList.Add(item.name);
        }

        // Names are added in objList order, so option i names objList[i].
        positionObjDropdown.AddOptions(strList);
        positionObjDropdown.gameObject.SetActive(true);
        vectorData.rotation_Type = "2";

        //重置下拉菜单位置
        positionObjDropdown.value = 0;
        // Setting the value to 0 raises no change event when the dropdown already shows 0, so the
        // first object is selected directly here, which sets positionV3, rotation_uuid and the
        // fields.
        OnValueChanged(0);
    }

    void Update()
    {
        // Reassigned every frame while the panel is active.
        raw.texture = render;
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void Close()
    {
        mouse.isThis = true;
        vectorData.vector_x_Value = positionV3.x;
        vectorData.vector_y_Value = positionV3.y;
        vectorData.vector_z_Value = positionV3.z;
        vectorData.time_Value = time_Value;
        // The node is reached through its LeftButton child, and from here on the node holds this
        // vectorData.
        butObj.transform.Find("LeftButton").GetComponent<Node>().data.vectorData = vectorData;
        // The copies are children of nodeObj, so they are destroyed with it.
        Destroy(nodeObj);
        gameObject.SetActive(false);
    }

    public void Open(GameObject _go, GameObject _but)
    {
        go = _go;
        butObj = _but;
        mouse.isThis = false;


        // GameObject.Find sees only active objects. Because Close destroys the parent, each Open
        // normally builds a new one, with the same layer 16 and nodeCamera tag as the copies.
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

        // Applied on every Open, so a reused parent gets this rotation too; the copies then take
        // go's local values inside this turned frame.
        nodeObj.transform.localRotation = Quaternion.Euler(0, 180, 0);

        // obj1 stays at the start position as the reference, and obj2 is the copy the preview
        // moves.
        obj1 = Instantiate(go);
        obj2 = Instantiate(go);
        obj2.layer =
        obj1.layer = 16;

        // Setting the root's layer does not change its children, so each child is set here.
        // GetComponentsInChildren without arguments skips inactive children, which keep their
        // layer.
        foreach (var item in obj1.GetComponentsInChildren<Transform>())
        {
            item.gameObject.layer = 16;
        }

        foreach (var item in obj2.GetComponentsInChildren<Transform>())
        {
            item.gameObject.layer = 16;
        }

        obj2.tag =
        obj1.tag = "nodeCamera";

        obj1.transform.SetParent(nodeObj.transform);
        obj2.transform.SetParent(nodeObj.transform);

        obj2.transform.localPosition = obj1.transform.localPosition = go.transform.localPosition;
        obj2.transform.localEulerAngles = obj1.transform.localEulerAngles = go.transform.localEulerAngles;
        obj2.transform.localScale = obj1.transform.localScale = go.transform.localScale;

        // "#0.00" keeps two decimals and at least one integer digit: 1.5 shows "1.50", 0.333 shows
        // "0.33" and -0.2 shows "-0.20".
        initialXInputField.text = go.transform.localPosition.x.ToString("#0.00");
        initialYInputField.text = go.transform.localPosition.y.ToString("#0.00");
        initialZInputField.text = go.transform.localPosition.z.ToString("#0.00");

        // With no saved data, the panel starts from a zero vector, zero time, the first ease and
        // typed coordinates.
        if (butObj.transform.Find("LeftButton").GetComponent<Node>().data.vectorData == null)
        {
            positionV3 = Vector3.zero;
            time_Value = 0;
            // The new data comes first: the ease listener writes into vectorData.
            vectorData = new VectorData();
            easeDropdown.value = 0;
            positionTypeDropdown.value = 0;

        }//否则赋值
        else
        {
            vectorData = butObj.transform.Find("LeftButton").GetComponent<Node>().data.vectorData;
            // Kept here: the type-2 listener below selects object 0 and overwrites the uuid.
            string uuid = vectorData.rotation_uuid;
            time_Value = (float)vectorData.time_Value;

            //遍历下拉菜单
            for (int i = 0; i < easeDropdown.options.Count; i++)
            {
                //如果文本相等，设置为在该索引内
                if (easeDropdown.options[i].text == vectorData.ease_Value)
                {
                    // There is no break, so the last option with matching text is chosen. If none
                    // matches, the dropdown keeps its current option, and that option's text is
                    // stored as the ease at the end of Open.
                    easeDropdown.value = i;
                }
            }

            if (int.TryParse(vectorData.rotation_Type, out int out_int))
            {
                // "1" selects index 0 (typed) and "2" selects index 1 (From Object). A changed
                // index runs the type listener, which for index 1 calls Init and selects object 0.
                positionTypeDropdown.value = out_int - 1;

                //如果是 From Object
                if (out_int == 2)
                {
                    positionObjDropdown.gameObject.SetActive(true);
                }
            }
            else
            {
                // out_int is 0 when parsing fails, which also skips the object search below.
                positionTypeDropdown.value = 0;
            }

            //如果ID存在与该类的text字段内 (only a From Object node has one)
            for (int i = 0; i < objList.Count && out_int == 2; i++)
            {
                foreach (Transform item in objList[i].transform)
                {
                    if (item.name.Contains(uuid))
                    {
                        // Each change of value runs OnValueChanged for that object, and with
                        // several matches the last index wins.
                        positionObjDropdown.value = i;
                    }
                }
            }
            // Read after the type and target are restored, whose listeners set the vector.
            positionV3 = new Vector3((float)vectorData.vector_x_Value, (float)vectorData.vector_y_Value, (float)vectorData.vector_z_Value);
        }

        // These fields use plain ToString, unlike the two-decimal initial fields.
        positionXInputField.text = positionV3.x.ToString();
        positionYInputField.text = positionV3.y.ToString();
        positionZInputField.text = positionV3.z.ToString();

        timeInputField.text = time_Value.ToString();


        // Writes back the values just shown, so vectorData matches the panel even if nothing is
        // edited before Close.
        vectorData.vector_x_Value = positionV3.x;
        vectorData.vector_y_Value = positionV3.y;
        vectorData.vector_z_Value = positionV3.z;
        vectorData.time_Value = time_Value;
        vectorData.ease_Value = easeDropdown.captionText.text;

        // Finds the camera by scene path; this throws if ForwardCamera is missing or inactive, or
        // if it has no Camera_node child.
        GameObject.Find("ForwardCamera").transform.Find("Camera_node").gameObject.SetActive(true);
        //给Render贴图相机的center字段赋值
        gameObject.transform.Find("RawImage").GetComponent<TestCube>().center = nodeObj;
        // On the first Open, showing the panel here is what lets Start run.
        gameObject.SetActive(true);
    }
}
