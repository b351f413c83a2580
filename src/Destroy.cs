using UnityEngine;

//3秒后销毁物体
public class Destroy : MonoBehaviour {

    void Awake () {
        // Calls the inherited Object.Destroy. The 3 seconds count from Awake.
        Destroy(gameObject, 3f);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
