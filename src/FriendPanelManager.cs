/*
 * Caches the friend panel's view and logic components, which must sit on the same GameObject.
 */
using UnityEngine;

public class FriendPanelManager : MonoBehaviour {

    private FriendPanelView _View;
    private FriendPanelLogic _Logic;

	void Awake () {
        _View = GetComponent<FriendPanelView>();
        _Logic = GetComponent<FriendPanelLogic>();
	}
}
