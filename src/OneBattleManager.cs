using UnityEngine;
using System.Collections.Generic;
using System.Timers;

/// <summary>
/// 对战管理 of the OneSampleScene battle. Holds the fighters by side. _Instance is set in Awake;
/// timers is the battle clock, stopped when the player leaves.
/// </summary>
public class OneBattleManager : MonoBehaviour
{
    public static OneBattleManager _Instance;
    public static Timer timers = new Timer();

    //队友和敌人
    public List<GameObject> _FriendList = new List<GameObject>();
    public List<GameObject> _EnemyList = new List<GameObject>();

    void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// 获取该id的玩家, or null when no fighter has that id.
    /// </summary>
    public GameObject GetSameIDPlayer(string id)
    {
        int index = GetListIndex(true, id);
        if (index != -1)
        {
            return _FriendList[index];
        }
        index = GetListIndex(false, id);
        if (index != -1)
        {
            return _EnemyList[index];
        }
        return null;
    }

    /// <summary>
    /// 获取该id在队友或敌人列表中的索引, or -1 when it is not in that list.
    /// </summary>
    public int GetListIndex(bool isFriend, string id)
    {
        List<GameObject> list = isFriend ? _FriendList : _EnemyList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].GetComponent<Player>()._Id == id)
            {
                return i;
            }
        }
        return -1;
    }
}
