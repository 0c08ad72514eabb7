using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 联网对战管理 (3v3 and 1v1). Holds the fighters of the match by id and by side. _Instance is set
/// in Awake, so it is null outside the online battle scenes.
/// </summary>
public class BattleManager : MonoBehaviour
{
    public static BattleManager _Instance;

    //战场中的玩家 以id为键
    public Dictionary<string, BattlePlayer> _PlayerList = new Dictionary<string, BattlePlayer>();
    //队友和敌人
    public List<GameObject> _FriendList = new List<GameObject>();
    public List<GameObject> _EnemyList = new List<GameObject>();

    /// <summary>
    /// The same roster as _PlayerList.
    /// </summary>
    public Dictionary<string, BattlePlayer> playerLists
    {
        get { return _PlayerList; }
    }

    void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// 获取该id的玩家, or null when no fighter has that id.
    /// </summary>
    public GameObject GetSameIDPlayer(string id)
    {
        BattlePlayer battlePlayer;
        if (_PlayerList.TryGetValue(id, out battlePlayer))
        {
            return battlePlayer._Player.gameObject;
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

    //战场中的一个玩家
    public class BattlePlayer
    {
        public Player _Player;
    }
}
