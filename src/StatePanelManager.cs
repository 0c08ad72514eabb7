/*
 * Shows one timed status icon with a countdown in seconds. Awake registers it with the player's
 * state list outside the new-player scene and starts ShowIE. ShowIE waits until SetType passes
 * isfinish as true, then lowers _KeepTime once a second, updating the title, until it is 0 or
 * below. At that point it unregisters the icon and destroys the object. ReSetKeeptime can replace
 * the remaining time at any point and destroys the object at once when given 0 or less.
 */
using FairyGUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatePanelManager : MonoBehaviour
{
	public string _BuffType;
	public float _KeepTime;
	public GComponent _This;
	private GLoader _Icon;
	private GTextField _Title;

	private bool _IsFinish;

	private void Awake()
	{
		_This = GetComponent<UIPanel>().ui;
		_Icon = _This.GetChild("icon").asLoader;
		_Title = _This.GetChild("title").asTextField;

		if (GameMag.SelectScene() != GameMag._NewPlayerScene)
		{
			GameMag._Instant._RoleObj.GetComponent<Player>().AddStateList(this);
		}
		StartCoroutine(ShowIE());
	}
	public void SetType(string type, float keeptime,bool isfinish)
	{
		_BuffType = type;
		_KeepTime = keeptime;
		_IsFinish = isfinish;
		// The icon path uses the type text before the first '_', e.g. "Speed_2" loads
		// Textures/Speed.
		_Icon.url = "Textures/" + _BuffType.Split('_')[0];
		_Title.text = _KeepTime.ToString();
		// A keep time of -1 hides the number; ShowIE then skips the countdown loop because -1 is
		// not above 0.
		if (_KeepTime == -1)
		{
			_Title.text = string.Empty;
		}
	}
	public void ReSetKeeptime(float keeptime)
	{
		_KeepTime = keeptime;
		_Title.text = _KeepTime.ToString();
		if (_KeepTime <= 0)
		{
			if (GameMag.SelectScene() != GameMag._NewPlayerScene)
			{
				GameMag._Instant._RoleObj.GetComponent<Player>().RemoveStateList(this);
			}
			Destroy(gameObject);
		}
	}

	private IEnumerator ShowIE()
	{
		// Nothing counts down until SetType has been called with isfinish set to true.
		yield return new WaitUntil(() => _IsFinish);

		while (_KeepTime > 0)
		{
			yield return new WaitForSeconds(1);
			_KeepTime--;
			_Title.text = _KeepTime.ToString();
		}
		if (GameMag.SelectScene() != GameMag._NewPlayerScene)
		{
			GameMag._Instant._RoleObj.GetComponent<Player>().RemoveStateList(this);
		}
		Destroy(gameObject);
	}
}
