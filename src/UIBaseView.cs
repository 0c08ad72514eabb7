/*
 * Exposes the FairyGUI root component of the UIPanel on the same GameObject, read on each access.
 */
using UnityEngine;
using FairyGUI;

/// <summary>
/// UI界面的基础类
/// </summary>
public class UIBaseView : MonoBehaviour {
    
    GComponent _this;
    public GComponent _This {
        get { return this.GetComponent<UIPanel>().ui; }
        set { _this = value; }
    }
}
