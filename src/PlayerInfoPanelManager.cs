/*
 * Exposes the player info panel's setters to other code and forwards each one to
 * PlayerInfoPanelLogic with the matching widget from PlayerInfoPanelView, e.g. SetValue updates
 * the HP bar. Both components are taken from this GameObject in Awake.
 */
using UnityEngine;
using FairyGUI;

public class PlayerInfoPanelManager : MonoBehaviour
{
	//面板的视图类
	private PlayerInfoPanelView _View;
	//面板的逻辑类
	private PlayerInfoPanelLogic _Logic;

	private void Awake()
	{
		_View = GetComponent<PlayerInfoPanelView>();
		_Logic = GetComponent<PlayerInfoPanelLogic>();
	}
	public void SetColor(string type)
	{
		_Logic.SetColor(_View._HpColor, type);
	}

	public void SetPlayerID(string id)
	{
		_Logic.SetPlayerID(_View._PlayerID, id);
	}
	public void SetWeaponIcon(string weapon)
	{
		_Logic.SetWeaponIcon(_View._PlayerWeapon, weapon);
	}
	public void SetMaxValue(float maxvalue)
	{
		_Logic.SetMaxValue(_View._HP, maxvalue);
	}
	public void SetValue(float value)
	{
		_Logic.SetValue(_View._HP,value);
	}
}
