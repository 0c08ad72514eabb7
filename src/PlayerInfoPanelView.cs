/*
 * Looks up the HP bar, the weapon icon loader and the ID text from the root component in Awake.
 * The colour loader is the HP bar's own child named "bar", so SetColor swaps the image of the bar
 * itself.
 */
using UnityEngine;
using FairyGUI;

/// <summary>
/// 玩家信息面板视图类
/// </summary>
public class PlayerInfoPanelView : UIBaseView {
	//玩家ID
	public GTextField _PlayerID;
	//武器Icon
	public GLoader _PlayerWeapon;
	//血条
	public GProgressBar _HP;
	//血条颜色
	public GLoader _HpColor;

	private void Awake()
	{
		_HP = _This.GetChild("HpPar").asProgress;
		_PlayerWeapon = _This.GetChild("PlayerWeapon").asLoader;
		_PlayerID = _This.GetChild("PlayerID").asTextField;
		_HpColor = _HP.GetChild("bar").asLoader;
	}
}
