/*
 * Holds the scene's cameras and handles global keyboard shortcuts. Awake publishes the
 * inspector-assigned top and forward cameras, this object and the object named "Camera" through
 * static fields, so other scripts can reach them without a reference. Update toggles F4 between
 * fullscreen and a window sized from the primary monitor. Shift with R, E or T switches the edit
 * tool, and Space resets the active camera. The tool and camera shortcuts are ignored while the
 * pointer is over UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class lightCamera : MonoBehaviour {
    public GameObject top_camera;
    public GameObject forward_camera;
    public static GameObject dengguang;
    public static GameObject tc;
    public static GameObject fc;
    public static GameObject FPSc;
    public static GameObject oc; //obj相机
    public static GameObject tl; //挂载prefab过后的obj
    public static bool IsTopCamera;
    public static bool CameraRun; //镜头是否移动
    public static Vector3 ca_vec;
    public static Vector3 ca_endvec;
    public static float ca_size;
    public static float ca_endsize;
    public static float t;
    public static bool look_face;

    /// <summary>
    /// When is_windows is true, the next F4 press leaves windowed mode. It starts false, so the
    /// first F4 switches to fullscreen at the current resolution.
    /// </summary>
    public static bool is_windows;

    public static lightCamera Instance = null;

    /// <summary>
    /// The statics are filled in Awake, so they are set before any Start method reads them.
    /// </summary>
    void Awake()
    {
        Instance = this.GetComponent<lightCamera>();
        tc = top_camera;
        fc = forward_camera;
        dengguang = this.gameObject;
        FPSc = GameObject.Find("Camera");
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F4)) {
            if (is_windows) {
                // The window height is 0.8 of the monitor's width when height/width exceeds 2,
                // otherwise 0.8 of its height, and the width is 1.92 times that. Both ratios use
                // integer division, so on a 1920x1080 monitor neither test passes and the window
                // is (int)(1080*1.92*0.8) = 1658 by 864.
                float num = 1.92f;
                if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width > 2) {
                    Screen.SetResolution((int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * num * 0.8f), (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * 0.8f), false);

                } else if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height > 2) {
                    Screen.SetResolution((int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * num * 0.8f), (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * 0.8f), false);

                } else {
                    Screen.SetResolution((int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * num * 0.8f), (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * 0.8f), false);

                }
                is_windows = false;
            } else {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
                is_windows = true;
            }
        }
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
            // Each tool shortcut needs Shift held while the letter is pressed this frame.
            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R)) {
                // The chosen tool's button in SceneUI's list becomes non-interactable and every
                // other button is enabled, then the matching Sample tool is activated. The E and T
                // shortcuts below follow the same pattern.
                foreach (GameObject go in SceneUI.Instance.butList) {
                    if (go.name != "Rotation_op") {
                        go.GetComponent<Button>().interactable = true;
                    } else {
                        go.GetComponent<Button>().interactable = false;
                    }
                }
                Sample.Rotation_op.active();
            }
            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.E)) {
                foreach (GameObject go in SceneUI.Instance.butList) {
                    if (go.name != "Move_op") {
                        go.GetComponent<Button>().interactable = true;
                    } else {
                        go.GetComponent<Button>().interactable = false;
                    }
                }
                Sample.Move_op.active();
            }
            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.T)) {
                foreach (GameObject go in SceneUI.Instance.butList) {
                    if (go.name != "Scale_op") {
                        go.GetComponent<Button>().interactable = true;
                    } else {
                        go.GetComponent<Button>().interactable = false;
                    }
                }
                Sample.Scale_op.active();
            }
        }


        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
            if (Input.GetKeyDown(KeyCode.Space)) {
                // Space resets whichever camera is in use: the top camera goes back to (0,20,0);
                // otherwise the forward camera's transform, target and distance are set to fixed
                // values.
                if (IsTopCamera) {
                    tc.transform.position = new Vector3(0, 20, 0);
                } else {
                    fc.transform.GetComponent<forwardCamera>().pattern = true;
                    fc.transform.position = new Vector3(5.488988e-07f, 2.532033f, 6.278671f);
                    fc.transform.rotation = Quaternion.Euler(21.963f, 0, 0);
                    fc.transform.GetComponent<forwardCamera>().target.position = Vector3.zero;
                    fc.transform.GetComponent<forwardCamera>().target.localRotation = Quaternion.identity;
                    fc.transform.GetComponent<forwardCamera>().distance = 6.77f;
                    // chushihua is called last, after pattern, target and distance have all been
                    // set.
                    fc.transform.GetComponent<forwardCamera>().chushihua();

                }

            }
        }
    }


    public static void yidong() {
    }
}
