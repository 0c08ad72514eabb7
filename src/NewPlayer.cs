/*
 * Drives the tutorial player. The two on-screen joysticks set flags and target rotations in their
 * callbacks, and Update and FixedUpdate turn those into barrel rotation, shooting and movement
 * every frame. A PlayerState object assigned from outside gates every action through its can-move,
 * can-rotate, can-shoot and death flags, and PlayerBuff sets those flags. Start must run first,
 * since it finds the barrel, muzzle and joysticks, wires the callbacks, binds the weapon animator
 * and starts both cooldown countdowns. Bullets and other scripts call back in through PlayerLife,
 * MissRange and the buff wrappers, and a keypad-driven keyboard mode is available for testing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

//玩家行为
public class NewPlayer : MonoBehaviour
{
    private Transform _PlayerRotation;//玩家枪管
    private Transform _ShootPosition;//玩家子弹发射口
    private Transform _SuperSkillPosition;
    public AnimatorManager _PlayerAM;
    private ETCJoystick _Movejoystick;//Move摇杆
    private ETCJoystick _Rotationjoystick;//Rotation摇杆
    private ETCJoystick _Skilljoystick;//Skill摇杆
    public int _Team = 1;//玩家所属队伍
    /// <summary>
    /// Stays true until a graze or CeHurt clears it. While it is true, a bullet hit tells the enemy
    /// to start shooting. Once it is false, the next hit shows the hurt tip once through
    /// _IsCloseChaDan.
    /// </summary>
    public bool _IsCloseHurt = true;//是否触发过伤害范围 1
    public bool _IsCloseChaDan = true;//是否触发过擦弹范围
    /// <summary>
    /// Bullets check this when they leave the graze range; a graze calls MissRange only while it is
    /// true.
    /// </summary>
    public bool _IsCaDan = true;
    private Vector3 _Vector;//摇杆控制向量

    /// <summary>
    /// The move stick turns this transform, and PlayerMove walks along its forward. It is copied
    /// onto the real barrel only when the aim stick is idle or an object named OneToOne exists.
    /// </summary>
    private Transform _FackPR;//假的Player枪管
    /// <summary>
    /// JoystickHandlerRotation captures this and _RotaFinal, and PlayerRotation places the barrel
    /// halfway between them every frame.
    /// </summary>
    private Quaternion _Rota;//玩家初始旋转
    private Quaternion _RotaFinal;//玩家最终旋转

    private bool _IsMove = false;//是否摇杆移动
    public bool _IsCanRota = true;//是否按钮旋转
    private bool _IsRota = false;//是否摇杆旋转
    private bool _IsShoot = false;//新手引导使用


    public int count = 0;

    //子弹等级
    public Weapon _Weapon;
    private PlayerOptions _PlayerOptions;
    public PlayerState _PlayerState;

    public GameObject _UIObj;

    /// <summary>
    /// Start sets this to true, so the first graze or the first bullet entering CeHurt shows the
    /// taunt once and then clears it.
    /// </summary>
    public bool _IsNoHurt = false; //是否触发了嘲笑
    public NewLevel _Level = NewLevel.Level1;

    //道具
    public string _Item = "NULL";
    /// <summary>
    /// PlayerItem calls this with the muzzle transform and the current barrel rotation once _Item
    /// holds a usable value.
    /// </summary>
    public delegate void ShootItem(Transform pos, Quaternion qua);
    public ShootItem _ShootItem;

    #region 角色属性

    private PlayerBuff _PlayerBuff;
    public float _MoveSpeed = 5f;//玩家移动速度
    public float _PlayerHp;//玩家生命值
    public float _CD;//冷却时间
    //随时间变化的冷却时间
    public float _CDtimer;
    public bool _IsCD;

    private float _DashKeepTime = 0.5f;
    /// <summary>
    /// The dash countdown starts from this value and drops by one per second, so NewPlayerDash
    /// stays locked for 1000 seconds after Start.
    /// </summary>
    private float _DashCDTime = 1000f;
    private float _DashCDTimer;
    private bool _IsCDDash;

    private bool _IsDie = false;
    #endregion 角色属性

    #region 键盘（测试）

    private bool _IsKeyboardMove = false;
    private string _AudioMoveName = "FootStep";
    #endregion

    private void Start()
    {
        _Item = "NULL";

        // The barrel and muzzle are looked up by name, so the child hierarchy must keep the
        // PlayerRotation/ShootPosition names.
        _PlayerRotation = transform.Find("PlayerRotation").transform;
        _ShootPosition = _PlayerRotation.Find("ShootPosition").transform;

        _PlayerBuff = GetComponent<PlayerBuff>();

        _UIObj = GameObject.Find("GameMainPanel");

        _IsNoHurt = true;

        // All three sticks live under one canvas found by name; the skill stick is stored here but
        // gets no listeners.
        _Movejoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Move Joystick").GetComponent<ETCJoystick>();
        _Rotationjoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Rotation Joystick").GetComponent<ETCJoystick>();
        _Skilljoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Skill Joystick").GetComponent<ETCJoystick>();

        // Every press direction on the move stick goes to one handler that reads both axes itself,
        // so any change of direction re-aims _FackPR. onMoveEnd clears the move flag.
        _Movejoystick.onMoveEnd.AddListener( () => { onMoveEnd(); });
        _Movejoystick.OnPressLeft.AddListener( () => { JoystickHandlerMoving(); });
        _Movejoystick.OnPressRight.AddListener( () => { JoystickHandlerMoving(); });
        _Movejoystick.OnPressUp.AddListener( () => { JoystickHandlerMoving(); });
        _Movejoystick.OnPressDown.AddListener( () => { JoystickHandlerMoving(); });

        // The aim stick is wired the same way. Releasing it clears both the rotate and shoot
        // flags, which stops PlayerShoot.
        _Rotationjoystick.onMoveEnd.AddListener( () => { onRotationEnd(); });
        _Rotationjoystick.OnPressLeft.AddListener( () => { JoystickHandlerRotation(); });
        _Rotationjoystick.OnPressRight.AddListener( () => { JoystickHandlerRotation(); });
        _Rotationjoystick.OnPressUp.AddListener( () => { JoystickHandlerRotation(); });
        _Rotationjoystick.OnPressDown.AddListener( () => { JoystickHandlerRotation(); });
        _Rotationjoystick.onTouchStart.AddListener( () => { JoystickHandlerShoot(); });

        _FackPR = GameObject.Find("FackPlayerRotation").transform;

        // SetAttribute must run before the first FixedUpdate, because PlayerMove uses the animator
        // it binds. Both cooldowns then start at once, so the skill and the dash begin locked.
        SetAttribute();
        CoolingDown();
        CoolingDownDash();
    }

    #region 玩家控制 (new)
    private void Update() 
    {
        PlayerCtrl();
    }
    /// <summary>
    /// Update calls this every frame. Rotation and shooting are skipped once PlayerState reports
    /// death, but the keyboard test block below still runs.
    /// </summary>
    public void PlayerCtrl()
    {
        if (!_PlayerState._IsDie)
        {
            //旋转
            PlayerRotation();
            //射击
            PlayerShoot();
        }

        #region 键盘输出
        //开始键盘控制
        if (Input.GetKeyDown(KeyCode.Keypad9))
        {
            _IsKeyboardMove = true;
        }
        // Diagonals are checked before single keys so that two held keys take the diagonal branch.
        // The diagonal vector is normalized, e.g. (1,0,1) becomes about (0.707,0,0.707), so
        // diagonal speed matches straight speed.
        if (_IsKeyboardMove)
        {
            if (Input.GetKey("w") && Input.GetKey("d"))
            {
                Vector3 moveV = new Vector3(1, 0, 1);
                this.transform.Translate(moveV.normalized * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("d") && Input.GetKey("s"))
            {
                Vector3 moveV = new Vector3(1, 0, -1);
                this.transform.Translate(moveV.normalized * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);

            }
            else if (Input.GetKey("a") && Input.GetKey("w"))
            {
                Vector3 moveV = new Vector3(-1, 0, 1);
                this.transform.Translate(moveV.normalized * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);

            }
            else if (Input.GetKey("s") && Input.GetKey("a"))
            {
                Vector3 moveV = new Vector3(-1, 0 ,-1);
                this.transform.Translate(moveV.normalized * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);

            }
            else if (Input.GetKey("w"))
            {
                transform.Translate(Vector3.forward * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("s"))
            {
                transform.Translate(Vector3.back * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("a"))
            {
                transform.Translate(Vector3.left * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("d"))
            {
                transform.Translate(Vector3.right * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);
            }
        }

        // Keypads 1 to 3 pick which NewPlayerShoot method PlayerShoot calls.
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            _Level = NewLevel.Level1;
        }
        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            _Level = NewLevel.Level2;
        }
        if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            _Level = NewLevel.Level3;
        }
        // Subtracts 2 from the running skill cooldown, the same effect a graze has in MissRange.
        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            Debug.LogError("擦弹成功");
            _CDtimer -= 2;
        }
        #endregion
    }
    /// <summary>
    /// Movement runs in FixedUpdate, where Unity's Time.deltaTime returns the fixed step, so speed
    /// per second does not depend on frame rate.
    /// </summary>
    private void FixedUpdate()
    {
        PlayerMove();
    }
    #endregion (end)

    #region 控制代码 (old)
    /// <summary>
    /// Reads the weapon from PlayerOptions' parts and hands PlayerOptions' animator to that
    /// weapon's AnimatorManager, which PlayerMove and NotMove later drive.
    /// </summary>
    public void SetAttribute()
    {
        _PlayerOptions = GetComponent<PlayerOptions>();
        _Weapon = _PlayerOptions._PlayerParts._Weapon.GetComponent<Weapon>();
        _PlayerAM = _Weapon.GetComponent<AnimatorManager>();
        _PlayerAM._PlayerAni = _PlayerOptions._PlayerAni;
    }

    //进入小地图后进入战区，跳到围住的人群中
    private void OnTriggerEnter(Collider other)
    {
        // Entering the mini-map trigger activates every child of the enemy manager, then glides
        // the player to a fixed arena point.
        if (other.gameObject.name == "MiniMapSprite")
        {
            GameObject _PlayerEnemys = GameObject.Find("PlayerMangerEenemy");
            for (int i = 0; i < _PlayerEnemys.transform.childCount; i++)
            {
                _PlayerEnemys.transform.GetChild(i).gameObject.SetActive(true);
            }
            StartCoroutine(MoveToPosition());
        }
    }

    IEnumerator MoveToPosition()
    {
        // MoveTowards never overshoots and lands exactly on the target, so the equality check ends
        // the loop. At 10 units per second a 5-unit trip takes about half a second.
        while (transform.position != new Vector3(-0.16f, 0, 1.54f))
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(-0.16f, 0, 1.54f), 10 * Time.deltaTime);
            yield return 0;
        }
    }

    //角色移动
    private void PlayerMove()
    {
        // Walks along the fake barrel's forward only while the move stick is held and no buff
        // blocks movement. Otherwise the run animation is switched off on each physics step.
        if (_IsMove && _PlayerState._IsCanMove)
        {
            transform.Translate(_FackPR.forward * Time.deltaTime * _MoveSpeed * _PlayerState._BuffMoveSpeed);
            _PlayerAM.RunAni(true);
            AudioManager._Instance.MoveAudio(_AudioMoveName,transform);

        }
        else
        {
            _PlayerAM.RunAni(false);
        }
    }

    public void NotMove()
    {
        _PlayerState._IsCanMove = false;
        Vector3 targetPos = new Vector3(0f, 0f, 0.64f);
        // Vector3.Lerp clamps t to 0..1, so a t of 5000 places the player at targetPos at once.
        // Movement stays blocked afterwards, since nothing here resets _IsCanMove.
        transform.position = Vector3.Lerp(transform.position, targetPos, 5000);
        _PlayerAM.RunAni(true);
        StartCoroutine(Run());
    }

    private IEnumerator Run()
    {
        // The run animation stays on for 500 seconds before Run switches it off.
        yield return new WaitForSeconds(500f);
        _PlayerAM.RunAni(false);
    }

    //角色转向
    private void PlayerRotation()
    {
        // Needs an active aim stick, no rotation-blocking buff and the button flag. LerpUnclamped
        // at 0.5 gives the midpoint of _Rota and _RotaFinal, and because _Rota is recaptured on
        // each stick callback, the barrel closes half the remaining gap per stick event.
        if (_IsRota && _PlayerState._IsCanRotation&&_IsCanRota)
        {
            _PlayerRotation.rotation = Quaternion.LerpUnclamped(_Rota, _RotaFinal, 0.5f);
        }
    }

    //角色射击
    private void PlayerShoot()
    {
        // Fires on every frame the aim stick is held. _Level picks the NewPlayerShoot method, and
        // any other value fires nothing.
        if (_PlayerState._IsCanShoot&&!_PlayerState._IsDie&&_IsCanRota)
        {
            if (_IsRota||_IsShoot)
            {
                switch (_Level)
                {
                    case NewLevel.Level1:
                        this.GetComponent<NewPlayerShoot>().ShootLevel1(_ShootPosition, _PlayerRotation.rotation);
                        break;
                    case NewLevel.Level2:
                        this.GetComponent<NewPlayerShoot>().ShootLevel2(_ShootPosition, _PlayerRotation.rotation);
                        break;
                    case NewLevel.Level3:
                        this.GetComponent<NewPlayerShoot>().ShootLevel3(_ShootPosition, _PlayerRotation.rotation);
                        break;
                    default:
                        break;
                }
            }
        }

    }

    //角色大招
    public void PlayerSuperBulletShoot()
    {
        // In this tutorial the super shot only shows a tip, and only when the skill cooldown has
        // ended and the player is alive.
        if (!_PlayerState._IsDie&&_PlayerState._IsCanShoot&&!_IsCD)
        {
            TipManager._Instance.ShowGameTip("新手教程，暂不可用");
        }

    }

    //Dash
    public void NewPlayerDash()
    {
        // The dash is likewise only a tip, reachable once the dash countdown started in Start has
        // run out.
        if (!_IsCDDash && !_PlayerState._IsDie)
        {
            TipManager._Instance.ShowGameTip("新手教程，暂不可用");
        }
    }

    /// <summary>
    /// 开启CD
    /// </summary>
    public void CoolingDown()
    {
        StartCoroutine(CoolingDownIE());
    }

    /// <summary>
    /// CD
    /// </summary>
    /// <returns></returns>
    public IEnumerator CoolingDownIE()
    {
        _IsCD = true;
        NewGameMainPanel._Instance.CoolingDown(1, 1, _CDtimer.ToString());
        // The counter i is never advanced, so the loop runs while _CDtimer is above zero, one
        // second per step. With _CD and _CDtimer both 10, the bar value goes 0.9, 0.8 … 0 over ten
        // seconds.
        for (int i = 0; i < _CDtimer; )
        {
            yield return new WaitForSeconds(1);
            _CDtimer--;
            float value =_CDtimer / _CD;
            NewGameMainPanel._Instance.CoolingDown(1, value, _CDtimer.ToString());
        }

        // The first argument 0 hides the bar. _CDtimer is then restored to _CD so the next
        // countdown starts from the full duration, discarding any negative value a graze left.
        NewGameMainPanel._Instance.CoolingDown(0, 1, _CDtimer.ToString());

        _CDtimer = _CD;
        _IsCD = false;
    }

    /// <summary>
    /// 开启Dash-CD
    /// </summary>
    public void CoolingDownDash()
    {
        StartCoroutine(CoolingDownDashIE());
    }

    /// <summary>
    /// Dash-CD
    /// </summary>
    /// <returns></returns>
    public IEnumerator CoolingDownDashIE()
    {
        // Unlike the skill timer, the dash timer is reset at the start. With _DashCDTime at 1000,
        // the bar drops by 0.001 each second.
        _DashCDTimer = _DashCDTime;
        _IsCDDash = true;
        NewGameMainPanel._Instance.NewCoolingDownDash(1, 1, _DashCDTimer.ToString());
        for (int i = 0; i < _DashCDTimer; )
        {
            yield return new WaitForSeconds(1f);
            _DashCDTimer--;
            float value = _DashCDTimer / _DashCDTime;
            NewGameMainPanel._Instance.NewCoolingDownDash(1, value, _DashCDTimer.ToString());
        }
        NewGameMainPanel._Instance.NewCoolingDownDash(0, 1, _DashCDTimer.ToString());
        _IsCDDash = false;
    }

    //玩家擦弹
    public void MissRange()
    {
        // A graze cuts 2 seconds from the running skill countdown. The taunt panel shows only
        // while _IsNoHurt is still true, and both this method and a bullet in CeHurt clear it.
        _CDtimer -= 2f;
        if (_IsNoHurt)
        {
            _UIObj.GetComponent<NewGameMainPanel>().HaHa();
        }
        _IsNoHurt = false;
        // One second later ChaDan disables the capsule collider on the player's third child.
        StartCoroutine(ChaDan());
        TipManager._Instance.ShowGameTip("擦弹成功");
    }

    /// <summary>
    /// 关闭伤害范围1
    /// </summary>
    /// <returns></returns>
    IEnumerator ChaDan()
    {
        yield return new WaitForSeconds(1f);
        transform.GetChild(2).GetComponent<CapsuleCollider>().enabled = false;
    }

    //玩家使用道具
    public void PlayerItem()
    {
        // "NULL" is the no-item marker set in Start. Both it and an empty string only log instead
        // of firing.
        if (_Item != "NULL" && _Item != string.Empty)
        {
            _ShootItem(_ShootPosition, _PlayerRotation.rotation);
        }
        else
        {
            Debug.LogError("不能使用 Now _Item = " + _Item  );
        }
    }

    //网络伤害类型
    public void NetDamage(float damage)
    {
        // Reveals the player through IsShowHidePlayer and grants half a second of invincibility
        // through the timed buff path.
        this.GetComponent<IsShowHidePlayer>().IsShow();
        InvincibleList(0.5f);
    }

    //玩家生命变化
    public void PlayerLife(float value)
    {
        // Damage arrives as a negative value, e.g. a bullet passes -1, so 3 HP becomes 2; HP is
        // clamped at 0.
        _PlayerHp += value;
        if (_PlayerHp <= 0)
        {
            // The _IsDie guard makes the game-over panel and the 90-degree barrel tilt happen only
            // once. PlayerState's death flag, which stops rotation, shooting and stick steering,
            // is set on every lethal call.
            if (!_IsDie)
            {
                _IsDie = true;
                GameObject.Find("GameMainPanel").GetComponent<NewGameMainPanel>().OnShowCloseGame();
                _PlayerRotation.Rotate(90, 0, 0);
            }
            _PlayerHp = 0;
            _PlayerState._IsDie = true;
        }
        NewGameMainPanel._Instance.SetCurrentHp(_PlayerHp);
    }

    #region Buff 处理

    /// <summary>
    /// 增加或减少移动速度
    /// </summary>
    /// <param name="bufftype"></param>
    /// <param name="speed"></param>
    /// <param name="keeptime"></param>
    public void BuffSpeedList(string bufftype,float speed, float keeptime)
    {
        // Keep-time overloads run PlayerBuff's coroutine on this component, so disabling or
        // destroying this object also stops it. The bool overloads forward an add or remove by
        // type directly.
        StartCoroutine(_PlayerBuff.BuffSpeedListIE(bufftype,speed, keeptime));
    }

    public void BuffSpeedList(bool isAdd, string type,float speed)
    {
        _PlayerBuff.BuffSpeedList(isAdd, type, speed);
    }

    public void InvincibleList(float keeptime)
    {
        StartCoroutine(_PlayerBuff.InvincibleListIE(keeptime));
    }

    public void InvincibleList(bool isadd, string type)
    {
        _PlayerBuff.InvincibleList(isadd, type);
    }

    public void CollisionBulletList(float keeptime)
    {
        StartCoroutine(_PlayerBuff.CollisionBulletListIE(keeptime));
    }

    public void CollisionBulletList(bool isadd, string type)
    {
        _PlayerBuff.CollisionBulletList(isadd, type);
    }

    public void CanMoveList(float keeptime)
    {
        StartCoroutine(_PlayerBuff.MoveListIE(keeptime));
    }

    public void CanMoveList(bool isadd,string type)
    {
        _PlayerBuff.CanMoveList(isadd, type);
    }

    public void CanRotationList(float keeptime)
    {
        StartCoroutine(_PlayerBuff.RotationListIE(keeptime));
    }

    public void CanRotationList(bool isadd, string type)
    {
        _PlayerBuff.CanRotationList(isadd, type);
    }

    public void CanShootList(float keeptime)
    {
        StartCoroutine(_PlayerBuff.CanShootListIE(keeptime));
    }

    public void CanShootList(bool isadd, string type)
    {
        _PlayerBuff.CanShootList(isadd, type);
    }

    #endregion

    //摇杆移动
    private void onMoveEnd()
    {
        _IsMove = false;
    }

    //摇杆移动Rotation变化
    private void JoystickHandlerMoving()
    {
        // The name check confirms the stored stick is the move stick; a dead player cannot re-aim
        // or move.
        if (_Movejoystick.name != "Move Joystick")
        { return; }

        if (_PlayerState._IsDie)
        { return; }

        float _Horizon = this._Movejoystick.axisX.axisValue;
        float _Vertical = this._Movejoystick.axisY.axisValue;

        Quaternion _From = _FackPR.rotation;
        // LookRotation turns the stick axes into a heading on the ground plane, and blending at
        // 0.5 moves _FackPR halfway toward it on each callback.
        Quaternion _To = Quaternion.LookRotation(new Vector3(_Horizon, 0, _Vertical));
        _FackPR.rotation = Quaternion.LerpUnclamped(_From, _To, 0.5f);

        // The real barrel follows the move direction only while the aim stick is idle, or always
        // when an object named OneToOne exists.
        if (GameObject.Find("OneToOne") != null || !_IsRota)
        {
            _PlayerRotation.rotation = _FackPR.rotation;
        }

        _IsMove = true;
    }

    //按键旋转触发时才运行
    private void onRotationEnd()
    {
        _IsRota = false;
        _IsShoot = false;
    }

    //摇杆旋转Rotation变化
    private void JoystickHandlerRotation()
    {
        if (_Rotationjoystick.name != "Rotation Joystick")
        { return; }

        float _Horizon = this._Rotationjoystick.axisX.axisValue;
        float _Vertical = this._Rotationjoystick.axisY.axisValue;
        // Stores the current barrel rotation and the stick heading for PlayerRotation, and sets
        // the flag that both rotation and shooting wait on. Death or a rotation-blocking buff
        // makes the stick be ignored.
        if (_PlayerState._IsCanRotation&&!_PlayerState._IsDie)
        {
            _Rota = _PlayerRotation.rotation;
            _RotaFinal = Quaternion.LookRotation(new Vector3(_Horizon, 0, _Vertical));

            _IsRota = true;
        }
    }
    //玩家射击
    private void JoystickHandlerShoot()
    {
    }



    #endregion
}
