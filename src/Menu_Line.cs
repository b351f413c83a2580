/*
 * Context menu for one line. Open stores the line and shows the menu at the mouse. The delete
 * button, wired once in Awake, deletes that stored line and hides the menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Right-click menu of a line.
/// </summary>
public class Menu_Line : MonoBehaviour {

    public Line line;
    public Button deleteButton;

    void Awake()
    {
        deleteButton.onClick.AddListener(() =>
        {
            line.Delete();
            Close();
        });
    }
    public void Open(Line _line)
    {
        line = _line;
        transform.position = Input.mousePosition;
        gameObject.SetActive(true);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
