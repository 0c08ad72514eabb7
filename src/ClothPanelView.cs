/*
 * Binds the cloth panel's FairyGUI children, controllers and transitions to public fields once in
 * Awake, so other components can use them without looking them up by name. Every lookup goes
 * through _This from UIBaseView. Each array's preset length decides how many indexed children are
 * fetched, e.g. five buttons Btn_0 to Btn_4.
 */
using FairyGUI;
using UnityEngine;

public class ClothPanelView : UIBaseView
{

    public GButton _ReturnBtn;
    /// <summary>
    /// Awake fetches one child per slot, so each array length must match the number of indexed
    /// children in the package. A child that is not found leaves asButton or asTextField with
    /// nothing to convert.
    /// </summary>
    public GButton[] _Btn = new GButton[5];
    public Controller _SelectCon;
    public Transition _ShowIn;
    public GList _PartList;
    public GButton[] _PartBtn = new GButton[3];
    public GButton _SaveClothBtn;
    public Controller _SuitBtnGround;
    public GButton[] _SuitBtn = new GButton[3];
    public GObject _Background;
    public GTextField[] _SkillTxt = new GTextField[5];
    public Controller _ShowSkillTxt;
    public GButton _CheakSkill;

    private void Awake()
    {
        for (int i = 0; i < _Btn.Length; i++)
        {
            _Btn[i] = _This.GetChild("Btn_" + i).asButton;
        }
        for (int i = 0; i < _PartBtn.Length; i++)
        {
            _PartBtn[i] = _This.GetChild("PartBtn_" + i).asButton;
        }
        _ReturnBtn = _This.GetChild("ReturnButton").asButton;
        _SelectCon = _This.GetController("Select");
        _ShowIn = _This.GetTransition("ShowIn");
        _PartList = _This.GetChild("PartList").asList;
        _SaveClothBtn = _This.GetChild("SaveClothBtn").asButton;
        _SuitBtnGround = _This.GetController("SuitBtnGround");
        for (int i = 0; i < _SuitBtn.Length; i++)
        {
            _SuitBtn[i] = _This.GetChild("SuitBtn_" + i).asButton;
        }
        _Background = _This.GetChild("background");
        for (int i = 0; i < _SkillTxt.Length; i++)
        {
            _SkillTxt[i] = _This.GetChild("SkillTxt_" + i).asTextField;
        }
        _ShowSkillTxt = _This.GetController("ShowSkillTxt");
        _CheakSkill = _This.GetChild("CheakSkill").asButton;
    }
}
