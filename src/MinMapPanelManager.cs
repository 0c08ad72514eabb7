/*
 * Loads the minimap texture in Start. Through the static instance, other code passes player lists
 * here, and they go to the logic with the view's loaders, markers and controllers.
 */
using System.Collections.Generic;
using UnityEngine;

public class MinMapPanelManager : MonoBehaviour
{
    private MinMapPanelView _View;
    private MinMapPanelLogic _Logic;
    public static MinMapPanelManager _Instance;

    private void Awake()
    {
        _Instance = this;

        _View = GetComponent<MinMapPanelView>();
        _Logic = GetComponent<MinMapPanelLogic>();
    }

    private void Start()
    {
        LoaderMinMap();
    }

    //加载小地图
    private void LoaderMinMap()
    {
        _Logic.LoaderMinMap(_View._MinMapLoader);
    }

    //设置界面跟随玩家
    public void SetInitialize(List<GameObject> friendList, List<GameObject> enemyList)
    {
        // Icons are set first, then markers are linked; both follow the same index order of each
        // list.
        _Logic.SetFriendMiniMapHead(_View._FriendLoader, friendList);
        _Logic.SetEnemyMiniMapHead(_View._EnemyLoader, enemyList);
        _Logic.SetFriendFollowPlayer(_View._FriendCom,_View._ShowFriendContro, friendList);
        _Logic.SetEnemyFollowPlayer(_View._EnemyCom, _View._ShowEnemyContro,enemyList);
    }

    //设置小地图界面玩家标识死亡
    public void PlayerDeath(int i, bool isdeath, bool isfriend, List<GameObject> friendList, List<GameObject> enemyList)
    {
        // isfriend picks the side, and i indexes both that side's loaders and its list.
        if (isfriend)
            _Logic.PlayerFriendDeath(i, isdeath, _View._FriendLoader, friendList);
        else
            _Logic.PlayerEnemyDeath(i, isdeath, _View._EnemyLoader, enemyList);
    }
}
