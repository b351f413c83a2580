using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class Test : MonoBehaviour {

    public Button but1;

    // Use this for initialization
    void Start () {

        // SceneUI.Instance must be set before the button is clicked.
        but1.onClick.AddListener(() => {

            SceneUI.Instance.SetAnnouncement();
        });



    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
