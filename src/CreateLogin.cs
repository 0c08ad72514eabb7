/*
 * Builds the login UI at scene start by instantiating the LoginCom prefab under this object and
 * placing its panel at the origin. LoadMenu is private and is reached by name through a "LoadMenu"
 * message, such as the one LoginScene sends upward. It drops the UI reference, unloads unused
 * assets, forces a garbage collection and then loads the main menu scene.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using FairyGUI;
/// <summary>
/// 创建登录界面
/// </summary>
public class CreateLogin : MonoBehaviour
{
	//创建的登录界面预制
	public GameObject _LoginUI;
	//场景管理器
	private SMSceneManager _SMSceneManager;
	//进度管理器
	private SMILevelProgress _LevelProgress;
	//场景的单个材质
	private List<Material> _Mats;

	private void Start()
	{
		_SMSceneManager = SMGameEnvironment.Instance.SceneManager;
		_LevelProgress = _SMSceneManager.UnmodifiableLevelProgress;
		//实例化登录界面
		_LoginUI = Instantiate(PrefableManager._Instance.LoadPrefabsUI("LoginCom"));
		_LoginUI.transform.SetParent(transform);
		_LoginUI.GetComponent<UIPanel>().ui.SetPosition(0, 0, 0);
	}
	private void Update()
	{
	}

	private void LoadMenu()
	{
		_LoginUI = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		_SMSceneManager.LoadScreen(GameMag._MainMenu);
	}
}
