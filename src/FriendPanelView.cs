/*
 * Friend panel view that relies only on what UIBaseView provides.
 */
using UnityEngine;

public class FriendPanelView : UIBaseView {
	void Awake () {
		
	}
}
