/*
 * Shows the logo screen and moves to the login scene once the FadeInOut transition stops playing.
 * Start caches the scene manager and starts the coroutine. The coroutine checks the transition
 * each frame, then releases the UI reference, unloads unused assets, forces a garbage collection
 * and loads the login scene.
 */
using FairyGUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//logo界面
public class LogoPanel : MonoBehaviour
{
	private GComponent _This;
	private Transition _FadeInOut;

	//场景管理器
	private SMSceneManager _SMSceneManager;
	//进度管理器
	private SMILevelProgress _LevelProgress;

	private void Start()
	{
		_SMSceneManager = SMGameEnvironment.Instance.SceneManager;
		_LevelProgress = _SMSceneManager.UnmodifiableLevelProgress;
		_This = GetComponent<UIPanel>().ui;
		//交叉显示logo
		_FadeInOut = _This.GetTransition("FadeInOut");
		StartCoroutine(EnterLoginIE());
	}

	/// <summary>
	/// 进入登录界面
	/// </summary>
	/// <returns></returns>
	public IEnumerator EnterLoginIE()
	{
		yield return new WaitUntil(()=>!_FadeInOut.playing);
		_This = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		//进入登录界面
		_SMSceneManager.LoadScreen(GameMag._SceneLogin);
	}
}
