/*
 * On each physics step, pins this mesh to its parent's origin and scales it to the aspect ratio of
 * its first material's texture.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class IdentifyScript : MonoBehaviour {

    Texture texture;

    // Use this for initialization
    void Start () {
    }

	// Update is called once per frame
	void Update () {
        
	}

    void FixedUpdate () {
        texture = GetComponent<MeshRenderer>().materials[0].mainTexture; //获取texture资源
        gameObject.transform.localPosition = Vector3.zero; 
        gameObject.transform.localEulerAngles = Vector3.zero;
        if(texture != null) {
            // The longer side is fixed at 0.256 and the shorter one is scaled to match: a 512x256
            // texture gives x 0.256 and z 0.001*256*(256/512) = 0.128. A square texture takes the
            // else branch and also gets 0.256. Without a texture the scale is left unchanged.
            if(texture.width > texture.height) {
                gameObject.transform.localScale = new Vector3(0.256f, 0.1f, 0.001f * texture.height * (256.0f / texture.width));
            } else {
                gameObject.transform.localScale = new Vector3(0.001f * texture.width * (256.0f / texture.height), 0.1f, 0.256f);
            }
        }

    }

}
