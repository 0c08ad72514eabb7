using UnityEngine;

public class ItemRotate : MonoBehaviour {
    public float _Speed;
	
	// Update is called once per frame
	void Update () {
        // _Speed is degrees per frame, not per second, so the spin rate follows the frame rate.
        transform.localEulerAngles += new Vector3(0, _Speed, 0);
    }
}
