/*
 * Shows one tip message and then destroys its own GameObject two seconds later. Awake caches the
 * panel root, four labels and the ShowTip controller. Each Tip method writes the text into one
 * label, switches ShowTip to that label's page (center 0, game 1, up 2, down 3) and schedules the
 * destruction.
 */
using UnityEngine;
using FairyGUI;

/// <summary>
/// @ TipPanelManager
/// @ Function：控制提示界面
/// </summary>
public class TipPanelManager : MonoBehaviour {
    public GComponent _This;
    public GLabel _TipCenter;
    public GLabel _TipGame;
    public GLabel _TipUp;
    public GLabel _TipDown;
    public Controller _ShowTip;
    void Awake ()
    {
        _This = GetComponent<UIPanel>().ui;
        _TipCenter = _This.GetChild("TipText").asLabel;
        _TipGame = _This.GetChild("TipGameT").asLabel;
        _TipUp = _This.GetChild("TipUpText").asLabel;
        _TipDown = _This.GetChild("TipDown").asLabel;
        _ShowTip = _This.GetController("ShowTip");
    }

    public void TipCenter(string msg)
    {
        _TipCenter.title = msg;
        _ShowTip.selectedIndex = 0;
        Destroy(gameObject,2);
    }
    public void TipDown(string msg)
    {
        _TipDown.title = msg;
        _ShowTip.selectedIndex = 3;
        Destroy(gameObject, 2);
    }
    public void TipUp(string msg)
    {
        _TipUp.title = msg;
        _ShowTip.selectedIndex = 2;
        Destroy(gameObject, 2);
    }
    public void TipGame(string msg)
    {
        _TipGame.title = msg;
        // Turns off autoplay of the game label's "t0" transition before its page is shown.
        _TipGame.GetTransition("t0").autoPlay=false;
        _ShowTip.selectedIndex = 1;
        Destroy(gameObject, 2);
    }

}
