/*
 * Turns a button into the opener of a nested menu. Start wires the click to Open, which finds the
 * enclosing Menu_Add, replaces any sub-menu the parent panel already shows, and builds a new panel
 * from menu_H beside this button. Each AddData entry becomes a button carrying a ValueEvent.
 * Entries with their own list get another ActionEvent that shares the same templates and
 * component, so sub-menus nest to any depth. Leaf entries hand their button to
 * Menu_Add.AddInputNode.
 */
using System.Collections.Generic;
using tarsier.comm;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu button with a sub-list: a click opens the sub-menu, paged eight at a time, whose entries add
/// their node as the add menu's own buttons do.
/// </summary>
public class ActionEvent : MonoBehaviour
{
    public List<AddData> addData = new List<AddData>();
    public G_Component component;
    public GameObject menu_H;   //菜单面板模板
    public GameObject button;   //按钮模板

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Open);
    }

    public void Open()
    {
        Transform t = transform.parent;
        // Walks up until an ancestor holds Menu_Add. The new panel is parented under it, so a
        // sub-menu's own buttons find the same Menu_Add.
        while (t.GetComponent<Menu_Add>() == null)
        {
            t = t.parent;
        }
        Menu_Add menu = t.GetComponent<Menu_Add>();
        HandlerUpdate parentHandler = transform.parent.GetComponent<HandlerUpdate>();
        // One sub-menu at a time; the parent panel stays while its child exists.
        if (parentHandler.childObj != null)
        {
            Destroy(parentHandler.childObj);
        }

        GameObject go = Instantiate(menu_H);
        go.name = "Menu(Clone)";
        go.transform.SetParent(menu.transform);
        HandlerUpdate handler = go.AddComponent<HandlerUpdate>();
        handler.Init();
        handler.is_direction = parentHandler.is_direction;
        float width = GetComponent<RectTransform>().rect.size.x;
        // The panel opens one button width to the left when is_direction is set, else to the
        // right. With width 120 and x 400 it goes to 280 or 520, and the child inherits the
        // direction.
        go.transform.position = new Vector3(transform.position.x + (handler.is_direction ? -width : width), transform.position.y);
        parentHandler.childObj = go;

        foreach (var item in addData)
        {
            GameObject gameBut = Instantiate(button);
            gameBut.transform.SetParent(go.transform);
            gameBut.name = item.name;
            gameBut.transform.Find("Text").GetComponent<Text>().text = item.name;
            ValueEvent value = gameBut.AddComponent<ValueEvent>();
            value.value = item.value;
            value.Left = item.Left;
            value.Right = item.Right;
            if (item.addDataList != null && item.addDataList.Count >= 1)
            {
                // A nested entry opens its own sub-menu instead of adding a node, and Image1 marks
                // that it has one.
                ActionEvent action = gameBut.AddComponent<ActionEvent>();
                action.menu_H = menu_H;
                action.button = button;
                action.component = component;
                action.addData = item.addDataList;
                gameBut.transform.Find("Image1").gameObject.SetActive(true);
            }
            else
            {
                gameBut.GetComponent<Button>().onClick.AddListener(() => menu.AddInputNode(gameBut, true));
            }
            handler.objList.Add(gameBut);
            // Only the first eight buttons start visible. The ninth entry makes Count 9, so it is
            // hidden, and the down button below becomes active.
            gameBut.SetActive(handler.objList.Count < 9);
        }
        handler.downButton.gameObject.SetActive(handler.objList.Count >= 9);
        go.SetActive(true);
    }
}
