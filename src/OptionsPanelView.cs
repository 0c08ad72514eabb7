/*
 * Looks up the options panel's widgets, controller and transitions by name on _This during Awake.
 * They are ready before OptionsPanelManager's Start registers handlers on them.
 */
using UnityEngine;
using FairyGUI;
public class OptionsPanelView : UIBaseView {
    public GButton _QuitBattleButton;
    public GButton _QuitPanelButton;
    public GButton _NewBattleButton;
    public GButton _QuitGameBtn;
    public Controller _ShowOptionsCon;
    public Transition _ShowIn;
    public Transition _ShowOut;
    /// <summary>
    /// Labels and sliders are paired by index, so Slider0 goes with SliderVText0. The array length
    /// sets how many of each are looked up.
    /// </summary>
    public GTextField[] _SliderVText = new GTextField[3];
    public GSlider[] _VolumeSlider = new GSlider[3];

    private void Awake() {
        _QuitBattleButton = _This.GetChild("QuitBattleButton").asButton;
        _ShowOptionsCon = _This.GetController("ShowOptions");
        _QuitPanelButton = _This.GetChild("QuitPanelButton").asButton;
        _NewBattleButton = _This.GetChild("NewBattleButton").asButton;
        _ShowIn = _This.GetTransition("ShowIn");
        _ShowOut = _This.GetTransition("ShowOut");
        for (int i = 0; i < _VolumeSlider.Length; i++)
        {
            // The child names are built from the index, so the UI package must contain Slider0 to
            // Slider2.
            _VolumeSlider[i] = _This.GetChild("Slider"+i).asSlider;
        }
        for(int j = 0; j < _SliderVText.Length; j++)
        {
            _SliderVText[j] = _This.GetChild("SliderVText"+j).asTextField;
        }
        _QuitGameBtn = _This.GetChild("QuitGameBtn").asButton;
    }
}
