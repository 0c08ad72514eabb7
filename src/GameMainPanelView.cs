/*
 * Looks up the battle screen's FairyGUI children, controllers and transition by name under _This
 * once, in Awake. It stores them in public fields that the logic and manager use. The name strings
 * must match those in the UI package, and the array lengths set how many heads and labels are
 * fetched.
 */
using FairyGUI;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameMainPanelView : UIBaseView
{
    public GButton _OptionsButton;          //选项按键
    public GButton _CancelButton;           //取消选项按键
    /// <summary>
    /// The "button" controller of CancelButton. The logic treats its page 2 as cancelling the super
    /// skill.
    /// </summary>
    public Controller _CancelConButton;
    public GButton _SuperSkillButton;       //超级技按键图片
    public Controller _SuperSkillConButton; //超级技图片按键
    public GButton _ItemButton;             //道具按键
    /// <summary>
    /// Two friend head buttons, FH_0 and FH_1. ReturnHeadIndex builds its result from the same
    /// names.
    /// </summary>
    public GButton[] _FriendHBtn = new GButton[2];        //友方头像
    /// <summary>
    /// Three enemy head buttons, EH_0 to EH_2.
    /// </summary>
    public GButton[] _EnemyHBtn = new GButton[3];         //敌方头像
    public GButton _DashBtn;                //蹲坐按钮
    public GButton _LookAdvBtn;

    public GLoader _CoolingLoader;          //超级技图片锁CD
    public GTextField _HpText;              //当前玩家血量

    public GTextField _CoolingText;         //超级子弹CD文档

    public Controller _CoolingCon;          //超级子弹图片锁Controller
    public Controller _CtrlNewRecord;       //最新纪录
    public Controller _ShowCancelCon;       //Controller释放完技能消失
    public Controller _ShowResultCon;       //Controller结果
    public Controller _ShowFriendCon;       //Controller显示友方
    public Controller _CtrlBg;              //显示不同背景
    public Controller _CtrlTime;

    public GObject _ResultBG;               //结果背景

    public GTextField _CoinTxt;
    public Controller _ShowVS;
    public Controller _ShowAdvCon;
    public Transition _InAndOut;

    public GTextField _TextTimer;           //右上角时间显示
    public GTextField _TextOtherTime;       //显示其他人的时间

    public GTextField _TxtBulletNum;        //结果面板子弹命中数
    public GTextField _TxtItemNum;          //结果面板道具使用次数

    public GButton _ComeAgainBtn;           //再次战斗按钮
    public GButton _BackMenuBtn;            //返回按钮

    public Controller _CtrlShowAgainBtn;

    public GTextField _TxtOwnWin;
    public GTextField _TxtOtherWin;
    public GTextField _TxtCoin;             //结算界面显示金币
    public GTextField _TxtScore;            //结算界面显示总分

    /// <summary>
    /// Friend0 to Friend2 and Enemy0 to Enemy2. In 3v3, friend slot 0 is the local player.
    /// </summary>
    public GLabel[] _FriendLab = new GLabel[3];
    public GLabel[] _EnemyLab = new GLabel[3];

    private void Awake()
    {
        _OptionsButton = _This.GetChild("OptionsButton").asButton;
        _CancelButton = _This.GetChild("CancelButton").asButton;
        // Read from _CancelButton, so it must follow that assignment.
        _CancelConButton = _CancelButton.GetController("button");

        _CtrlNewRecord = _This.GetController("ctrlNewRecord");

        _ShowFriendCon = _This.GetController("ShowFriend");
        _TextTimer = _This.GetChild("ownTime").asTextField;
        _TextOtherTime = _This.GetChild("otherTime").asTextField;
        _CtrlTime = _This.GetController("CtrlTime");

        for (var i = 0; i < _FriendHBtn.Length; i++)
            _FriendHBtn[i] = _This.GetChild("FH_" + i).asButton;

        for (var i = 0; i < _EnemyHBtn.Length; i++)
            _EnemyHBtn[i] = _This.GetChild("EH_" + i).asButton;
        
        _TxtOwnWin = _This.GetChild("txtOwnWin").asTextField;
        _TxtOtherWin = _This.GetChild("txtOtherWin").asTextField;

        _SuperSkillButton = _This.GetChild("SuperBulletButton").asButton;
        _CoolingLoader = _This.GetChild("CoolingLoader").asLoader;

        _ItemButton = _This.GetChild("ItemButton").asButton;

        _HpText = _This.GetChild("Hp").asTextField;

        _CoolingCon = _This.GetController("Cooling");

        _CoolingText = _This.GetChild("CoolingText").asTextField;

        _ShowCancelCon = _This.GetController("ShowCancel");
        // Read from the super-skill button, so it must follow that assignment.
        _SuperSkillConButton = _SuperSkillButton.GetController("button");

        _ShowResultCon = _This.GetController("ShowResult");

        _ResultBG = _This.GetChild("ResultBG");

        _DashBtn = _This.GetChild("DashBtn").asButton;

        _CtrlBg = _This.GetController("CtrlBg");

        _CtrlShowAgainBtn = _This.GetController("ctrlComeAgain");

        _ComeAgainBtn = _This.GetChild("againBtn").asButton;
        _BackMenuBtn = _This.GetChild("backMenuBtn").asButton;

        _TxtBulletNum = _This.GetChild("txtBulletNum").asTextField;
        _TxtItemNum = _This.GetChild("txtItemNum").asTextField;

        _ShowVS = _This.GetController("ShowVS");
        // The VS intro transition that StartVS plays.
        _InAndOut = _This.GetTransition("InThenOut");

        _TxtCoin = _This.GetChild("txtCoin").asTextField;
        _TxtScore = _This.GetChild("txtScore").asTextField;

        // Label i is found by its child name followed by the index.
        for (var i = 0; i < _FriendLab.Length; i++)
            _FriendLab[i] = _This.GetChild("Friend" + i).asLabel;
        for (var i = 0; i < _EnemyLab.Length; i++)
            _EnemyLab[i] = _This.GetChild("Enemy" + i).asLabel;
        _CoinTxt = _This.GetChild("CoinTxt").asTextField;
        _LookAdvBtn = _This.GetChild("LookAdvBtn").asButton;
        _ShowAdvCon = _This.GetController("ShowAdver");
    }
}
