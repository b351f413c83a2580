using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Right-click menu of a component; its add button opens the sibling Menu_Add.
/// </summary>
public class Menu_Component : MonoBehaviour
{
    public G_Component component;
    public Button addButton;

    void Awake()
    {
        addButton.onClick.AddListener(() =>
        {
            transform.parent.Find("Menu_Add").GetComponent<Menu_Add>().Open(component, addButton.gameObject);
        });
    }

    public void Open(G_Component _component)
    {
        component = _component;
        transform.position = Input.mousePosition;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
