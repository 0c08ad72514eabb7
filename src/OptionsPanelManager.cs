/*
 * Connects the options view's buttons and sliders to the logic component. Both are fetched from
 * the same GameObject in Awake, so Start can register handlers. Every handler except the slider
 * one plays a click sound first. It also lets other code read and reset the leave flag.
 */
using UnityEngine;
using FairyGUI;
public class OptionsPanelManager : MonoBehaviour {
    private OptionsPanelView _View;
    private OptionPanelLogic _Logic;
    private void Awake() {
        _View = GetComponent<OptionsPanelView>();
        _Logic = GetComponent<OptionPanelLogic>();
    }
    private void Start() {
        _View._QuitBattleButton.onClick.Add(OnQuitBattleClick);
        _View._QuitPanelButton.onClick.Add(QuitOptionsPanel);
        _View._NewBattleButton.onClick.Add(OnLeaveNewFirght);
        for (int i = 0; i < _View._VolumeSlider.Length; i++)
        {
            // The copy gives each lambda its own index. If i were captured instead, every slider
            // would see i's final value, 3.
            int j = i;
            _View._VolumeSlider[i].onChanged.Add(()=>{OnChangeSlider(j);});
        }
        _View._QuitGameBtn.onClick.Add(OnClickQuitGameBtn);
    }
    public void OnQuitBattleClick()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        // The panel is closed without animation before the leave request, because the scene may
        // change.
        _Logic.QuitOptionsPanel(_View._ShowOptionsCon);
        _Logic.OnQuitBattleClick();
    }
    public void OnLeaveNewFirght()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.QuitOptionsPanel(_View._ShowOptionsCon);
        _Logic.OnLeaveNewFirght();
    }
    public void ShowOptionsPanel(int index)
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.ShowOptionsPanel(_View._ShowOptionsCon,index);
    }
    public void QuitOptionsPanel()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        // The close button uses the animated overload with the ShowOut transition.
        _Logic.QuitOptionsPanel(_View._ShowOut,_View._ShowOptionsCon);
    }
    public void OnChangeSlider(int index)
    {
        // The same index picks the slider, its label and the volume channel.
        _Logic.OnChangeSlider(_View._VolumeSlider[index],index,_View._SliderVText[index]);
    }
    public void OnClickQuitGameBtn()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        Application.Quit();
    }
    public bool IsLeaveFirght()
    {
        return _Logic._IsLeaveF;
    }

    public void SetIsLeaveFirght(bool istrue)
    {
        _Logic._IsLeaveF = istrue;
    }
}
