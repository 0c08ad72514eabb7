/*
 * Runs an online match on the client. Start subscribes RecvBattle to every name in _MsgNames and
 * sends GetRoster with RecvRoster as its callback. RecvRoster spawns one player per roster entry
 * through CreateRole, stores each by id in _PlayerList, puts every player except the local one
 * into the friend or enemy list by team, and hands those lists to the main panel and the minimap.
 * Later battle messages go through RecvBattle to the player whose id follows the message name,
 * found with GetPlayer. FightResult freezes every player and shows the result, and OnDestroy
 * removes the same listeners.
 */
using UnityEngine;
using System.Collections;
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
    /// <summary>
    /// Neither list holds the local player, because RecvRoster skips it. For example, a 3v3 roster
    /// gives two friends and three enemies.
    /// </summary>
    public List<GameObject> _EnemyList = new List<GameObject>();

    /// <summary>
    /// The same roster as _PlayerList.
    /// </summary>
    public Dictionary<string, BattlePlayer> playerLists
    {
        get { return _PlayerList; }
    }

    //出生点 每队一排
    public Vector3[] _BornPos = new Vector3[] { new Vector3(-6, 0, -20), new Vector3(0, 0, -20), new Vector3(6, 0, -20),
                                                new Vector3(-6, 0, 20), new Vector3(0, 0, 20), new Vector3(6, 0, 20) };

    //接收的对战消息
    private string[] _MsgNames = new string[] { "UI", "UA", "St", "Hit", "PlayerDash", "LaserGun", "BigMonkey", "AddHp",
                                                "RoleDie", "AIRoleDie", "RoleRevive", "AIRevive", "SheduleRevive",
                                                "BuildCreateItem", "DestroyFireGun", "OneCollidePos", "OneCollidePosition", "FightResult" };

    void Awake()
    {
        _Instance = this;
    }

    void Start()
    {
        for (int i = 0; i < _MsgNames.Length; i++)
        {
            // Every subscribed name goes to the single handler RecvBattle, which reads the name
            // again from the message. OnDestroy removes the same names paired with the same
            // handler.
            NetMgr._SrvConn._MsgDist.AddListener(_MsgNames[i], RecvBattle);
        }
        //请求本场的玩家名单
        NetEvent._Instant.SendData(RecvRoster, "GetRoster");
    }

    void OnDestroy()
    {
        for (int i = 0; i < _MsgNames.Length; i++)
        {
            NetMgr._SrvConn._MsgDist.DelListenter(_MsgNames[i], RecvBattle);
        }
        _Instance = null;
    }

    /// <summary>
    /// 玩家名单: i mode, i n, n x (s id, i team, s nick, i isAI, i isOwner, s skin, s face, s weapon, s hair, s hat, s backAcc, s overHeadAcc, s item)
    /// </summary>
    public void RecvRoster(ProtocolBase protocol)
    {
        ProtocolBytes proto = (ProtocolBytes)protocol;
        int start = 0;
        // The first string is the message name and is skipped. The mode is read only to move the
        // cursor forward.
        proto.GetString(start, ref start);
        int mode = proto.GetInt(start, ref start);
        int count = proto.GetInt(start, ref start);
        string[][] roster = new string[count][];
        // These defaults are kept when no entry carries GameMag._Instant._Id: the local team is
        // then 1 and this client is not the owner.
        int ownTeam = 1;
        int isOwner = 0;
        // The roster is read in full before any role is spawned. Control type and side both depend
        // on the local team and owner flag, and the local entry can appear anywhere in the list.
        for (int i = 0; i < count; i++)
        {
            // Each of the 13 fields is kept as a string, so the int fields are turned back with
            // int.Parse below. Fields 5 to 12 are the eight trailing strings.
            roster[i] = new string[13];
            roster[i][0] = proto.GetString(start, ref start);
            roster[i][1] = proto.GetInt(start, ref start).ToString();
            roster[i][2] = proto.GetString(start, ref start);
            roster[i][3] = proto.GetInt(start, ref start).ToString();
            roster[i][4] = proto.GetInt(start, ref start).ToString();
            for (int k = 5; k < 13; k++)
            {
                roster[i][k] = proto.GetString(start, ref start);
            }
            // 先找到自己 队伍和房主标记决定其他人的颜色和AI由谁控制
            if (roster[i][0] == GameMag._Instant._Id)
            {
                ownTeam = int.Parse(roster[i][1]);
                isOwner = int.Parse(roster[i][4]);
            }
        }
        GameMag._Instant._Team = ownTeam.ToString();

        // Spawn counters per side. Index 2 counts team 2 and index 1 counts every other team, so
        // index 0 is never used.
        int[] born = new int[] { 0, 0, 0 };
        for (int i = 0; i < count; i++)
        {
            int team = int.Parse(roster[i][1]);
            // The local entry is steered here. An AI entry is run by the computer only on the
            // owner's client. Everything else, including AIs on other clients, follows the
            // network.
            Player.CtrlType ctrl = Player.CtrlType.Net;
            if (roster[i][0] == GameMag._Instant._Id)
            {
                ctrl = Player.CtrlType.playerRo;
            }
            else if (roster[i][3] == "1" && isOwner == 1)
            {
                ctrl = Player.CtrlType.Computer;
            }
            // The postfix increment picks a slot and then advances the counter. Team 2 fills slots
            // 3 to 5 and every other team fills slots 0 to 2. For example, the third team 2 player
            // gets 3 + 2 % 3 = 5, which is (6, 0, 20). A fourth player on team 1 gets 0 + 3 % 3 =
            // 0 and shares (-6, 0, -20) with the first.
            Vector3 pos = _BornPos[(team == 2 ? 3 : 0) + born[team == 2 ? 2 : 1]++ % 3];
            // Skin order as the roster: skin, face, weapon, hair, hat, backAcc, overHeadAcc.
            Player player = CreateRole(pos, roster[i][0], team, roster[i][2], ctrl, int.Parse(roster[i][4]), roster[i][12],
                                       roster[i][7], roster[i][8], roster[i][9], roster[i][6], roster[i][5], roster[i][10], roster[i][11]);
            player._IsAI = roster[i][3] == "1";
            BattlePlayer battlePlayer = new BattlePlayer();
            battlePlayer._Player = player;
            // The indexer overwrites any earlier entry with the same id, while the object spawned
            // for that entry stays in its team list.
            _PlayerList[player._Id] = battlePlayer;
            // The local player is kept in _PlayerList, so GameOver and GetPlayer still reach it,
            // but it stays out of the friend and enemy lists.
            if (ctrl == Player.CtrlType.playerRo)
            {
                continue;
            }
            if (team == ownTeam)
            {
                _FriendList.Add(player.gameObject);
            }
            else
            {
                _EnemyList.Add(player.gameObject);
            }
        }
        GameMainPanelManager._Instance.SetPlayersInitialize(_FriendList, _EnemyList);
        // The minimap is optional and is filled only when its manager exists. The main panel is
        // required.
        if (MinMapPanelManager._Instance != null)
        {
            MinMapPanelManager._Instance.SetInitialize(_FriendList, _EnemyList);
        }
        StartCoroutine(SetCurrentPlayer());
    }

    /// <summary>
    /// 开场动画结束后设置自己的大招图标和技能区域 (Player.Start has bound the joysticks by then)
    /// </summary>
    IEnumerator SetCurrentPlayer()
    {
        // The condition is polled every frame until the main panel reports that the versus intro
        // is over.
        yield return new WaitUntil(() => GameMainPanelManager._Instance.IsPlayerVsOver());
        GameMag._Instant._RoleObj.GetComponent<Player>().ReSetAttribute();
    }

    public Player CreateRole(Vector3 pos, string id, int team, string nickName, Player.CtrlType ctrl, int isOwner, string item,
                             string weapon, string hair, string hat, string face, string skin, string backacc, string overheadacc)
    {
        GameObject prefab = PrefableManager._Instance.LoadPrefabsPlayer("PlayerManger");
        GameObject temp = Object.Instantiate(prefab, pos, Quaternion.identity);
        // The skin is built on the new instance before any Player field is set.
        SoloBattleManager.CreateSkin(temp, weapon, hair, hat, face, skin, backacc, overheadacc);
        // Bullets find their shooter by this name (BulletManager.PlayerDamage).
        temp.name = id;

        Player _temp = temp.GetComponent<Player>();
        _temp._CtrlType = ctrl;
        _temp._Id = id;
        _temp._Team = team;
        _temp._NickName = nickName;
        _temp._Item = item;
        _temp._IsOwner = isOwner;
        // SetAttribute runs after id, team, name, item and owner flag are set.
        _temp.SetAttribute();
        // Only these three control types get extra setup. Any other type is returned as it is.
        switch (ctrl)
        {
            case Player.CtrlType.playerRo:
                GameMag._Instant._RoleObj = temp;
                // This stores the local role for later lookups in this class, such as the shooter
                // fallback and BuildCreateItem, and points the main camera at it.
                Camera.main.gameObject.GetComponent<CamerManager>().SetTarget(temp);
                break;
            case Player.CtrlType.Computer:
                _temp.SetAi();
                break;
            case Player.CtrlType.Net:
                _temp.InitNetCtrl();
                break;
        }
        return _temp;
    }

    /// <summary>
    /// 服务器转发的对战消息 (layouts in stubs/GameServer/Battle.cs)
    /// </summary>
    public void RecvBattle(ProtocolBase protocol)
    {
        ProtocolBytes proto = (ProtocolBytes)protocol;
        int start = 0;
        string name = proto.GetString(start, ref start);
        // FightResult and SheduleRevive are handled before the sender id is read, because their
        // layouts do not start with one.
        if (name == "FightResult")
        {
            GameOver(proto.GetInt(start, ref start));
            return;
        }
        if (name == "SheduleRevive")
        {
            // SheduleRevive carries the rescue count first and the downed player's id after it.
            int count = proto.GetInt(start, ref start);
            Player downed = GetPlayer(proto.GetString(start, ref start));
            if (downed != null && downed.GetComponent<PlayerRescue>() != null)
            {
                downed.GetComponent<PlayerRescue>().ReceiveRescueCount(count);
            }
            return;
        }
        // An unknown id gives a null player. Most cases below then do nothing.
        string id = proto.GetString(start, ref start);
        Player player = GetPlayer(id);
        switch (name)
        {
            case "UI":
            case "UA":
                {
                    // 只有网络玩家跟随 自己和本机AI已在本地移动
                    float x = proto.GetInt(start, ref start) / 10000f;
                    float z = proto.GetInt(start, ref start) / 10000f;
                    float y = proto.GetInt(start, ref start) / 10000f;
                    if (player != null && player._CtrlType == Player.CtrlType.Net)
                    {
                        player.NetForecastInfo(new Vector3(x, player.transform.position.y, z), new Vector3(0, y, 0));
                    }
                    break;
                }
            case "St":
                {
                    int team = proto.GetInt(start, ref start);
                    float x = proto.GetInt(start, ref start) / 10000f;
                    float z = proto.GetInt(start, ref start) / 10000f;
                    float y = proto.GetInt(start, ref start) / 10000f;
                    string bullet = Sys._Instance.GetWeaponName(proto.GetString(start, ref start));
                    // A shot from an unknown id is still shown, fired from the local player. The
                    // original id and team are passed on to NetShoot.
                    Player shooter = player != null ? player : GameMag._Instant._RoleObj.GetComponent<Player>();
                    // Shots always start at a fixed height of 0.5.
                    shooter.NetShoot(new Vector3(x, 0.5f, z), new Vector3(0, y, 0), bullet, team, id);
                    break;
                }
            case "Hit":
                {
                    Player victim = GetPlayer(proto.GetString(start, ref start));
                    float damage = proto.GetFloat(start, ref start);
                    // 每个客户端都扣同样的血 倒下的人不再受伤
                    if (victim == null || victim._PlayerState._IsDie)
                    {
                        break;
                    }
                    victim.NetDamage(damage);
                    // An AI victim is told who hit it, but only when the sender is a known player.
                    if (victim._AI != null && player != null)
                    {
                        victim._AI.OnAttacked(player.gameObject);
                    }
                    break;
                }
            case "PlayerDash":
                if (player != null) player.Dash(proto.GetFloat(start, ref start));
                break;
            case "LaserGun":
                if (player != null) player.LaserGunAuperBullet(proto.GetFloat(start, ref start));
                break;
            case "BigMonkey":
                if (player != null) player.MKBSuperBulletEffect(ReadVector(proto, ref start));
                break;
            case "OneCollidePos":
                if (player != null) player.OneToColliderPos(ReadVector(proto, ref start));
                break;
            case "OneCollidePosition":
                if (player != null) player.OneToColliderPosition(ReadVector(proto, ref start));
                break;
            case "AddHp":
                {
                    int hp = proto.GetInt(start, ref start);
                    // A non-zero int turns the flag on.
                    bool isCanOver = proto.GetInt(start, ref start) != 0;
                    if (player != null && !player._PlayerState._IsDie) player.AddHP(hp, isCanOver);
                    break;
                }
            case "RoleDie":
            case "AIRoleDie":
                // 血量在各客户端同步扣除 这里补上没算到的死亡(离开战场的玩家)
                if (player == null) break;
                // When this client has not yet brought the player to zero, its remaining HP is
                // subtracted. NetRoleDie runs in either case, on the player's first child.
                if (!player._PlayerState._IsDie)
                {
                    player.PlayerLife(-player._PlayerHp);
                }
                player.NetRoleDie(player.transform.GetChild(0));
                break;
            case "RoleRevive":
            case "AIRevive":
                // Revival needs a dead player that has a PlayerRescue component. A message for a
                // living player does nothing.
                if (player != null && player._PlayerState._IsDie && player.GetComponent<PlayerRescue>() != null)
                {
                    player.Revive();
                }
                break;
            case "BuildCreateItem":
                {
                    string itemName = proto.GetString(start, ref start);
                    Vector3 pos = ReadVector(proto, ref start);
                    // The arguments are evaluated left to right, so the item name, the position
                    // and the second vector are read in that order. The item is always created
                    // through the local player.
                    GameMag._Instant._RoleObj.GetComponent<Player>().NetCreateItem(itemName, pos, ReadVector(proto, ref start));
                    break;
                }
            case "DestroyFireGun":
                {
                    // The turret is found by its scene object name. Nothing happens when no object
                    // with that name exists or it has no EmitTurret.
                    GameObject gun = GameObject.Find(proto.GetString(start, ref start));
                    if (gun != null && gun.GetComponent<EmitTurret>() != null)
                    {
                        gun.GetComponent<EmitTurret>()._IsGunDown = true;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Reads three floats in the order x, y, z, unlike the scaled ints of UI and UA, which come in
    /// the order x, z, yaw.
    /// </summary>
    Vector3 ReadVector(ProtocolBytes proto, ref int start)
    {
        float x = proto.GetFloat(start, ref start);
        float y = proto.GetFloat(start, ref start);
        float z = proto.GetFloat(start, ref start);
        return new Vector3(x, y, z);
    }

    Player GetPlayer(string id)
    {
        GameObject go = GetSameIDPlayer(id);
        return go == null ? null : go.GetComponent<Player>();
    }

    /// <summary>
    /// 战斗结束: 所有人停下 显示胜负和金币 (ShowResult sends AddCoin and LeaveFirght)
    /// </summary>
    void GameOver(int winnerTeam)
    {
        // The loop covers every roster entry, the local player included. Each one is flagged as
        // over and has its control type set to None before NoneCtrl runs.
        foreach (BattlePlayer battlePlayer in _PlayerList.Values)
        {
            battlePlayer._Player._IsGameOver = true;
            battlePlayer._Player._CtrlType = Player.CtrlType.None;
            battlePlayer._Player.NoneCtrl();
        }
        GameMainPanelManager._Instance.StopTime();
        // The winner is compared as a string with the team stored from the roster. It passes 1
        // when they match and 2 otherwise, including on a draw code.
        GameMainPanelManager._Instance.ShowResult(winnerTeam.ToString() == GameMag._Instant._Team ? 1 : 2);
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
        // This is a linear search by Player._Id. The local player is never found, because it is in
        // neither list.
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
