/// <summary>
/// StorePanelLogic只负责逻辑,不负责UI显示
/// StorePanelView只负责UI元素,不负责逻辑
/// </summary>
using FairyGUI;
/// <summary>
/// Holds references to the panel's FairyGUI children and controllers, looked up by name in Awake,
/// so the logic and manager use them without searching again.
/// </summary>
public class StorePanelView : UIBaseView
{
    public GComponent _SurePayCom;
    public GButton _ReturnBtn;
    public GButton _BuyBtn;
    public GButton _AllBuyBtn;
    public GButton _PayBtn;
    public GButton _CanelPayBtn;
    public GLabel _SelectItem;
    public GTextField _MoneyTxt;
    public GTextField _PayTxt;
    /// <summary>
    /// Seven part buttons, PartBtn_0 to PartBtn_6, one per store page.
    /// </summary>
    public GButton[] _PartBtn =new GButton[7];
    public Controller _ShowToPayCon;
    public Controller _ShowSkillTxt;
    /// <summary>
    /// Five skill text fields, SkillTxt_0 to SkillTxt_4, filled with the selected weapon's skill
    /// descriptions.
    /// </summary>
    public GTextField[] _SkillTxt =new GTextField[5];
    public GList _StoreList;
    public GObject _BackGround;
    private void Awake()
    {
        _SurePayCom = _This.GetChild("SurePayCom").asCom;
        _ReturnBtn = _This.GetChild("ReturnBtn").asButton;
        _MoneyTxt = _This.GetChild("MoneyTxt").asTextField;
        _StoreList = _This.GetChild("StoreList").asList;
        for (int i = 0; i < _PartBtn.Length; i++)
        {
            _PartBtn[i] = _This.GetChild("PartBtn_" + i).asButton;
        }

        _BuyBtn = _This.GetChild("BuyBtn").asButton;
        _AllBuyBtn = _This.GetChild("AllBuyBtn").asButton;
        _SelectItem = _This.GetChild("SelectItem").asLabel;
        // Pay, cancel and the total text live inside SurePayCom, so it must be looked up first.
        _PayBtn = _SurePayCom.GetChild("PayBtn").asButton;
        _CanelPayBtn = _SurePayCom.GetChild("CanelPayBtn").asButton;
        _PayTxt = _SurePayCom.GetChild("PayTxt").asTextField;
        _ShowToPayCon = _This.GetController("ShowToPay");
        for (int i = 0; i < _SkillTxt.Length; i++)
        {
            _SkillTxt[i] = _This.GetChild("SkillTxt_" + i).asTextField;
        }
        _ShowSkillTxt = _This.GetController("ShowSkillTxt");
        _BackGround = _This.GetChild("BackGround");
    }
}
