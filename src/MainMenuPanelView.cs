/*
 * Looks up the main menu's buttons, mode list, controllers, transitions and text fields by name in
 * Awake. It exposes them as public fields for MainMenuPanelManager and MainMenuPanelLogic.
 * _MainBtn's length of 5 sets how many Btn_ children are fetched, which matches the five cases in
 * the manager's button switch.
 */
using FairyGUI;
using UnityEngine;

public class MainMenuPanelView : UIBaseView
{


    public GButton[] _MainBtn = new GButton[5];
    public Controller _Select;
    public GList _ModeList;
    public Transition _ShowIn;
    public Transition _ShowOut;
    /// <summary>
    /// 是否显示昵称控制器
    /// </summary>
    public Controller _ShowIntitle;
    /// <summary>
    /// 取消昵称按钮
    /// </summary>
    public GButton _IntitleBtn;
    /// <summary>
    /// 用户文本框
    /// </summary>
    public GTextField _UserName;
    /// <summary>
    /// 昵称文本框
    /// </summary>
    public GTextInput _IntitleTxt;
    /// <summary>
    /// 金钱
    /// </summary>
    public GTextField _MoneyTxt;
    public GObject _BackGround;

    private void Awake()
    {
        for (int i = 0; i < _MainBtn.Length; i++)
        {
            _MainBtn[i] = _This.GetChild("Btn_" + i).asButton;
        }
        _Select = _This.GetController("Select");
        _ModeList = _This.GetChild("ModeList").asList;
        _ShowIn = _This.GetTransition("ShowIn");
        _ShowOut = _This.GetTransition("ShowOut");
        _UserName = _This.GetChild("UserName").asTextField;
        _IntitleBtn = _This.GetChild("IntitleBtn").asButton;
        // The logic reads this input on submit, and _UserName shows the name once the server
        // accepts it.
        _IntitleTxt = _This.GetChild("IntitleTxt").asTextInput;
        _ShowIntitle = _This.GetController("ShowIntitle");
        // The child is named Money. The manager's Update checks this field for null before writing
        // to it.
        _MoneyTxt= _This.GetChild("Money").asTextField;
        _BackGround = _This.GetChild("BackGround");
    }
}
