/*
 * Builds and shows a pop-up menu of actions that add nodes to the component being edited. Awake
 * reads the action entries from a JSON file, and GetData turns them into buttons inside a copy of
 * a template container. Open places that container beside a target object, binds the component,
 * refreshes the animator parameter sub-list and lets ShowActions show only the actions allowed for
 * the object's tag or name. A button with no sub-list and a value other than 7 calls AddInputNode
 * on click, which creates a node button on the component, may open a position, rotation or scale
 * editor, and then closes the menu.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using tarsier.comm;
using UnityEngine;
using UnityEngine.UI;

public class Menu_Add : MonoBehaviour
{
    /// <summary>
    /// Action entries loaded from Data/addData.txt. An entry with its own non-empty addDataList
    /// becomes a button carrying that sub-list instead of one that adds a node.
    /// </summary>
    public List<AddData> addDataList = new List<AddData>();
    public G_Component component;
    /// <summary>
    /// Template for the button container. Each GetData call instantiates a copy under the
    /// template's own parent.
    /// </summary>
    public GameObject butImageObj;
    /// <summary>
    /// Template for one action button, instantiated once per entry and also handed to ActionEvent
    /// as its button.
    /// </summary>
    public GameObject butObj;
    /// <summary>
    /// Container built by the latest GetData. Open rebuilds the menu when this is null.
    /// </summary>
    public GameObject gameObj;
    public GameObject PosObj;
    public Vector2 PosMax;
    public HandlerUpdate handler;
    /// <summary>
    /// Button built for an entry with value 7 and no sub-list; GetAnimatorData fills its sub-list.
    /// With several such entries the last one built is kept.
    /// </summary>
    private GameObject animatorButObj;
    /// <summary>
    /// Set once GetData has built a container. Open refreshes animator data only after that.
    /// </summary>
    private bool is_built;

    private void Awake()
    {
        // The menu is built at load, before Start hides the panel.
        GetReadJson();
    }

    private void Start()
    {
        gameObject.SetActive(false);
    }


    private void Update()
    {
    }

    public void Open(G_Component component,GameObject _gameObj)
    {
        gameObject.SetActive(true);
        // The panel destroys itself once the pointer has been away from it; a later open builds it again.
        if (gameObj == null)
        {
            GetData(addDataList);
        }
        PosObj = TopFrameUI.Instance.parentGO;
        // PosMax.x is the parent's right edge minus 1.5 panel widths. Example: parent x 960, width
        // 1920, panel width 200 gives 960 + 960 - 300 = 1620.
        PosMax = new Vector2(PosObj.transform.position.x+(PosObj.GetComponent<RectTransform>().rect.size.x/2)-1.5f*transform.GetComponent<RectTransform>().rect.size.x, PosObj.transform.position.y - PosObj.GetComponent<RectTransform>().rect.size.y / 2 + GetComponent<RectTransform>().rect.size.y);
        // With PosMax.x 1620 and panel width 200, a target at x 800 puts the menu at 1000 (right
        // of it), and a target at 1700 puts it at 1500 (left of it).
        if (_gameObj.transform.position.x <= PosMax.x)
        {
            gameObj.transform.position = new Vector3(_gameObj.transform.position.x + transform.GetComponent<RectTransform>().rect.size.x, _gameObj.transform.position.y);
            gameObj.GetComponent<HandlerUpdate>().is_direction = false;
        }
        else if (_gameObj.transform.position.x >PosMax.x)
        {
            gameObj.transform.position = new Vector2(_gameObj.transform.position.x - transform.GetComponent<RectTransform>().rect.size.x, _gameObj.transform.position.y);
            if (gameObj.GetComponent<HandlerUpdate>() != null)
            {
                gameObj.GetComponent<HandlerUpdate>().is_direction = true;
            }
        }
        // Stored before GetAnimatorData and ShowActions, since both read it.
        this.component = component;
        if (is_built)
        {
            GetAnimatorData();
        }
        // ShowActions reads component.animatorObj, so it needs a non-null component with an animator
        // object.
        if (component != null)
        {
            ShowActions(gameObj);
        }
        
    }

    public void GetAnimatorData()
    {
        // Rebuilds the animator button's sub-list from the Animator parameters, each with value 0 and
        // the animator entry's own sides. Without an Animator the list stays empty.
        if (animatorButObj != null)
        {
            // Clears the list the button holds now, which may be the one assigned on an earlier
            // call.
            animatorButObj.GetComponent<ActionEvent>().addData.Clear();
            if (null != component&&null!=component.animatorObj&&null!=component.animatorObj.GetComponent<Animator>())
            {
                List<AddData> nAddData = new List<AddData>();
                // One entry per Animator parameter. Example: parameters Speed and Jump give two
                // entries named Speed and Jump.
                foreach (var item in component.animatorObj.GetComponent<Animator>().parameters)
                {
                    AddData addData = new AddData();
                    addData.name = item.name;
                    addData.value = 0;
                    addData.Left = animatorButObj.GetComponent<ValueEvent>().Left;
                    addData.Right = animatorButObj.GetComponent<ValueEvent>().Right;
                    nAddData.Add(addData);
                }
                // The component is set only when an Animator exists; otherwise the button keeps
                // its earlier component.
                animatorButObj.GetComponent<ActionEvent>().component = component;
                animatorButObj.GetComponent<ActionEvent>().addData = nAddData;
            }
           
        }
        
    }

    public void Close()
    {
        gameObject.SetActive(false);
        // Removes the cloned menus that are children of this panel.
        foreach (Transform item in gameObject.transform)
        {
            if (item.name.Contains("Menu(Clone)"))
            {
                Destroy(item.gameObject);
            }
        }
        // The sibling is found by name, so a child named Menu_Component with that script must
        // exist.
        gameObject.transform.parent.Find("Menu_Component").GetComponent<Menu_Component>().Close();
        component = null;
    }

    public void GetReadJson()
    {
        // File.ReadAllText throws if the file is missing, and then no menu is built.
        string JsOn = File.ReadAllText(all_project.btn_path + "Data/addData.txt", System.Text.Encoding.UTF8);
        addDataList = JsonMapper.ToObject<List<AddData>>(JsOn);
        GetData(addDataList);
    }

    public void SetWriteJson()
    {
        // Writes the current list back over the same file, creating the Data folder first if
        // needed.
        string jsonStr = JsonMapper.ToJson(addDataList);
        if (!Directory.Exists(all_project.btn_path + "Data"))
        {
            Directory.CreateDirectory(all_project.btn_path + "Data");
        }
        File.WriteAllText(all_project.btn_path + "Data/addData.txt", jsonStr, System.Text.Encoding.UTF8);
    }


    public void GetData(List<AddData> _addDataList)
    {
        // The container copy is parented beside the template, not under it.
        GameObject go = Instantiate<GameObject>(butImageObj);
        go.transform.SetParent(butImageObj.transform.parent);
        // Init runs before objList is used below.
        go.AddComponent<HandlerUpdate>();
        go.GetComponent<HandlerUpdate>().Init(); 
        handler = go.GetComponent<HandlerUpdate>();
        foreach (var item in _addDataList)
        {
            GameObject gameBut = Instantiate<GameObject>(butObj);
            gameBut.transform.SetParent(go.transform);
            gameBut.name = item.name;
            gameBut.transform.Find("Text").GetComponent<Text>().text = item.name;
            // Entries with a sub-list get an ActionEvent holding that list and show their Image1
            // child; they add no click listener here.
            if (item.addDataList != null && item.addDataList.Count>=1)
            {
                gameBut.AddComponent<ActionEvent>();
                gameBut.GetComponent<ActionEvent>().menu_H = butImageObj;
                // The component may be unset when this runs from Awake. ShowActions assigns the open
                // component to every button it shows.
                gameBut.GetComponent<ActionEvent>().component = component;
                gameBut.GetComponent<ActionEvent>().button = butObj;
                gameBut.GetComponent<ActionEvent>().addData=item.addDataList;
                gameBut.AddComponent<ValueEvent>().name = item.name;
                gameBut.GetComponent<ValueEvent>().value = item.value;
                gameBut.GetComponent<ValueEvent>().Left = item.Left;
                gameBut.GetComponent<ValueEvent>().Right = item.Right;
                gameBut.transform.Find("Image1").gameObject.SetActive(true);
            }
            else
            {
                gameBut.AddComponent<ValueEvent>().name = item.name;
                gameBut.GetComponent<ValueEvent>().value = item.value;
                gameBut.GetComponent<ValueEvent>().Left = item.Left;
                gameBut.GetComponent<ValueEvent>().Right = item.Right;
                // Values 3, 4 and 5 add a node and open an editor; 7 becomes the animator button;
                // any other value adds a node without an editor.
                switch (gameBut.GetComponent<ValueEvent>().value)
                {
                    
                    case 3:
                        gameBut.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            AddInputNode(gameBut,true);
                        });
                        break;
                    case 4:
                        gameBut.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            AddInputNode(gameBut,true);
                        });
                        break;
                    case 5:
                        gameBut.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            AddInputNode(gameBut, true);
                        });
                        break;
                    case 7:
                        // The sub-list starts empty and is filled by GetAnimatorData at the end of
                        // this method and on each Open.
                        gameBut.AddComponent<ActionEvent>();
                        gameBut.GetComponent<ActionEvent>().menu_H = butImageObj;
                        gameBut.GetComponent<ActionEvent>().component = component;
                        gameBut.GetComponent<ValueEvent>().value = item.value;
                        gameBut.GetComponent<ActionEvent>().button = butObj;
                        gameBut.GetComponent<ActionEvent>().addData = new List<AddData>();
                        animatorButObj = gameBut;
                        gameBut.transform.Find("Image1").gameObject.SetActive(true);
                        break;
                    default:
                        gameBut.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            AddInputNode(gameBut,false);
                        });
                        break;
                }
                

            }
            go.GetComponent<HandlerUpdate>().objList.Add(gameBut);
            // A button is hidden if the list holds fewer than nine entries after it is added.
            // ShowActions later shows the ones that suit the selected object.
            if (go.GetComponent<HandlerUpdate>().objList.Count < 9)
            {
                gameBut.SetActive(false);
            }
           

        }
        // The down button is shown once the list holds nine or more buttons.
        if (go.GetComponent<HandlerUpdate>() != null)
        {
            if (go.GetComponent<HandlerUpdate>().objList.Count >= 9)
            {
                go.GetComponent<HandlerUpdate>().downButton.gameObject.SetActive(true);
            }
        }
        // Lets the panel's parent handler reach the new container.
        if (gameObject.transform.parent.GetComponent<HandlerUpdate>() != null)
        {
            gameObject.transform.parent.GetComponent<HandlerUpdate>().childObj = go;
        }
        
        gameObj = go;
        go.SetActive(true);
        is_built = true;
        // Here the component may still be null, which leaves the animator list empty until Open
        // calls this again.
        GetAnimatorData();
    }
    public void ShowActions(GameObject _go)
    {
        
        string[] str = new string[0];
        // The object's tag picks a setting whose value is a '/'-separated list of action names. An
        // untagged object with no matching name leaves the list empty, so no button is shown. Buttons
        // of an earlier open that are not listed are hidden.
        switch (component.animatorObj.tag.ToString())
        {
            case "Obj":
                str = GetExml.GetAttribute("GetOBJ").Split('/');
                break;
            case "mp3":
                str = GetExml.GetAttribute("GetMp3").Split('/');
                break;
            case "avi":
                str = GetExml.GetAttribute("GetAvi").Split('/');
                break;
            case "Texture":
                str = GetExml.GetAttribute("GetTexture").Split('/');
                break;
            case "Light":
                str = GetExml.GetAttribute("GetLight").Split('/');
                break;
            case "particle":
                str = GetExml.GetAttribute("GetParticle").Split('/');
                break;
            case "Fbx":
                str = GetExml.GetAttribute("GetFbx").Split('/');
                break;
            case "txt":
                str = GetExml.GetAttribute("GetTxt").Split('/');
                break;
            default:
                if (component.animatorObj.name.Contains("ContentImage"))
                {
                    str = GetExml.GetAttribute("GetContentImage").Split('/');
                }
                else if (component.animatorObj.name.Contains("Button"))
                {
                    str = GetExml.GetAttribute("GetButton").Split('/');
                }
                    break;
        }
        
        // Matching is by substring. Example: a listed action "MoveTo" shows a button named "Move"
        // as well as one named "MoveTo".
        foreach (var item in _go.GetComponent<HandlerUpdate>().objList)
        {
            item.SetActive(false);
            foreach (var item1 in str)
            {
                if (item1.Contains(item.name))
                {
                    if (item.GetComponent<ActionEvent>() != null)
                    {
                        // Buttons with a sub-list take the current component, so their actions
                        // apply to the object just opened.
                        item.GetComponent<ActionEvent>().component = component;
                    }
                    item.SetActive(true);
                }
            }
        }
        
        
    }

    
    /// <summary>
    /// Fills the given list with entries named and valued 1 to count-1 and returns the same list. A
    /// count of 1 or less adds nothing.
    /// </summary>
    public List<AddData> SetData(List<AddData> _addData, int count)
    {
        for (int i = 1; i < count; i++)
        {
            AddData addData1 = new AddData();
            addData1.name = i.ToString();
            addData1.value = i;
            // The random draw lies in 0 to count-1, so each entry has about a one-in-count chance
            // of getting a nested sub-list.
            if (i == UnityEngine.Random.Range(0,count))
            {
                addData1.addDataList = new List<AddData>();
                // Random.Range with int bounds excludes the maximum, so a nested list gets up to
                // 13 entries.
                SetData(addData1.addDataList,UnityEngine.Random.Range(0,15));
            }
            _addData.Add(addData1);
        }
        return _addData;
    }
    public void AddInputNode(GameObject _go,bool _openEditor)
    {
        ValueEvent valueEvent = _go.GetComponent<ValueEvent>();
        // The list size before the add becomes the new button's index. Example: with two buttons
        // present, index 2 is used and the list then holds three.
        GameObject gameBut = MainManager.Instance.CreateNodeButton(component.transform, component.nodeButtonList.Count);
        var leftNode = gameBut.transform.Find("LeftButton").gameObject;
        var rightNode = gameBut.transform.Find("RightButton").gameObject;
        if (valueEvent.Left)
        {
            leftNode.SetActive(true);
            leftNode.GetComponent<Node>().SetNodeParentType();
            leftNode.GetComponent<Node>().data.nodeName = valueEvent.name;
            leftNode.GetComponent<Node>().data.nodeValue = valueEvent.value;
            leftNode.GetComponent<Node>().data.index = component.nodeButtonList.Count;
        }
       
        if (valueEvent.Right)
        {
            rightNode.SetActive(true);
            rightNode.GetComponent<Node>().SetNodeParentType();
            // When both sides exist the right node gets a fixed label; with only a right side it
            // takes the action name.
            if (valueEvent.Left)
            {
                rightNode.GetComponent<Node>().data.nodeName = "结束";
                rightNode.GetComponent<Node>().data.index = component.nodeButtonList.Count;
            }
            else
            {
                rightNode.GetComponent<Node>().data.nodeName = valueEvent.name;
                rightNode.GetComponent<Node>().data.index = component.nodeButtonList.Count;
            }
            rightNode.GetComponent<Node>().data.nodeValue = valueEvent.value;
        }
        // Added after the node indexes are set, so they match the button's position in the list.
        component.nodeButtonList.Add(gameBut);
        gameBut.transform.Find("Text").GetComponent<Text>().text = valueEvent.name;

        // Each node goes into both the component's lists and its data lists; InitNode runs after
        // its data and lists are set.
        if (valueEvent.Left)
        {
            component.leftNodeList.Add(leftNode.GetComponent<Node>());
            component.data.leftNodeList.Add(leftNode.GetComponent<Node>().data);
            leftNode.GetComponent<Node>().InitNode();
        }
       
        if (valueEvent.Right)
        {
            component.rightNodeList.Add(rightNode.GetComponent<Node>());
            component.data.rightNodeList.Add(rightNode.GetComponent<Node>().data);
            rightNode.GetComponent<Node>().InitNode();
        }
        if (_openEditor)
        {
            // Only values 3, 4 and 5 open an editor, on the component's animator object and the
            // new button.
            switch (valueEvent.value)
            {
                case 3:
                    PositionNode.instance.Open(component.animatorObj, gameBut);
                    break;
                case 4:
                    RotationNode.instance.Open(component.animatorObj, gameBut);
                    break;
                case 5:
                    ScaleNode.instance.Open(component.animatorObj, gameBut);
                    break;
                default:
                    break;
            }
        }
        
        // The menu closes after every node is added, so each click adds exactly one node button.
        Close();
    }

}
