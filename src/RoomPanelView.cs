/*
 * Looks up every widget and controller of the room screen by name from _This in Awake and stores
 * them in public fields that RoomPanelManager reads. Most come straight from _This. The start and
 * quit-three buttons, the name texts and the ShowTeamNumber controller come from the nested "Room"
 * component. The pay button, cancel button and price text come from the nested "SurePay"
 * component. Array sizes fix how many children are looked up: seven part buttons, three of each
 * name text, four level buttons and three radio buttons.
 */
using UnityEngine;
using FairyGUI;

/// <summary>
/// @ RoomPanelView: 继承UIBaseView
/// @ Description：管理房间界面所有的Controller和组件
/// @ Param:
/// _PrepareBtn-准备按钮
/// _BtnLastWeapon-加载上一个武器的资源按钮
/// _BtnNextWeapon-加载下一个武器的资源按钮
/// _QuitRoomBtn-退出房间按钮
/// _QuitRoomThreeBtn-第三人称视角退出房间按钮
/// _PartNextBtn[7]-各个部位的下一步按钮
/// _StartGameBtn-开始游戏按钮
/// _BackGround-背景
/// _StandImage-人物图片
/// _Team-展示队友的界面
/// _OwnNameText[3]-展示自己的名字
/// _OtherNameText[3]-展示其他队友名字
/// _ShowCon [Controller]-显示各个部位的Controller
/// _ShowTeamCon [Controller]-显示队伍的Controller
/// _WeaponList [List]-武器列表
/// _PartList [List]-部位列表
/// _StartGameBtn-开始游戏按钮
/// _LevelBtn[4]-显示技能的按钮
/// _LevelT-显示技能的组件
/// _ShowSkillTextCon [Controller]-显示技能的Controller
/// _ToMainMenuBtn-返回主界面按钮
/// _ShowWeaponCon [Controller]-显示武器的Controller
/// _ShowTeamNumberCon [Controller]-显示队伍ID的Controller
/// _ShowModelFriendCon [Controller] -显示组队的Controller
/// _ShowPiPei [Controller]-显示匹配按钮
/// _ThreeValueLab-显示数值
/// _RankBtn-展示排行榜的按钮
/// _RankList [List]-排行榜
/// _ShowRank [Controller]-展示排行榜
/// -CurrentItem-展示购物车金币
/// -SurePayCom-支付确认界面
/// -PayBtn-确认购买金币按钮
/// -ShowSurePay [Controller]-展示确认按钮
/// -CanelPayBtn-取消购买金币按钮
/// -PayTxt-支付价格
/// -RadioBtn[3]-选择皮肤套装的按钮
/// -ButtonGroup [Controller]-选择按钮的组
/// </summary>
public class RoomPanelView : UIBaseView {
    public GButton _PrepareBtn;
	public GButton _BtnLastWeapon;
	public GButton _BtnNextWeapon;
	public GButton _QuitRoomBtn;
    public GButton _QuitRoomThreeBtn;
	/// <summary>
	/// Length 7 sets both the "PartBtn_0" to "PartBtn_6" lookups and the number of part click
	/// handlers.
	/// </summary>
	public GButton[] _PartNextBtn = new GButton[7];
	public GButton _StartGameBtn;
	public GObject _BackGround;
	public GObject _StandImage;

	public GComponent _Team;
	/// <summary>
	/// HandleMsg indexes these arrays directly, so message slots outside 0 to 2 do not fit.
	/// </summary>
	public GTextField[] _OwnNameText = new GTextField[3];
	public GTextField[] _OtherNameText = new GTextField[3];

	public Controller _ShowCon;
	public Controller _ShowTeamCon;
	public GList _WeaponList;
	public GList _PartList;

	public GButton[] _LevelBtn = new GButton[4];
	public GTextField _LevelT;
	public Controller _ShowSkillTextCon;

