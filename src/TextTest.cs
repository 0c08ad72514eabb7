using UnityEngine;


public class TextTest : MonoBehaviour {

    private float shake;
    SkinnedMeshRenderer skinRenderer;



    // Use this for initialization
    void Start () {

        skinRenderer = this.gameObject.GetComponent<SkinnedMeshRenderer>();
    }
	
	// Update is called once per frame
	void Update () {

        // Time keeps accumulating, so the renderer is hidden for the first half of each second and
        // shown for the second half.
        shake = shake + Time.deltaTime;
        if ((shake % 1) > 0.5f)
        {
            skinRenderer.enabled = true;
        }
        else
        {
            skinRenderer.enabled = false;
        }
	}
}
