/*
 * Caches the mini-map panel's widgets from the base view's root _This. These are the map loader
 * and, for each of two friend slots and three enemy slots, the slot object, its HeadLoader child
 * and its show controller. The array lengths decide how many children are looked up, so Friend0 to
 * Friend1 and Enemy0 to Enemy2, with matching ShowFriend and ShowEnemy controllers, must exist in
 * the component.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;
/// <summary>
///小地图模块
/// </summary>
public class MinMapPanelView : UIBaseView {

	//小地图容器
    public GLoader _MinMapLoader;
	//小地图图片素材
	public NTexture _MinMapTexture;

	//机器人头衔容器
	public GObject[] _FriendCom = new GObject[2];
	/// <summary>
	/// The length of 3 sets how many enemy slots Awake looks up.
	/// </summary>
	public GObject[] _EnemyCom = new GObject[3];

	//机器人头衔头像容器
	public GLoader[] _FriendLoader = new GLoader[2];
	public GLoader[] _EnemyLoader = new GLoader[3];
	//敌人和队友的显示控制器
	public Controller[] _ShowFriendContro = new Controller[2];
	public Controller[] _ShowEnemyContro = new Controller[3];

	public void Awake()
	{
		_MinMapLoader = _This.GetChild("MinMapLoader").asLoader;
		for (int i = 0; i < _FriendCom.Length; i++)
		{
			_FriendCom[i] = _This.GetChild("Friend" + i);
			_FriendLoader[i] = _FriendCom[i].asCom.GetChild("HeadLoader").asLoader;
			_ShowFriendContro[i] = _This.GetController("ShowFriend" + i);
		}
		for (int i = 0; i < _EnemyCom.Length; i++)
		{
			_EnemyCom[i] = _This.GetChild("Enemy" + i);
			_EnemyLoader[i] = _EnemyCom[i].asCom.GetChild("HeadLoader").asLoader;
			_ShowEnemyContro[i] = _This.GetController("ShowEnemy" + i);
		}
	}
}