	public GButton _ToMainMenuBtn;
	public Controller _ShowWeaponCon;
	public Controller _ShowTeamNumberCon;
	public Controller _ShowModelFriendCon;
	public Controller _ShowPiPei;
	public GLabel _ThreeValueLab;
	public GButton _RankBtn;
	public GList _RankList;
	public Controller _ShowRank;
	public GLabel _CurrentItem;
	public GComponent _SurePayCom;
	public GButton _PayBtn;
	public Controller _ShowSurePay;
	public GButton _CanelPayBtn;
	public GTextField _PayTxt;
	public GButton[] _RadioBtn = new GButton[3];
	public Controller _ButtonGroup;
	/// <summary>
	/// Must run before RoomPanelManager.Start, which adds handlers to these fields and would fail
	/// on unassigned ones.
	/// </summary>
	public void Awake()
	{
		for (int i = 0; i < _PartNextBtn.Length; i++)
		{
			_PartNextBtn[i] = _This.GetChild("PartBtn_" + i).asButton;
		}
		_PrepareBtn = _This.GetChild("PrepareBtn").asButton;
		_BtnLastWeapon = _This.GetChild("WeaponLastBtn").asButton;
		_BtnNextWeapon = _This.GetChild("WeaponNextBtn").asButton;
		// _Team has to be set here because the next two lookups, and the name and team number
		// lookups below, search inside it.
		_Team = _This.GetChild("Room").asCom;
		_StartGameBtn = _Team.GetChild("StratButton").asButton;
        _QuitRoomThreeBtn = _Team.GetChild("QuitRoomButton").asButton;
        _QuitRoomBtn = _This.GetChild("QuitRoomButton").asButton;

		// These loops hard-code 3, matching both name array sizes.
		for (int i = 0; i < 3; i++) {
			_OwnNameText[i] = _Team.GetChild("MyName" + i).asTextField;
		}
		for (int i = 0; i < 3; i++) {
			_OtherNameText[i] = _Team.asCom.GetChild("OtherName" + i).asTextField;
		}
		_ShowTeamCon = _This.GetController("ShowTeam");

		_WeaponList = _This.GetChild("WeaponList").asList;
		_PartList = _This.GetChild("PartList").asList;
		_ShowCon = _This.GetController("Show");
		_ShowSkillTextCon = _This.GetController("ShowSkillText");

		_LevelT = _This.GetChild("LevelT").asTextField;
		for (int i = 0; i < _LevelBtn.Length; i++) {
			// Child names are one-based: index 0 looks up "LevelBtn1" and index 3 looks up
			// "LevelBtn4".
			_LevelBtn[i] = _This.GetChild("LevelBtn" + (i + 1)).asButton;
		}
		_ToMainMenuBtn = _This.GetChild("ReturnButton").asButton;
		_ShowWeaponCon = _This.GetController("ShowWeapon");
		// Taken from the Room component, unlike the other controllers.
		_ShowTeamNumberCon = _Team.GetController("ShowTeamNumber");
		_ShowModelFriendCon = _This.GetController("ShowModelFriend");
		_ShowPiPei = _This.GetController("ShowPiPei");
		_ThreeValueLab = _This.GetChild("ThreeValue").asLabel;
		_RankBtn = _This.GetChild("RankBtn").asButton;
		_RankList = _This.GetChild("RankList").asList;
		_ShowRank = _This.GetController("ShowRank");
		_CurrentItem = _This.GetChild("CurrentItem").asLabel;
		// Set before the pay, cancel and price lookups, which search inside this component.
		_SurePayCom = _This.GetChild("SurePay").asCom;
		_ShowSurePay = _This.GetController("ShowSurePay");
		_PayBtn = _SurePayCom.GetChild("PayBtn").asButton;
		_CanelPayBtn = _SurePayCom.GetChild("CanelPayBtn").asButton;
		_PayTxt = _SurePayCom.GetChild("PayTxt").asTextField;
		for (int i = 0; i < _RadioBtn.Length; i++) {
			_RadioBtn[i] = _This.GetChild("RadioBtn_" + i).asButton;
		}
		_ButtonGroup = _This.GetController("ButtonGroup");
		_BackGround = _This.GetChild("BackGround");
		_StandImage = _This.GetChild("StandImage");


	}
}
