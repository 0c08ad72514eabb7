using UnityEngine;
using FairyGUI;

/// <summary>
/// 玩家信息面板的逻辑类
/// </summary>
public class PlayerInfoPanelLogic : MonoBehaviour
{
	/// <summary>
	/// 设置玩家血条颜色
	/// </summary>
	/// <param name="gLoader"></param>
	/// <param name="type"></param>
	public void SetColor(GLoader gLoader,string type)
	{
		gLoader.url = "ui://PlayerGameInfo/" + type;
	}

	/// <summary>
	/// 设置玩家ID
	/// </summary>
	/// <param name="gTextField"></param>
	/// <param name="id"></param>
	public void SetPlayerID(GTextField gTextField,string id)
	{
		gTextField.text = id;
	}

	/// <summary>
	/// 设置武器图片
	/// </summary>
	/// <param name="gLoader"></param>
	/// <param name="weapon"></param>
	public void SetWeaponIcon(GLoader gLoader,string weapon)
	{
		gLoader.url = "Textures/WeaponIcon/" + weapon;
	}

	/// <summary>
	/// 设置进度条的最大值
	/// </summary>
	/// <param name="gProgressBar"></param>
	/// <param name="maxvalue"></param>
	public void SetMaxValue(GProgressBar gProgressBar, float maxvalue)
	{
		gProgressBar.max = maxvalue;
		// Also refills the bar, so any call shows full health at the new maximum.
		gProgressBar.value = maxvalue;
	}

	/// <summary>
	/// 设置进度条的值
	/// </summary>
	/// <param name="gProgressBar"></param>
	/// <param name="value"></param>
	public void SetValue(GProgressBar gProgressBar,float value)
	{
		gProgressBar.value = value;
	}
}
