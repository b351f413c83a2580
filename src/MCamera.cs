/*
 * Keeps a light gizmo's child objects turned to follow whichever of two cameras is active. Start
 * takes the top and forward cameras from the lightCamera component on the "Directional light"
 * object and creates a hidden sphere. Update then looks up named children until they appear and
 * gives the three light objects the sphere's mesh once. It also opens the main light panel if it
 * is absent and copies the active camera's rotation onto the visible light objects.
 */
using UnityEngine;
using UnityEngine.UI;
public class MCamera : MonoBehaviour
{
   public   Camera m_Camera;
   public Camera f_Camera;
    public GameObject DirectionalLight;
    public GameObject PointLight;
    public GameObject SpotLight;
    public GameObject Directional;
    public GameObject Spot;
    public GameObject Point;
    /// <summary>
    /// Offset applied after the camera rotation; Normal is Vector3.up, so FromToRotation(up, up) is
    /// the identity and the lights take the camera rotation unchanged.
    /// </summary>
    Quaternion direction;
    public GameObject LightObj;

    private Vector3 Normal = Vector3.up;
    /// <summary>
    /// Stays -1 until the one-time setup below runs, then 1, so meshes and the panel are handled
    /// only on the first frame all four children exist.
    /// </summary>
    int once = -1;
    public GameObject go;
    // Use this for initialization
    void Start()
    {
        // Kept inactive so it never renders; it only supplies a sphere mesh for the light objects.
        go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        go.SetActive(false);
        direction = Quaternion.FromToRotation(Vector3.up, Normal);
        m_Camera = GameObject.Find("Directional light").GetComponent<lightCamera>().top_camera.GetComponent<Camera>();
        f_Camera = GameObject.Find("Directional light").GetComponent<lightCamera>().forward_camera.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Directional == null)
        {
            // The three are assigned only when all are present, and the angles in the else branch
            // start on the frame after they are found.
            if (transform.Find("Directional") != null && transform.Find("Spot") != null && transform.Find("Point") != null)
            {
                Directional = transform.Find("Directional").gameObject;
                Spot = transform.Find("Spot").gameObject;
                Point = transform.Find("Point").gameObject;
            }
        }
        else
        {
            Directional.transform.localEulerAngles = new Vector3(0, -90, 0);
            Spot.transform.localEulerAngles = new Vector3(0, 0, 0);
            Point.transform.localEulerAngles = new Vector3(0, -90, 0);
        }
        #region 初始化
        // Each lookup repeats every frame while its field is null, so children added later are
        // still picked up.
        if (DirectionalLight == null)
        {
  
           DirectionalLight = transform.Find("DirectionalLight") != null ? transform.Find("DirectionalLight").gameObject : null;
        }
        if (PointLight == null)
        {

            PointLight = transform.Find("PointLight") != null ? transform.Find("PointLight").gameObject : null;
        }
        if (SpotLight == null)
        {

            SpotLight = transform.Find("SpotLight") != null ? transform.Find("SpotLight").gameObject : null;
        }
        if (LightObj == null)
        {

            LightObj = transform.Find("LightObj") != null ? transform.Find("LightObj").gameObject : null;
        }
        if (SpotLight && PointLight && DirectionalLight && LightObj)
        {
            if (once == -1)
            {
                once = 1;
                // A MeshFilter is added only where none exists, so a mesh already set on the
                // object is kept.
                if (!DirectionalLight.GetComponent<MeshFilter>()) DirectionalLight.AddComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
                if (!PointLight.GetComponent<MeshFilter>()) PointLight.AddComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
                if (!SpotLight.GetComponent<MeshFilter>()) SpotLight.AddComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
                // The panel is requested only if the attribute grid has no child named
                // MainLightUI, and it is then given this object.
                GameObject attrGrid = GameObject.Find("Canvas").transform.FindChild("AttributeUI/Mask/Grid").gameObject;
                if (null == attrGrid.transform.Find("MainLightUI"))
                {
                    GetAssetBundle.Instance.GetName("MainLightUI");
                    MainLightUI.Instance.SetOBJ(this.gameObject);
                }
            }
        }
        #endregion
        if (m_Camera.gameObject.activeSelf)
        {
            if (DirectionalLight && DirectionalLight.activeSelf) DirectionalLight.transform.rotation = m_Camera.transform.rotation * direction;
            if (PointLight && PointLight.activeSelf) PointLight.transform.rotation = m_Camera.transform.rotation * direction;
            if (SpotLight && SpotLight.activeSelf) SpotLight.transform.rotation = m_Camera.transform.rotation * direction;
        

        }
        // Runs after the top camera block, so when both cameras are active the forward camera's
        // rotation is the one left on the lights.
        if (f_Camera.gameObject.activeSelf)
        {
            if (DirectionalLight && DirectionalLight.activeSelf) DirectionalLight.transform.rotation = f_Camera.transform.rotation * direction;
            if (PointLight && PointLight.activeSelf) PointLight.transform.rotation = f_Camera.transform.rotation * direction;
            if (SpotLight && SpotLight.activeSelf) SpotLight.transform.rotation = f_Camera.transform.rotation * direction;
            

        }
    }
    void OnGUI()
    {
     
    }
}
