/*
 * Starts a panorama export. It hides two cameras and the hierarchy UI, then plays the export
 * panel's tween backwards. Next it reuses or spawns the "VRcamera" object and places it at the
 * "初始点" child of "ParentObj". Finally it sets captureKeyPressed on its capture component.
 */
using UnityEngine;


public class export_vr2 : MonoBehaviour {
    public GameObject tem_camera;



    // Use this for initialization
    public void Start () {

     
    }


	public void run (GameObject go) {
			lightCamera.fc.SetActive (false);
			lightCamera.FPSc.SetActive (false);
			HierarchyUI.Instance.GetBool (false);
			UnityEngine.GameObject.Find ("exportUI").GetComponent<DG.Tweening.DOTweenAnimation> ().DOPlayBackwards ();



				UnityEngine.GameObject newCameraGo = null;
			// A camera that already exists is re-enabled and reparented under "ParentObj". A
			// freshly instantiated one keeps no parent.
			if (UnityEngine.GameObject.Find ("VRcamera") == null) {
					newCameraGo = (UnityEngine.GameObject)GameObject.Instantiate (Resources.Load("exportor/CapturePanorama/VRcamera"));
				}
				else {
					newCameraGo = UnityEngine.GameObject.Find ("VRcamera");
					newCameraGo.transform.GetComponent<UnityEngine.Camera> ().enabled = true;
					newCameraGo.transform.parent = UnityEngine.GameObject.Find ("ParentObj").transform;
				}
				// If "初始点" is missing, the camera stays where it is and no capture is triggered.
				if (UnityEngine.GameObject.Find ("ParentObj").transform.FindChild ("初始点")) {
					newCameraGo.transform.position = UnityEngine.GameObject.Find ("ParentObj").transform.FindChild ("初始点").position;
					newCameraGo.transform.localScale = Vector3.one;
					// An instantiated copy is named "VRcamera(Clone)"; renaming it lets the Find
					// call below locate it.
					newCameraGo.name = "VRcamera";
					Debug.Log (newCameraGo.transform.position);
				
					UnityEngine.GameObject.Find ("VRcamera").transform.GetComponent<CapturePanorama.CapturePanorama> ().captureKeyPressed = true;
				}

	}

   
    // Update is called once per frame
    void Update ()
    {
	
	}
}
