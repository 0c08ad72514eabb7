/*
 * Runs a computer-controlled Player each frame. Update first refreshes three target slots (enemy,
 * dead teammate, item) by scanning tagged scene objects within sight range. It then advances the
 * waypoint path and runs the handler for _Status. Those handlers hand off to ChangeStatus, which
 * turns or steps toward the chosen target. The public GetMoveTarget separately moves toward a
 * building in range or the current waypoint, but only while _IsTarget is set. _IsTarget is cleared
 * when a specific target is being chased and set again when one is dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class AI : MonoBehaviour
{

    /// <summary>
    /// Waypoint route, created in Start. Update reads it every frame, so Start must have run first.
    /// </summary>
    private AIPath path;

    /// <summary>
    /// 攻击目标
    /// </summary>
    GameObject _Target;
    /// <summary>
    /// Same-team Player found dead. It is kept until that player is alive again.
    /// </summary>
    GameObject _FriendDieTarget;
    /// <summary>
    /// Building-tagged object carrying BuildingAction. It is only used by the GetMoveTarget path.
    /// </summary>
    GameObject _GoodsTarget;
    GameObject _ItemTarget;
    /// <summary>
    /// 最近搜索目标时间
    /// </summary>
    float _LastSearchTargetTime;

    /// <summary>
    ///视野距离 
    /// </summary>
    float _SightDistance = 12;

    /// <summary>
    /// 搜索目标间隔
    /// </summary>
    float _SearchTargetInterval = 3;

    /// <summary>
    /// 最近更新路点的时间
    /// </summary>
    float _LastUpdateWaypointTime = float.MinValue;

    /// <summary>
    /// 更新路点间隔
    /// </summary>
    float _UpdateWaypointInterval = 2;

    /// <summary>
    /// Owning Player. Update and the movement methods read it without a null check.
    /// </summary>
    [SerializeField]
    public Player _Player;
    /// <summary>
    /// AI询找目标
    /// </summary>
    public bool _IsTarget = true;
    /// <summary>
    /// Gates the Attack, HelpFriend and EatItem branches of ChangeStatus.
    /// </summary>
    public bool _IsCanMove;
    public bool _IsCanRot;
    /// <summary>
    /// Units per second, scaled by the player's _BuffMoveSpeed.
    /// </summary>
    public float _Speed = 5;

    /// <summary>
    /// 转向差变
    /// </summary>
    [Range(1,20)]
    public float _Delta = 7;
    /// <summary>
    /// 当前状态
    /// </summary>
    Status _Status;

    private void Start()
    {
        path = new AIPath();
        InitWaypoint();
    }

    /// <summary>
    /// Performs a one-frame action for the requested status. Example: an enemy 1.5 units away only
    /// turns child 0 toward it, while one 5 units away takes a step through AttackStart.
    /// </summary>
    public void ChangeStatus(Status status)
    {
        switch (status)
        {
            case Status.Patrol:
                PatrolStart();
                break;
            case Status.Attack:
                {
                    if (_IsCanMove == false)
                    {
                        //没有开启寻路组件
                        break;
                    }
                    if (Vector3.Distance(_Target.transform.position, transform.position) < 2)
                    {
                        transform.GetChild(0).LookAt(_Target.transform.position);
                    }
                    else
                    {
                        AttackStart();
                    }
                    break;
                }
            case Status.HelpFriend:
                {
                    if (_IsCanMove == false)
                    {
                        //没有开启寻路组件
                        break;
                    }
                    // The reach radius for a dead teammate is 3 units, wider than the 2 used for
                    // an enemy.
                    if (Vector3.Distance(_FriendDieTarget.transform.position, transform.position) < 3)
                    {
                        transform.GetChild(0).LookAt(_FriendDieTarget.transform.position);
                    }
                    else
                    {
                        // Clearing _IsTarget stops GetMoveTarget's building and waypoint movement
                        // from competing with this chase.
                        _IsTarget = false;
                        MoveTarget(_FriendDieTarget.transform.position);
                    }
                    break;
                }
            case Status.EatItem:
                {
                    if (_IsCanMove == false)
                    {
                        //没有开启寻路组件
                        break;
                    }
                    _IsTarget = false;
                    MoveTarget(_ItemTarget.transform.position);
                    break;
                }
        }
    }

    /// <summary>
    /// 初始化路点
    /// </summary>
    void InitWaypoint()
    {
        // Waypoints are the children of the scene object with this exact name.
        GameObject g = GameObject.Find("WaypointContainer");
        if (g && g.transform.childCount > 0)
        {
            path.InitByObj(g);
        }

        // Without a WaypointContainer, or with an empty one, the path is never initialised from the scene.
        if (g && g.transform.childCount > 0)
        {
            Vector3 v = g.transform.GetChild(0).position;
        }
    }

    /// <summary>
    /// Targets are refreshed before the status handler runs, so each handler sees this frame's
    /// targets.
    /// </summary>
    void Update()
    {
        if(_Player._CtrlType!=Player.CtrlType.Computer)
        {
            //人工操作
            return;
        }

        if (_Player._PlayerState._IsDie)
        {
            return;
        }

        TargetUpdate();

        // Once the current waypoint is reached, the path moves on before any status logic runs.
        if (path.IsReach(transform))
        {
            path.NextWaypoint();
        }

        switch (_Status)
        {
            case Status.Patrol:
                PatrolUpdate();
                break;
            case Status.Attack:
                AttackUpdate();
                break;
            case Status.HelpFriend:
                HelpDieFriend();
                break;
            case Status.EatItem:
                EatItem();
                break;
        }

    }

    /// <summary>
    /// 巡逻开始
    /// </summary>
    void PatrolStart() { }

    /// <summary>
    /// 攻击开始
    /// </summary>
    void AttackStart()
    {
        Vector3 v = _Target.transform.position;
        _IsTarget = false;
        MoveTarget(v);
    }

    /// <summary>
    /// 巡逻中
    /// </summary>
    void PatrolUpdate()
    {
        // Priority is item, then enemy, then dead teammate; only the first non-null slot acts.
        if (_ItemTarget != null)
        {
            ChangeStatus(Status.EatItem);
        }
        else if (_Target != null)
        {
            ChangeStatus(Status.Attack);
        }
        else if (_FriendDieTarget != null)
        {
            ChangeStatus(Status.HelpFriend);
        }

        // The waypoint timer starts at float.MinValue, so the first call always passes. After that
        // it runs at most once per 2 seconds, and the timer is shared with the other status
        // updates.
        float delta = Time.time - _LastUpdateWaypointTime;
        if (delta < _UpdateWaypointInterval) return;

        _LastUpdateWaypointTime = Time.time;

        // A random waypoint is only picked when the path has no list or has finished it.
        if (path._Waypoints == null || path._IsFinish)
        {
            GameObject g = GameObject.Find("WaypointContainer");
            if (g == null) return;
            int waypointCount = g.transform.childCount;
            if (waypointCount == 0) return;
            // The integer Random.Range excludes its maximum, so the index runs from 0 to waypointCount-1.
            int randomIndex = Random.Range(0, waypointCount);
            Vector3 v = g.transform.GetChild(randomIndex).position;
            // GetMoveTarget later walks toward this point through MoveTo.
            path._Waypoint = v;
        }
    }

    /// <summary>
    /// ai追击中
    /// </summary>
    void AttackUpdate()
    {
        // A cleared enemy slot (dead or out of sight, see HasTarget) hands control back to Patrol.
        if (_Target == null)
        {
            ChangeStatus(Status.Patrol);
            return;
        }

        float delta = Time.time - _LastUpdateWaypointTime;
        if (delta < _UpdateWaypointInterval) return;
        _LastUpdateWaypointTime = Time.time;
        Vector3 targetPosition = _Target.transform.position;
    }
    /// <summary>
    ///   //吃道具中
    /// </summary>
    void EatItem()
    {
        if (_ItemTarget == null)
        {
            ChangeStatus(Status.Patrol);
            return;
        }

        float delta = Time.time - _LastUpdateWaypointTime;
        if (delta < _UpdateWaypointInterval) return;
        _LastUpdateWaypointTime = Time.time;
        Vector3 targetPosition = _ItemTarget.transform.position;
    }
    //帮助死亡队友
    void HelpDieFriend()
    {
        if (_FriendDieTarget == null)
        {
            ChangeStatus(Status.Patrol);
            return;
        }

        float delta = Time.time - _LastUpdateWaypointTime;
        if (delta < _UpdateWaypointInterval) return;
        _LastUpdateWaypointTime = Time.time;
        Vector3 targetPosition = _FriendDieTarget.transform.position;
    }

   

    /// <summary>
    /// 目标更新
    /// </summary>
    void TargetUpdate()
    {
        // Each slot is either validated or searched every frame, independently of the others.
        if (_Target != null)
        {
            HasTarget();
        }
        else
        {
            NoTarget();
        }


        if (_FriendDieTarget != null)
        {
            HasFirendDieTarget();
        }
        else
        {
            FindDieFriend();
        }


        if (_ItemTarget != null)
        {
            HasItemTarget();
        }
        else
        {
            FindItem();
        }
    }

    /// <summary>
    /// Drops the enemy when it is dead or farther than _SightDistance. Example: at 12.5 units with
    /// sight 12 it is dropped. Setting _IsTarget lets GetMoveTarget resume.
    /// </summary>
    void HasTarget()
    {
        Player p = _Target.GetComponent<Player>();
        Vector3 v = transform.position;
        Vector3 tarV = _Target.transform.position;
        if (p._PlayerState._IsDie)
        {
            Debug.LogError("目标死亡，丢失目标");
            _IsTarget = true;
            _Target = null;
            return;
        }
        if (Vector3.Distance(v, tarV) > _SightDistance)
        {
            Debug.LogError("距离过远，丢失目标");
            _IsTarget = true;
            _Target = null;
            return;
        }
    }
    void HasItemTarget()
    {
        ItemData p = _ItemTarget.GetComponent<ItemData>();
        Vector3 v = transform.position;
        Vector3 tarV = _ItemTarget.transform.position;
       
        // An item counts as reached within 1 unit, where the two bodies touch. Only "TItem_0"
        // calls PlayerItem; any other type is simply dropped as a target.
        if (Vector3.Distance(tarV, v) < 1)
        { if (p.ItemType == "TItem_0")
            {
                gameObject.GetComponent<Player>().PlayerItem();
            }
            // With the slot empty, FindItem searches again on the next frame.
            _IsTarget = true;
            _ItemTarget = null;
            return;
        }
    }
    //友军死亡目标
    void HasFirendDieTarget()
    {
        // There is no distance check here; the teammate is only dropped once it is alive again.
        Player p = _FriendDieTarget.GetComponent<Player>();
        Vector3 v = transform.position;
        if (!p._PlayerState._IsDie)
        {
            Debug.LogError("目标活着状态，丢失目标");
            _IsTarget = true;
            _FriendDieTarget = null;
            return;
        }
    }
    /// <summary>
    /// Drops the building once its _IsDie is set or it is out of sight. Unlike the other checks,
    /// this leaves _IsTarget alone.
    /// </summary>
    void HasGoodsDieTarget()
    {
        BuildingAction p = _GoodsTarget.GetComponent<BuildingAction>();
        Vector3 v = transform.position;
        Vector3 tarV = _GoodsTarget.transform.position;
        if (p._IsDie)
        {
            _GoodsTarget = null;
            return;
        }
        if (Vector3.Distance(v, tarV) > _SightDistance)
        {
            _GoodsTarget = null;
            return;
        }
    }


    void UpdateFindGoods()
    {
        if (_GoodsTarget != null)
        {
            HasGoodsDieTarget();
        }
        else
        {
            FindGoodsTarget();
        }
    }
    void FindGoodsTarget()
    {
        // Every building in range that is not dead overwrites the slot, so the last match in array
        // order wins, not the nearest.
        GameObject[] gs = GameObject.FindGameObjectsWithTag("Building");

        for (int i = 0; i < gs.Length; i++)
        {
            BuildingAction p = gs[i].GetComponent<BuildingAction>();
            if (p == null) continue;
            Vector3 v = transform.position;
            Vector3 tarV = gs[i].transform.position;

            if (Vector3.Distance(v, tarV) > _SightDistance)
            {
                continue;
            }
            if (p._IsDie)
            {
                continue;
            }
            _GoodsTarget = p.gameObject;
        }
    }

    /// <summary>
    /// 查找物品
    /// </summary>
    void FindItem()
    {
        GameObject[] gs = GameObject.FindGameObjectsWithTag("Item");

        for (int i = 0; i < gs.Length; i++)
        {

            ItemData p = gs[i].GetComponent<ItemData>();

            if (p == null) continue;
            // PItem_0 items are ignored by a Level3 player.
            if (p.ItemType == "PItem_0" && gameObject.GetComponent<Player>()._Level == Level.Level3)
            {
                continue;

            }
            Vector3 v = transform.position;
            Vector3 tarV = gs[i].transform.position;

            if (Vector3.Distance(v, tarV) > _SightDistance)
            {
                continue;
            }

            // As with buildings, the last qualifying item found wins.
            _ItemTarget = p.gameObject;
        }
    }

    /// <summary>
    /// 寻找死亡队友
    /// </summary>
    void FindDieFriend()
    {
        GameObject[] gs = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < gs.Length; i++)
        {
            Player p = gs[i].GetComponent<Player>();
            if (p == null) continue;

            if (gs[i] == gameObject) continue;
            if (_Player._Team != p._Team) continue;
            if (p._PlayerState._IsDie)
            {
                // Any dead teammate overwrites the slot, so the last one in the array is chosen,
                // regardless of distance.
                _FriendDieTarget = p.gameObject;
            }
        }
        if (_FriendDieTarget != null)
            Debug.LogError("获取死亡队友目标：" + _FriendDieTarget.name);

    }
    
    /// <summary>
    /// 没有目标，寻找目标
    /// </summary>
    void NoTarget()
    {
        // Picks the living enemy within sight that has the lowest _PlayerHp. Example: enemies at
        // 80 and 50 hp pick the 50. Because the comparison is strict, a tie keeps the earlier one.
        float minHp = float.MaxValue;
        GameObject[] gs = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < gs.Length; i++)
        {
            Player p = gs[i].GetComponent<Player>();
            if (p == null) continue;

            if (gs[i] == gameObject) continue;
            if (p._PlayerState._IsDie) continue;
            if (_Player._Team == p._Team) continue;
            Vector3 v = transform.position;
            Vector3 tarV = gs[i].transform.position;

            if (Vector3.Distance(v, tarV) > _SightDistance)
            {
                continue;
            }

            if (minHp > p._PlayerHp)
            {
                minHp = p._PlayerHp;
                _Target = p.gameObject;
            }
        }

        if (_Target != null)
            Debug.LogError("获取目标：" + _Target.name);
    }

    /// <summary>
    /// 受到攻击的事件
    /// </summary>
    /// <param name="attackPlayer"></param>
    public void OnAttacked(GameObject attackPlayer)
    {
        // Overrides the target with no team or range check. HasTarget may drop it on the next
        // frame if it is beyond sight.
        _Target = attackPlayer;
    }


    /// <summary>
    /// Returns false while an item is targeted, true while an enemy is targeted, false with only a
    /// dead teammate, and true when every slot is empty.
    /// </summary>
    public bool IsShoot()
    {
        if (_ItemTarget != null)
        {
            return false;
            
        }
        if (_Target!=null)
        {
            return true;
             
        }
        if(_FriendDieTarget != null)
        {
            return false;
            
        }
        return true;
    }
    
    /// <summary>
    /// 获取可移动的目标
    /// </summary>
    public void GetMoveTarget()
    {
        if(_Player ==null)
        {
            return;
        }
        // Runs only while no specific target is being chased.
        if (_IsTarget)
        {
            UpdateFindGoods();

            if (_GoodsTarget != null)
            {

                // Within 3 units of a building it only turns to face it, without moving.
                if (Vector3.Distance(_GoodsTarget.transform.position, transform.position) < 3)
                {
                    transform.GetChild(0).LookAt(_GoodsTarget.transform.position);
                    return;
                }

                MoveTarget(_GoodsTarget.transform.position);
            }
            else
            {



                MoveTo(path._Waypoint);
            }


        }
    }

    /// <summary>
    /// Moves localPosition straight toward tar, capped so it never overshoots. Example: speed 5,
    /// deltaTime 0.02 and buff 1 give 0.1 units per frame.
    /// </summary>
    void MoveTo(Vector3 tar)
    {
        transform.GetChild(0).LookAt(tar);
        transform.localPosition =  Vector3.MoveTowards(transform.localPosition, tar,
                                    _Speed * Time.deltaTime * _Player._PlayerState._BuffMoveSpeed);
    }
    /// <summary>
    /// Steps along child 0's forward after facing tar, with no stop point, so the caller's distance
    /// checks decide when it halts.
    /// </summary>
    void MoveTarget(Vector3 tar)
    {
        transform.GetChild(0).LookAt(tar);
        transform.Translate(transform.GetChild(0).forward  * Time.deltaTime * _Speed* _Player._PlayerState._BuffMoveSpeed );
    }

    /// <summary>
    /// Patrol is the first member, so an unassigned _Status starts in Patrol.
    /// </summary>
    public enum Status
    {
        Patrol,
        Attack,
        HelpFriend,
        EatItem,
    }

}
