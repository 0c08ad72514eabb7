using UnityEngine;

/// <summary>
/// Friend panel logic holds no behaviour yet.
/// </summary>
public class FriendPanelLogic : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
