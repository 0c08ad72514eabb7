/*
 * Drives one fighter in a networked arena shooter, with `_CtrlType` choosing the controller.
 * `playerRo` is the local human, using on-screen joysticks (or optional WASD keys). `Computer`
 * hands decisions to an added `AI` component. `Net` is a remote copy that is moved toward
 * positions received from the server. Local and AI units send their x/z position and heading as
 * integer packets; remote copies receive them through `NetForecastInfo` and follow them in
 * `NetUpdate`. `SetAttribute` has to run before `Start`, because `Start` reads `_Weapon`. Health
 * changes go through `PlayerLife`, which handles death, network reports and the HUD. Move, rotate,
 * shoot and invincibility locks live in `PlayerBuff`, and `PlayerState` flags gate each action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class Player : MonoBehaviour
{
    public AI _AI = null;
    public bool _IsAI = false;
    /// <summary>
    /// Compared with `GameMag._Instant._Id` to tell whether this object is the local player's own
    /// fighter; several UI and network steps run only when they match.
    /// </summary>
    public string _Id = "";
    public int _Team = 0;
    public string _NickName = "";
    /// <summary>
    /// Only the value 1 is tested, and on the local role object: AI fighters are stepped only on
    /// the client whose own role has `_IsOwner == 1`.
    /// </summary>
    public int _IsOwner = 0;
    public int _MissRangeNum = 0;     //擦弹次数    
    public int _ItemNum = 0;          //吃道具数量
    public int _GloveNum = 0;         //吃手套数量
    public enum CtrlType
    {
        None,
        Computer,
        Net,
        playerRo
    }
    /// <summary>
    /// Selects the branch taken in `Update`, `LateUpdate` and `FixedUpdate`, and whether joystick
    /// listeners and the skill area are wired in `Start`.
    /// </summary>
    public CtrlType _CtrlType = CtrlType.playerRo;    //区分电脑还是玩家 PlayerRo还是computer    
    /// <summary>
    /// `PlayerItem` treats both an empty string and the literal "NULL" as holding no item.
    /// </summary>
    public string _Item = string.Empty;

    Transform _PlayerRotation = null;
    private Transform _ShootPosition = null;  //武器发射位置
    private Transform _SuperSkillPosition = null; //SKillArea下面的发射位置
    public AnimatorManager _PlayerAM = null; //动画信息

    ETCJoystick _Movejoystick = null; //玩家左手摇杆
    ETCJoystick _Rotationjoystick = null; //玩家右手摇杆
    ETCJoystick _Skilljoystick = null; //技能发射手柄

    /// <summary>
    /// Not read by any method shown here.
    /// </summary>
    Vector3 _Vector = Vector3.zero;

    /// <summary>
    /// Found in `Start` by scene name, so every `Player` resolves the same scene object. Only the
    /// `playerRo` paths turn or read it, using its forward axis as the move direction.
    /// </summary>
    Transform _FackPR = null;//用于幻想瞄准的物体 （就是PlayerPR）这样做为了把方向矢量和位置信息分开，玩家静止时只有后者变化方便控制
    /// <summary>
    /// Start and target rotations for the right stick. `PlayerRotation` blends from `_Rota` toward
    /// `_RotaFinal` each frame, and both are refreshed on every stick event.
    /// </summary>
    private Quaternion _Rota;  //记录起始角度信息 （用于左手摇杆控制时的旋转角度平滑）
    private Quaternion _RotaFinal; //记录最终角度信息 （用于左手摇杆控制时的旋转角度平滑）

    private bool _IsMove = false;   //判断玩家有没有移动
    private bool _IsRota = false;   //判断玩家是否可以旋转
    private bool _IsShoot = false;   //判断玩家是否射击

    private PlayerOptions _PlayerOptions = null; //角色的装备部位
    public Weapon _Weapon = null; //玩家武器
    public PlayerState _PlayerState = null; //玩家的状态

    public float _MoveSpeed = 0;      //人物移动速度
    /// <summary>
    /// Used as a lerp fraction, not in degrees per second: 0.5 moves a rotation halfway toward its
    /// target per blend.
    /// </summary>
    public float _RotaSpeed = 0.5f;   //人物旋转速度
    public float _PlayerHp = 0;       //人物血量
    /// <summary>
    /// Counts down the super-skill cooldown in whole seconds. `SetAttribute` loads it from
    /// `_SuperBullet._ShootSpeed`, and `CoolingDownIE` resets it to that value when the countdown
    /// ends.
    /// </summary>
    public float _CDtimer = 0;        //记录武器的总CD时间
    public bool _IsCD = false;        //武器不能发射
    private float _DashCDTimer = 0;     //Dash的CD时间
    private bool _IsCDDash = false;     //Dash是否在CD

    /// <summary>
    /// Chooses which of the weapon's three shot patterns `PlayerShoot` and `AIPlayerShoot` fire.
    /// </summary>
    public Level _Level = Level.Level1;  //武器的等级
    public delegate void ShootItem(Transform pos, Quaternion qua);//使用道具
    /// <summary>
    /// Invoked by `PlayerItem` with the shoot position and turret rotation; it has to be assigned
    /// before an item is used.
    /// </summary>
    public ShootItem _ShootItem = null;//使用道具
    private float _DashKeepTime = 0.5f;       //刺突BUFF持续时间
    private float _DashCDTime = 6;            //刺突CD时间

    private PlayerBuff _PlayerBuff = null;   //角色buff类

    private GameObject _PlayerInfoPanel = null;   //角色信息面板
    private PlayerInfoPanelManager _PlayerIPM = null;

    /// <summary>
    /// Swapped to "Fly" while the laser-gun super form is active and back to "FootStep" when it
    /// ends.
    /// </summary>
    private string _AudioMoveName = "FootStep";    //移动音效

    //检测位移信息专用
    Vector3 _LPos;
    Vector3 _LRot;

    //预测位置
    Vector3 _FPos; //预测的位置
    Vector3 _FRot; //预测的角度
    //预测两次数据到达的时间间隔
    float _LastSendInfoTime = float.MinValue;

    /// <summary>
    /// With 1, `NetUpdate`'s lerps land exactly on the forecast each frame, so remote units jump to
    /// the latest predicted pose.
    /// </summary>
    float _Delta = 1f; //预测的角度和位置占的比重
    /// <summary>
    /// Starts at `float.MinValue`, so the first packet always counts as a long gap and is applied
    /// directly.
    /// </summary>
    float _LastRecvInfoTime = float.MinValue;

    public bool _IsGameOver = false;              //游戏是否结束
    /// <summary>
    /// True means no glide is pending. `OneToColliderPosition` clears it, and `MoveTo` sets it
    /// again on arrival.
    /// </summary>
    bool _IsOver = true;                          //判断坦克走到指定位置
    Vector3 _Target = Vector3.zero;               //坦克将要到达的目标位置

    /// <summary>
    /// Off until Keypad9 is pressed; after that WASD moves the player in addition to the joystick.
    /// </summary>
    bool _IsKeyboardMove = false;                 //判断是否可以通过按键控制角色移动

    /// <summary>
    /// Spawns a bullet fired by another client, stamping it with the shooter's id and team so hits
    /// can be attributed.
    /// </summary>
    public void NetShoot(Vector3 pos, Vector3 rot, string bulletType, int team, string id)
    {
        GameObject _GO = PrefableManager._Instance.LoadPrefabsBullet(bulletType);
        GameObject go = Instantiate(_GO, pos, Quaternion.Euler(rot));
        go.GetComponent<BulletData>()._ID = id;
        go.GetComponent<BulletData>()._Team = team;
    }

    //单人玩法创建子弹
    public void OneNetShoot(Vector3 pos, Vector3 rot, string bulletType, int team, string id)
    {
        GameObject _GO = PrefableManager._Instance.LoadPrefabsBullet(bulletType);
        GameObject go = Instantiate(_GO, pos, Quaternion.Euler(rot));
        go.GetComponent<BulletData>()._ID = id;
        go.GetComponent<BulletData>()._Team = 6;
    }

    public void NetCreateItem(string itemName, Vector3 pos, Vector3 rot)
    {
        GameObject go = PrefableManager._Instance.LoadPrefabsItem(itemName);
        Instantiate(go, pos, Quaternion.Euler(rot));
    }

    /// <summary>
    /// Tips the given transform 90 degrees about its x axis.
    /// </summary>
    public void NetRoleDie(Transform tran)
    {
        tran.Rotate(90, 0, 0);
    }

    /// <summary>
    /// The child lookups expect a "PlayerRotation" child holding a "ShootPosition". The three
    /// joysticks are taken from the "EasyTouchControlsCanvas" scene object and wired only for the
    /// local human; stick release events clear the move or rotate flags. `SwitchSkillArea` and
    /// `SetPlayerInfoPanel` read `_Weapon`, so `SetAttribute` must already have run.
    /// </summary>
    private void Start()
    {
        _PlayerRotation = transform.Find("PlayerRotation").transform;
        _ShootPosition = _PlayerRotation.Find("ShootPosition").transform;
        _PlayerBuff = GetComponent<PlayerBuff>();

        if (_CtrlType == CtrlType.playerRo)
        {
            _Movejoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Move Joystick").GetComponent<ETCJoystick>();
            _Rotationjoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Rotation Joystick").GetComponent<ETCJoystick>();
            _Skilljoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Skill Joystick").GetComponent<ETCJoystick>();

            _Movejoystick.onMoveEnd.AddListener(() => { this.onMoveEnd(); });
            _Movejoystick.OnPressLeft.AddListener(() => { this.JoystickHandlerMoving(); });
            _Movejoystick.OnPressRight.AddListener(() => { this.JoystickHandlerMoving(); });
            _Movejoystick.OnPressUp.AddListener(() => { this.JoystickHandlerMoving(); });
            _Movejoystick.OnPressDown.AddListener(() => { this.JoystickHandlerMoving(); });

            _Rotationjoystick.onMoveEnd.AddListener(() => { this.onRotationEnd(); });
            _Rotationjoystick.OnPressLeft.AddListener(() => { this.JoystickHandlerRotation(); });
            _Rotationjoystick.OnPressRight.AddListener(() => { this.JoystickHandlerRotation(); });
            _Rotationjoystick.OnPressUp.AddListener(() => { this.JoystickHandlerRotation(); });
            _Rotationjoystick.OnPressDown.AddListener(() => { this.JoystickHandlerRotation(); });
            _Rotationjoystick.onTouchStart.AddListener(() => { this.JoystickHandlerShoot(); });
        }

        _FackPR = GameObject.Find("FackPlayerRotation").transform;
        if (_CtrlType == CtrlType.playerRo)
        {
            SwitchSkillArea();
            // Calls `SendLastTime` by name on this object after 1 second and then every 60
            // seconds.
            InvokeRepeating("SendLastTime", 1, 60);
        }
        if (GameMag.SelectScene() == GameMag._OneAndOneScene || GameMag.SelectScene() == GameMag._SampleScene)
        {
            StartCoroutine(StartVsPanel());
        }

        SetPlayerInfoPanel();
    }
    /// <summary>
    /// 产生AI
    /// </summary>
    public void SetAi()
    {
        // Adds an `AI` component and gives it a back reference, so the AI can read and drive this
        // fighter.
        _AI = gameObject.AddComponent<AI>();
        _AI._Player = this;
    }

    /// <summary>
    /// 不可控制
    /// </summary>
    public void NoneCtrl()
    {
        switch (_CtrlType)
        {
            case CtrlType.None:
                break;
        }
    }

    /// <summary>
    /// Remote copies interpolate, and the local human reads input and continues any pending glide.
    /// Team 1 AI is stepped here and team 2 AI in `LateUpdate`. AI runs only on the owner client,
    /// while alive, after the versus intro is over, and before game over.
    /// </summary>
    private void Update()
    {
        if (_CtrlType == CtrlType.Net)
        {
            NetUpdate();
        }
        else if (_CtrlType == CtrlType.Computer && GameMag._Instant._RoleObj.GetComponent<Player>()._IsOwner == 1 && _PlayerHp > 0 && GameMainPanelManager._Instance.IsPlayerVsOver() && !_IsGameOver && _Team == 1)
        {
            CombuterCtrl();
        }
        else if (_CtrlType == CtrlType.playerRo)
        {
            PlayerCtrl();
            MoveTo();
        }
    }

    private void LateUpdate()
    {
        if (_CtrlType == CtrlType.Computer && GameMag._Instant._RoleObj.GetComponent<Player>()._IsOwner == 1 && _PlayerHp > 0 && GameMainPanelManager._Instance.IsPlayerVsOver() && !_IsGameOver && _Team == 2)
        {
            CombuterCtrl();
        }
    }
    /// <summary>
    /// Zeroing the rigidbody velocity every physics step stops collision impulses from pushing the
    /// fighter, since all movement is done with `Translate`.
    /// </summary>
    private void FixedUpdate()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        if (_CtrlType == CtrlType.playerRo && !_PlayerState._IsDie)
        {
            PlayerMove();
        }
    }

    /// <summary>
    /// Runs only for the local player's own fighter. It hides both joysticks until the versus intro
    /// panel reports finished. In 3v3 it first waits until six players are registered. It then
    /// starts the super and dash cooldowns, so both begin the match unavailable.
    /// </summary>
    IEnumerator StartVsPanel()
    {
        if (_Id != GameMag._Instant._Id)
        {
            yield break;
        }
        _Movejoystick.activated = false;
        _Movejoystick.visible = false;
        _Rotationjoystick.activated = false;
        _Rotationjoystick.visible = false;

        if (GameMag.SelectScene() == GameMag._OneAndOneScene)
        {
            GameMainPanelManager._Instance.Set1VS1Icon(GameMag._Instant._RoleObj.GetComponent<Player>(), BattleManager._Instance._EnemyList[0].GetComponent<Player>());
        }
        else if (GameMag.SelectScene() == GameMag._SampleScene)
        {
            // The 3v3 icons need the complete friend and enemy lists, so this waits for all six
            // fighters.
            yield return new WaitUntil(() => BattleManager._Instance.playerLists.Count == 6);
            GameMainPanelManager._Instance.Set3VS3Icon(BattleManager._Instance._FriendList, BattleManager._Instance._EnemyList);
        }
        yield return new WaitUntil(() => GameMainPanelManager._Instance.IsPlayerVsOver());

        _Movejoystick.activated = true;
        _Movejoystick.visible = true;
        _Rotationjoystick.activated = true;
        _Rotationjoystick.visible = true;
        if (_CtrlType == CtrlType.playerRo || _CtrlType == CtrlType.Computer)
        {
            CoolingDown();
            CoolingDownDash();
            GameMainPanelManager._Instance.SetCurrentHp(this);
        }
    }
    /// <summary>
    /// 玩家控制
    /// </summary>
    public void PlayerCtrl()
    {
        switch (_CtrlType)
        {
            case CtrlType.playerRo:
                if (!_PlayerState._IsDie)
                {
                    PlayerRotation();
                    PlayerShoot();
                }
                if (_IsMove || _IsRota )
                {
                    if (Time.time - _LastSendInfoTime > 0.02f && GameMag.SelectScene() != GameMag._SoloOneSampleScene)
                    {
                        SendUnitInfo();
                        _LastSendInfoTime = Time.time;
                    }
                }
                if (Input.GetKeyDown(KeyCode.Keypad9))
                {
                    _IsKeyboardMove = true;
                }
                if (_IsKeyboardMove)
                {
                    // Pairs are checked before single keys so diagonals win. Normalizing (1,0,1)
                    // to about (0.707,0,0.707) keeps diagonal speed equal to straight speed.
                    if (Input.GetKey("w") && Input.GetKey("d"))
                    {
                        Vector3 vectorwd = new Vector3(1, 0, 1);
                        transform.Translate(vectorwd.normalized * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);
                    }
                    else if (Input.GetKey("d") && Input.GetKey("s"))
                    {
                        Vector3 vectorsd = new Vector3(1, 0, -1);
                        transform.Translate(vectorsd.normalized * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);
                    }
                    else if (Input.GetKey("a") && Input.GetKey("w"))
                    {
                        Vector3 vectorda = new Vector3(-1, 0, 1);
                        transform.Translate(vectorda.normalized * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);
                    }
                    else if (Input.GetKey("s") && Input.GetKey("a"))
                    {
                        Vector3 vectorsa = new Vector3(-1, 0, -1);
                        transform.Translate(vectorsa.normalized * _MoveSpeed * Time.deltaTime * _PlayerState._BuffMoveSpeed);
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
                if (Input.GetKeyDown(KeyCode.Keypad1))
                {
                    _Level = Level.Level1;
                }
                if (Input.GetKeyDown(KeyCode.Keypad2))
                {
                    _Level = Level.Level2;
                }
                if (Input.GetKeyDown(KeyCode.Keypad3))
                {
                    _Level = Level.Level3;
                }
                if (Input.GetKeyDown(KeyCode.Keypad4))
                {
                    Debug.LogError("擦弹成功");
                    // Cuts the running super cooldown by 20 s; `CoolingDownIE` ends once it
                    // reaches zero or below.
                    _CDtimer -= 20;
                }
                break;
        }
    }

    /// <summary>
    /// 电脑控制
    /// </summary>
    public void CombuterCtrl()
    {
        if (_CtrlType != CtrlType.Computer)
        {
            return;
        }

        if (_AI.IsShoot() && _PlayerState._IsCanShoot)
        {
            AIPlayerShoot();
        }
        // A move-speed multiplier of zero is how a freeze is expressed, so the AI does not path or
        // send its position while frozen. A move lock (a throw that carries the fighter) stops the
        // AI's own steps too, but its position is still sent.
        _AI._IsCanMove = _PlayerState._BuffMoveSpeed == 0 ? false : _PlayerState._IsCanMove;
        if (_PlayerState._BuffMoveSpeed != 0)
        {
            if (_AI._IsCanMove)
            {
                _AI.GetMoveTarget();
            }
            AISendUnitInfo();
        }
    }

    /// <summary>
    /// Packet layout is "UA", the unit id, x, z and heading y, each scaled by 10000 and truncated.
    /// For example, x = 1.23456 becomes 12345, giving four decimal places of precision.
    /// </summary>
    public void AISendUnitInfo()
    {
        ProtocolBytes protocol = new ProtocolBytes();
        Vector3 p = transform.position;
        // Heading comes from the first child, not the root, because aiming rotates the child while
        // the root keeps its orientation.
        Vector3 b = transform.GetChild(0).eulerAngles;
        protocol.AddString("UA");
        protocol.AddString(_Id);
        protocol.AddInt((int)(p.x * 10000));
        protocol.AddInt((int)(p.z * 10000));
        protocol.AddInt((int)(b.y * 10000));

        NetMgr._SrvConn.Send(protocol);
    }

    /// <summary>
    /// Same level switch as `PlayerShoot`, but without the stick check; the AI's `IsShoot` decides
    /// when to fire.
    /// </summary>
    private void AIPlayerShoot()
    {
        if (_Weapon != null && !_PlayerState._IsDie)
        {
            switch (_Level)
            {
                case Level.Level1:
                    _Weapon.ShootLeve1(_ShootPosition, _PlayerRotation.rotation);
                    break;
                case Level.Level2:
                    _Weapon.ShootLeve2(_ShootPosition, _PlayerRotation.rotation);
                    break;
                case Level.Level3:
                    _Weapon.ShootLeve3(_ShootPosition, _PlayerRotation.rotation);
                    break;
            }
        }
    }

    /// <summary>
    /// 设置角色属性
    /// </summary>
    public void SetAttribute()
    {
        _PlayerOptions = GetComponent<PlayerOptions>();
        _Weapon = _PlayerOptions._PlayerParts._Weapon.GetComponent<Weapon>();
        _Weapon._WeaponData._ID = _Id;
        _Weapon._WeaponData._Team = _Team;
        _MoveSpeed = _Weapon._WeaponData._PlayerMoveSpeed;
        _PlayerHp = _Weapon._WeaponData._PlayerHp;
        _CDtimer = _Weapon._SuperBullet._ShootSpeed;
        _PlayerAM = _Weapon.GetComponent<AnimatorManager>();
        _PlayerAM._PlayerAni = _PlayerOptions._PlayerAni;
        if (_CtrlType == CtrlType.Computer)
        {
            _PlayerAM._TypeWeap = CtrlTypeWeap.Computer;
        }
        else if (_CtrlType == CtrlType.playerRo)
        {
            _PlayerAM._TypeWeap = CtrlTypeWeap.PlayerRo;
        }
        transform.Find("MiniMapSprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/WeaponIcon/" + _Weapon._WeaponData._WeaponType, typeof(Sprite)) as Sprite;
    }

    private void SetPlayerInfoPanel()
    {
        // Creates the floating name and health bar as a child, tilted 45 degrees and placed 3.5
        // units above the fighter.
        _PlayerInfoPanel = Instantiate(PrefableManager._Instance.LoadPrefabsUI("PlayerInfoPanel"));
        _PlayerInfoPanel.transform.SetParent(this.transform);
        _PlayerInfoPanel.transform.eulerAngles = new Vector3(45, -_PlayerInfoPanel.transform.eulerAngles.y, 0);
        _PlayerInfoPanel.transform.localPosition = new Vector3(0, 3.5f, -1);
        _PlayerIPM = _PlayerInfoPanel.GetComponent<PlayerInfoPanelManager>();
        // The local player's own bar keeps the prefab's default colour; other fighters get red for
        // enemies and blue for teammates. `_Team` is turned into a string because
        // `GameMag._Instant._Team` is a string.
        if (_Id != GameMag._Instant._Id)
        {
            if (_Team.ToString() != GameMag._Instant._Team)
            {
                _PlayerIPM.SetColor("xuetiao_hong");
            }
            else
            {
                _PlayerIPM.SetColor("xuetiao_lan");
            }
        }
        _PlayerIPM.SetPlayerID(_NickName);
        _PlayerIPM.SetWeaponIcon(_Weapon._WeaponData._WeaponType);
        _PlayerIPM.SetMaxValue(_Weapon._WeaponData._PlayerHp);
    }

    /// <summary>
    /// Configures the skill joystick's aiming area (shape, sizes, angle) from the current weapon,
    /// so it must be called again whenever the weapon changes.
    /// </summary>
    private void SwitchSkillArea()
    {
        _Skilljoystick.GetComponent<SkillArea>()._Player = this.gameObject;
        _Skilljoystick.GetComponent<SkillArea>().SetAttribute(_Weapon._WeaponData._SkillAreaType, _Weapon._WeaponData._DefultSize, _Weapon._WeaponData._InnerSize, _Weapon._WeaponData._Angle);
    }
    /// <summary>
    /// 重新设置角色属性
    /// </summary>
    public void ReSetAttribute()
    {
        _Weapon = _PlayerOptions._PlayerParts._Weapon.GetComponent<Weapon>();
        _Weapon._WeaponData._ID = _Id;
        _Weapon._WeaponData._Team = _Team;
        _CDtimer = _Weapon._SuperBullet._ShootSpeed;
        _PlayerAM = _Weapon.GetComponent<AnimatorManager>();
        _PlayerAM._PlayerAni = _PlayerOptions._PlayerAni;
        transform.Find("MiniMapSprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/WeaponIcon/" + _Weapon._WeaponData._WeaponType, typeof(Sprite)) as Sprite;
        GameMainPanelManager._Instance.SetCurrentPlayerInitialize(GameMag._Instant._RoleObj.GetComponent<Player>());
        SwitchSkillArea();
    }

    /// <summary>
    /// Remote copies only. It blends from the current pose toward the forecast; position moves the
    /// root, while rotation is applied to the turret child.
    /// </summary>
    private void NetUpdate()
    {
        Vector3 p = transform.position;
        Vector3 b = transform.eulerAngles;
        if (_Delta > 0)
        {

            transform.position = Vector3.Lerp(p, _FPos, _Delta);
            _PlayerRotation.rotation = Quaternion.Lerp(Quaternion.Euler(b), Quaternion.Euler(_FRot), _Delta);
        }
    }

    /// <summary>
    /// Records a received pose. With the factor 1, the forecast equals the new sample. A gap of
    /// more than 0.3 s since the previous packet also sets the forecast straight to the sample. The
    /// sample is then kept as the base for the next packet.
    /// </summary>
    public void NetForecastInfo(Vector3 nPos, Vector3 nRot)
    {
        _FPos = _LPos + (nPos - _LPos) * 1;
        _FRot = _LRot + (nRot - _LRot) * 1;

        if (Time.time - _LastRecvInfoTime > 0.3f)
        {
            _FPos = nPos;
            _FRot = nRot;
        }
        _LPos = nPos;
        _LRot = nRot;
        _LastRecvInfoTime = Time.time;
    }

    /// <summary>
    /// Seeds the last and forecast poses from the current transform, so the first `NetUpdate` does
    /// not pull a remote unit toward the origin.
    /// </summary>
    public void InitNetCtrl()
    {
        _LPos = transform.position;
        _LRot = transform.eulerAngles;
        _FPos = transform.position;
        _FRot = transform.eulerAngles;
    }

    /// <summary>
    /// Same encoding as `AISendUnitInfo`, but tagged "UI" and carrying no id.
    /// </summary>
    public void SendUnitInfo()
    {
        ProtocolBytes protocol = new ProtocolBytes();
        Vector3 p = transform.position;
        Vector3 b = transform.GetChild(0).eulerAngles;
        protocol.AddString("UI");
        protocol.AddInt((int)(p.x * 10000));
        protocol.AddInt((int)(p.z * 10000));
        protocol.AddInt((int)(b.y * 10000));

        NetMgr._SrvConn.Send(protocol);
    }
    /// <summary>
    /// 玩家的移动
    /// </summary>
    private void PlayerMove()
    {
        if (_IsMove && _PlayerState._IsCanMove)
        {
            if (!_PlayerState._IsOverSpeed)
            {
                transform.Translate(_FackPR.forward * Time.deltaTime * _MoveSpeed * _PlayerState._BuffMoveSpeed);
            }
            else
            {
                transform.Translate(_FackPR.forward * Time.deltaTime * 18 * _PlayerState._BuffMoveSpeed);
            }
            _PlayerAM.RunAni(true);
            AudioManager._Instance.MoveAudio(_AudioMoveName, transform);
        }
        else
        {
            _PlayerAM.RunAni(false);
        }
    }

    /// <summary>
    /// 玩家的旋转
    /// </summary>
    private void PlayerRotation()
    {
        if (_CtrlType == CtrlType.playerRo)
        {
            if (_IsRota && _PlayerState._IsCanRotation)
            {
                // `_Rota` holds the start from the last stick event, so between events this yields
                // the same midpoint. Each new event restarts from the current rotation, so
                // repeated events close half the remaining gap at 0.5.
                _PlayerRotation.rotation = Quaternion.LerpUnclamped(_Rota, _RotaFinal, _RotaSpeed);
            }
        }
    }

    /// <summary>
    /// 玩家的射击
    /// </summary>
    private void PlayerShoot()
    {
        if (_Weapon != null && _PlayerState._IsCanShoot && !_PlayerState._IsDie)
        {
            // Holding the aim stick is enough to fire; the level selects the weapon's shot
            // pattern.
            if ((_IsRota || _IsShoot))
            {
                switch (_Level)
                {
                    case Level.Level1:
                        _Weapon.ShootLeve1(_ShootPosition, _PlayerRotation.rotation);
                        break;

                    case Level.Level2:
                        _Weapon.ShootLeve2(_ShootPosition, _PlayerRotation.rotation);
                        break;

                    case Level.Level3:
                        _Weapon.ShootLeve3(_ShootPosition, _PlayerRotation.rotation);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// 大招时的发射
    /// </summary>
    public void PlayerSuperBulletShoot()
    {
        if (_Weapon != null && !_PlayerState._IsDie && _PlayerState._IsCanShoot)
        {
            if (!_IsCD)
            {
                if (_Weapon._WeaponData._SkillAreaType == SkillAreaType.None)
                {
                    _SuperSkillPosition = _ShootPosition;
                }
                else
                {
                    _SuperSkillPosition = transform.Find("SkillArea").GetChild(0);
                }

                _Weapon.ShootLevelSuperBullet(_SuperSkillPosition, _SuperSkillPosition.rotation);
                CoolingDown();
            }
        }
    }

    /// <summary>
    /// dash技能
    /// </summary>
    public void PlayerDash()
    {
        if (!_IsCDDash && !_PlayerState._IsDie)
        {
            if (GameMag.SelectScene() == GameMag._SoloOneSampleScene)
            {
                Dash(_DashKeepTime);
            }
            else
            {
                BulletManager._Instance.Dash(_DashKeepTime);
            }
        }
    }

    /// <summary>
    /// 冷却时间
    /// </summary>
    public void CoolingDown()
    {
        StartCoroutine(CoolingDownIE());
    }

    /// <summary>
    /// 冷却的IE
    /// </summary>
    public IEnumerator CoolingDownIE()
    {
        _IsCD = true;
        GameMainPanelManager._Instance.CoolingDown(1, 1, _CDtimer.ToString());
        for (int i = 0; i < _CDtimer; )
        {
            yield return new WaitForSeconds(1);
            _CDtimer--;
            float value = _CDtimer / _Weapon._SuperBullet._ShootSpeed;
            GameMainPanelManager._Instance.CoolingDown(1, value, _CDtimer.ToString());
        }
        GameMainPanelManager._Instance.CoolingDown(0, 1, _CDtimer.ToString());
        _CDtimer = _Weapon._SuperBullet._ShootSpeed;
        _IsCD = false;
    }

    /// <summary>
    /// Dash的冷却时间
    /// </summary>
    public void CoolingDownDash()
    {
        StartCoroutine(CoolingDownDashIE());
    }

    /// <summary>
    /// Dash的冷却IE
    /// </summary>
    public IEnumerator CoolingDownDashIE()
    {
        _DashCDTimer = _DashCDTime;
        _IsCDDash = true;

        GameMainPanelManager._Instance.CoolingDownDash(1, 1, _DashCDTimer.ToString());
        for (int i = 0; i < _DashCDTimer; )
        {
            yield return new WaitForSeconds(1);
            _DashCDTimer--;
            float value = _DashCDTimer / _DashCDTime;
            GameMainPanelManager._Instance.CoolingDownDash(1, value, _DashCDTimer.ToString());
        }
        GameMainPanelManager._Instance.CoolingDownDash(0, 1, _DashCDTimer.ToString());
        _IsCDDash = false;
    }
    /// <summary>
    /// 成功擦弹改冷却时间
    /// </summary>
    public void MissRange()
    {
        _CDtimer -= 8;
        _DashCDTimer -= 1;
        _MissRangeNum++;
        if (!_PlayerState._IsDie)
        {
            TipManager._Instance.ShowGameTip(_Id, "  擦弹成功。");
        }
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    public void PlayerItem()
    {
        if (_Item != "NULL" && _Item != string.Empty)
        {
            _ShootItem(_ShootPosition, _PlayerRotation.rotation);
        }
        else
        {
            Debug.LogError("不能使用 Now _Item = " + _Item);
            TipManager._Instance.ShowGameTip(_Id, "  道具为空,不能使用。");
        }
    }

    /// <summary>
    /// Brings a hidden fighter back into view and applies the damage. It then grants brief
    /// invincibility: 1 s in the one-player and solo scenes, 0.5 s elsewhere. On the local player's
    /// own fighter it also replays the tween with id "DoAnim" from time 0.
    /// </summary>
    public void NetDamage(float damage)
    {
        if (GetComponent<IsShowHidePlayer>() != null)
        {
            GetComponent<IsShowHidePlayer>().IsShow();
        }
        PlayerLife(-damage);
        if (GameMag.SelectScene() == GameMag._OneSampleScene || GameMag.SelectScene() == GameMag._SoloOneSampleScene)
        {
            InvincibleList(1);
        }
        else
        {
            InvincibleList(0.5f);
        }

        if (_Id == GameMag._Instant._Id)
        {
            DG.Tweening.DOTween.Goto("DoAnim", 0, true);
        }
    }

    /// <summary>
    /// Unless overheal is allowed, the heal is capped at the missing health. For example, with max
    /// 100, current 80 and heal 50, only 20 is added.
    /// </summary>
    public void AddHP(float addhp, bool isCanOver)
    {
        if (!isCanOver)
        {
            float value = _Weapon._WeaponData._PlayerHp - _PlayerHp;
            if (addhp > value)
            {
                addhp = value;
            }
        }
        PlayerLife(addhp);
    }

    /// <summary>
    /// Single entry point for every health change, positive or negative. Health is clamped at 0.
    /// Reaching 0 marks death, plays the die animation, and attaches `PlayerRescue` except in the
    /// solo and 1v1 scenes. It then reports the death in a scene-specific way. The new health is
    /// sent to other clients (except solo), and the HUD and floating bar are refreshed.
    /// </summary>
    public void PlayerLife(float value)
    {
        _PlayerHp += value;
        if (_PlayerHp <= 0)
        {
            _PlayerHp = 0;
            _PlayerState._IsDie = true;
            _PlayerAM.DieAni();
            if (GameMag.SelectScene() != GameMag._SoloOneSampleScene && GameMag.SelectScene() != GameMag._OneAndOneScene)
            {
                gameObject.AddComponent<PlayerRescue>();
            }

            if (_Id == GameMag._Instant._Id)
            {
                // The case labels are literal scene names, so they have to match what
                // `GameMag.SelectScene` returns.
                switch (GameMag.SelectScene())
                {
                    case "SampleScene":
                        NetEvent._Instant.SendData("RoleDie");
                        break;

                    case "OneSampleScene":
                        NetEvent._Instant.SendData(BackRoleDie, "OneToOneRoleDie");
                        break;

                    case "OneAndOneScene":
                        NetEvent._Instant.SendData("RoleDie");
                        break;

                    case "SoloOneSampleScene":
                        GameMainPanelManager._Instance.StopTime();
                        GameObject.FindObjectOfType<SoloBattleManager>().GameOver();
                        NetEvent._Instant.SendData(BackSoloRoleDie, "SoloRoleDie");
                        break;
                }
            }
            // AI deaths are reported by any client that holds this fighter as `Computer`, and only
            // in the 3v3 scene.
            if (_CtrlType == CtrlType.Computer)
            {
                switch (GameMag.SelectScene())
                {
                    case "SampleScene":
                        NetEvent._Instant.SendData("AIRoleDie", _Id, _Team);
                        break;

                    case "OneSampleScene":

                        break;
                }
            }
        }

        //单人模式没有镜像对象
        if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
        {
            NetEvent._Instant.SendData("ResetOwnHp", _PlayerHp);
        }
        GameMainPanelManager._Instance.SetCurrentHp(this);
        _PlayerIPM.SetValue(_PlayerHp);
    }

    /// <summary>
    /// 接收玩家死亡消息 对战或一对一
    /// </summary>
    public void BackRoleDie(ProtocolBase protocol)
    {
        int start = 0;
        ProtocolBytes protocols = (ProtocolBytes)protocol;
        protocols.GetString(start, ref start);
        string id = protocols.GetString(start, ref start);
        int time = protocols.GetInt(start, ref start);
        int mescorecoin = protocols.GetInt(start, ref start);
        int itemscorecoin = protocols.GetInt(start, ref start);
        int escallgirl = protocols.GetInt(start, ref start);
        GameObject gameMainPanel = GameObject.Find("GameMainPanel(Clone)");
        if (gameMainPanel != null)
        {
            gameMainPanel.GetComponent<GameMainPanelLogic>()._IsTime = false;
            int mintime = gameMainPanel.GetComponent<GameMainPanelLogic>()._CountTime;
            if (mintime > time)
            {
                gameMainPanel.GetComponent<GameMainPanelView>()._CtrlNewRecord.selectedIndex = 1;
            }
            NetEvent._Instant.SendData("SetPlayerTime", mintime);
            gameMainPanel.GetComponent<GameMainPanelView>()._CtrlTime.selectedIndex = 1;

            //自己结算
            if (id == _Id)
            {
                GameMainPanelManager._Instance.IsShowAgainGame(1, _MissRangeNum, _ItemNum, mescorecoin, itemscorecoin, 0, 0);
                GameMainPanelManager._Instance.ShowAdver(0);
            }
            //对方晋级
            if (escallgirl < 2)
            {
                GameMainPanelManager._Instance.IsOnClickAgain(1);
            }
            else
            {
                GameMainPanelManager._Instance.IsOnClickAgain(2);
            }
        }
    }

    /// <summary>
    /// 接收玩家死亡消息 单人竞速赛
    /// </summary>
    public void BackSoloRoleDie(ProtocolBase protocol)
    {
        int start = 0;
        ProtocolBytes protocols = (ProtocolBytes)protocol;
        protocols.GetString(start, ref start);
        string id = protocols.GetString(start, ref start);
        int min = protocols.GetInt(start, ref start);
        int second = protocols.GetInt(start, ref start);
        int mintime = 0;
        int secondtime = 0;
        int scorecoin = 0;

        secondtime = (GameMainPanelManager._Instance.GetTimeSecond() * 10 + _MissRangeNum * 10 - _ItemNum * 50);
        mintime = GameMainPanelManager._Instance.GetCountTime();
        scorecoin = Sys._Instance.ScoreCoin(secondtime);
        if (secondtime > second)
        {
            GameMainPanelManager._Instance.NewRecord(2);
            NetEvent._Instant.SendData("SetPlayerTime", mintime, secondtime);
        }
        GameMainPanelManager._Instance.CtrlTime(1);
        GameMainPanelManager._Instance.IsShowAgainGame(1, _MissRangeNum, _ItemNum, 0, 0, scorecoin, secondtime);
        GameMainPanelManager._Instance.IsOnClickAgain(2);
        GameMainPanelManager._Instance.ShowAdver(0);
    }

    public void OnShowClickAgain()
    {
        GameMainPanelManager._Instance.IsOnClickAgain(2);
    }

    /// <summary>
    /// Only asks the server for a revive, for the local fighter or for an AI; the restore itself
    /// happens in `Revive`.
    /// </summary>
    public void PlayerRevive()
    {
        if (_Id == GameMag._Instant._Id)
        {
            NetEvent._Instant.SendData("RoleRevive");
        }
        if (_CtrlType == CtrlType.Computer)
        {
            NetEvent._Instant.SendData("AIRevive", _Id);
        }
    }

    /// <summary>
    /// Adds up to 1000 health, capped at the weapon's max. It restores the minimap icon and
    /// animation. It needs the `PlayerRescue` component added by `PlayerLife`, which exists only in
    /// scenes other than solo and 1v1.
    /// </summary>
    public void Revive()
    {
        _PlayerState._IsDie = false;
        AddHP(1000, false);
        ChangeMiniMapHead(false);
        _PlayerAM.ReviveAni();
        GetComponent<PlayerRescue>().BackRevive();
    }
    /// <summary>
    /// 改变头像指向
    /// </summary>
    public void ChangeMiniMapHead(bool isdeath)
    {
        if (_Team.ToString() == GameMag._Instant._Team)
        {
            int index = 0;
            if (GameMag.SelectScene() == GameMag._OneSampleScene)
            {
                index = OneBattleManager._Instance.GetListIndex(true, _Id);
                if (index != -1)
                {
                    MinMapPanelManager._Instance.PlayerDeath(index, isdeath, true, OneBattleManager._Instance._FriendList, OneBattleManager._Instance._EnemyList);
                }
            }
            else if (GameMag.SelectScene() == GameMag._SampleScene)
            {
                index = BattleManager._Instance.GetListIndex(true, _Id);
                if (index != -1)
                {
                    MinMapPanelManager._Instance.PlayerDeath(index, isdeath, true, BattleManager._Instance._FriendList, BattleManager._Instance._EnemyList);
                }
            }
        }
        else
        {
            int index = 0;
            if (GameMag.SelectScene() == GameMag._OneSampleScene)
            {
                index = OneBattleManager._Instance.GetListIndex(false, _Id);
                if (index != -1)
                {
                    MinMapPanelManager._Instance.PlayerDeath(index, isdeath, false, OneBattleManager._Instance._FriendList, OneBattleManager._Instance._EnemyList);
                }
            }
            else if (GameMag.SelectScene() == GameMag._SampleScene)
            {
                index = BattleManager._Instance.GetListIndex(false, _Id);
                if (index != -1)
                {
                    MinMapPanelManager._Instance.PlayerDeath(index, isdeath, false, BattleManager._Instance._FriendList, BattleManager._Instance._EnemyList);
                }
            }
        }

        if (isdeath)
        {
            if (_Team.ToString() == GameMag._Instant._Team)
            {
                transform.Find("MiniMapSprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/WeaponIcon/Death_Friend", typeof(Sprite)) as Sprite;
            }
            else
            {
                transform.Find("MiniMapSprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/WeaponIcon/Death", typeof(Sprite)) as Sprite;
            }
        }
        else
        {
            transform.Find("MiniMapSprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/WeaponIcon/" + _Weapon._WeaponData._WeaponType, typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// Overloads taking a duration run a timed `PlayerBuff` coroutine on this `Player`. The (bool,
    /// type) overloads add or remove a named entry right away, so each add must later be removed
    /// with the same type string.
    /// </summary>
    public void BuffSpeedList(string bufftype, float speed, float keeptime)
    {
        StartCoroutine(_PlayerBuff.BuffSpeedListIE(bufftype, speed, keeptime));
    }

    public void BuffSpeedList(bool isAdd, string type, float speed)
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

    public void CanMoveList(bool isadd, string type)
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

    public void SkillBuffList(float keeptime, string type)
    {
        StartCoroutine(_PlayerBuff.SkillBuffListIE(keeptime, type));
    }

    public void SkillBuffList(bool isadd, string type)
    {
        _PlayerBuff.SkillBuffList(isadd, type);
    }

    public void AddStateList(StatePanelManager statePanelManager)
    {
        _PlayerBuff.AddStateList(statePanelManager);
    }

    public void RemoveStateList(StatePanelManager statePanelManager)
    {
        _PlayerBuff.RemoveStateList(statePanelManager);
    }

    public StatePanelManager GetStatePanelManager(string type)
    {
        return _PlayerBuff.GetStatePanelManager(type);
    }

    /// <summary>
    /// Doubles the body scale and each level's shot speed, and removing the buff halves them again.
    /// Calls must pair up one add with one remove, or the values drift by a factor of two each
    /// time.
    /// </summary>
    public void ChickenPanSuperBulletBuff(bool isadd)
    {
        if (isadd)
        {
            transform.localScale *= 2;
            _Weapon._Level1._ShootSpeed *= 2;
            _Weapon._Level2._ShootSpeed *= 2;
            _Weapon._Level3._ShootSpeed *= 2;
        }
        else
        {
            transform.localScale /= 2;
            _Weapon._Level1._ShootSpeed /= 2;
            _Weapon._Level2._ShootSpeed /= 2;
            _Weapon._Level3._ShootSpeed /= 2;
        }
    }

    /// <summary>
    /// Teleports instantly, unlike `OneToColliderPosition`, which glides.
    /// </summary>
    public void OneToColliderPos(Vector3 pos)
    {
        transform.position = pos;
    }
    /// <summary>
    /// 碰撞超载传送
    /// </summary>
    /// <param name="pos"></param>
    public void OneToColliderPosition(Vector3 pos)
    {
        _IsOver = false;
        _Target = pos;
        MoveTo();
    }
    /// <summary>
    /// 坦克将要到达的位置
    /// </summary>
    private void MoveTo()
    {
        if (!_IsOver)
        {
            Vector3 dir = _Target - transform.position;
            transform.position = transform.position + dir.normalized * Time.deltaTime * 10;
            if (Vector3.Distance(_Target, transform.position) < 0.5f)
            {
                _IsOver = true;
                transform.position = _Target;
            }
        }
    }

    /// <summary>
    /// 爆炸大招特效
    /// </summary>
    public void MKBSuperBulletEffect(Vector3 pos)
    {
        if (GetComponent<MKBSuperBulletDiaup>() == null)
        {
            StartCoroutine(MKBSuperBulletEffectIE(pos));
        }
    }
    /// <summary>
    /// 爆炸大招IE
    /// </summary>
    private IEnumerator MKBSuperBulletEffectIE(Vector3 pos)
    {
        gameObject.AddComponent<MKBSuperBulletDiaup>();
        GetComponent<MKBSuperBulletDiaup>()._TargetPos = pos;
        CanMoveList(true, "MKBSuperBulletEffectIE");
        CanRotationList(true, "MKBSuperBulletEffectIE");
        CanShootList(true, "MKBSuperBulletEffectIE");
        InvincibleList(true, "MKBSuperBulletEffectIE");
        transform.GetComponent<CapsuleCollider>().isTrigger = true;

        yield return new WaitUntil(() => GetComponent<MKBSuperBulletDiaup>() == null);
        transform.GetComponent<CapsuleCollider>().isTrigger = false;
        CanMoveList(false, "MKBSuperBulletEffectIE");
        CanRotationList(false, "MKBSuperBulletEffectIE");
        CanShootList(false, "MKBSuperBulletEffectIE");
        yield return new WaitForSeconds(0.5f);
        InvincibleList(false, "MKBSuperBulletEffectIE");
    }

    /// <summary>
    /// 雷射枪大招
    /// </summary>
    public void LaserGunAuperBullet(float keeptime)
    {
        StartCoroutine(LaserGunAuperBulletIE(keeptime));
    }
    /// <summary>
    /// 雷射枪大招Ie
    /// </summary>
    private IEnumerator LaserGunAuperBulletIE(float keeptime)
    {
        _Weapon.GetComponent<LaserGunShoot>()._Index = 0;
        _Weapon.GetComponent<LaserGunShoot>()._IsSuperTime = true;
        if (_PlayerRotation.Find("LaserGunModel") != null)
        {
            Destroy(_PlayerRotation.Find("LaserGunModel").gameObject);
        }
        _PlayerInfoPanel.transform.localPosition = new Vector3(0, 5f, 0);
        GameObject go = Instantiate(PrefableManager._Instance.LoadPrefabsPlayer("LaserGunModel"));
        go.transform.SetParent(_PlayerRotation.transform);
        go.transform.localPosition = new Vector3(0, 2f, 0);
        go.transform.localEulerAngles = Vector3.zero;
        go.name = "LaserGunModel";
        _PlayerRotation.Find("Model").gameObject.SetActive(false);
        CollisionBulletList(keeptime);
        _AudioMoveName = "Fly";
        StatePanelManager _SPM = GetStatePanelManager("LaserGunModel");
        if (_Id == GameMag._Instant._Id)
        {
            if (_SPM != null)
            {
                _SPM.ReSetKeeptime(0);
            }
            _SPM = Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel")).GetComponent<StatePanelManager>();
            _SPM.SetType("SuperBulletIcon/LaserGun_LaserGunModel", keeptime, false);
        }
        while (keeptime > 0)
        {
            yield return new WaitForSeconds(1);
            keeptime--;
            if (_SPM != null)
            {
                _SPM.ReSetKeeptime(keeptime);
            }
        }
        Destroy(go);
        // `Destroy` takes effect at the end of the frame, so this waits until `Find` no longer
        // returns the old model before restoring the normal one.
        yield return new WaitUntil(() => _PlayerRotation.Find("LaserGunModel") == null);
        _AudioMoveName = "FootStep";
        _PlayerRotation.Find("Model").gameObject.SetActive(true);
        _Weapon.GetComponent<LaserGunShoot>()._IsSuperTime = false;
        _PlayerInfoPanel.transform.localPosition = new Vector3(0, 3f, 0);
        if (_SPM != null)
        {
            _SPM.ReSetKeeptime(0);
        }
    }

    public void Dash(float keeptime)
    {
        StartCoroutine(DashAniIE(keeptime));
    }

    /// <summary>
    /// Starts the dash cooldown. For `keeptime` it makes the fighter pass through bullets and adds
    /// a "Dash" speed entry of 2, with the dash animation turned on for that time.
    /// </summary>
    private IEnumerator DashAniIE(float keeptime)
    {
        AudioManager._Instance.BattleSoundEffect("role", transform);
        CoolingDownDash();
        CollisionBulletList(keeptime);
        BuffSpeedList("Dash", 2f, keeptime);
        _PlayerAM.DashAni(true);
        yield return new WaitForSeconds(keeptime);
        _PlayerAM.DashAni(false);
    }

    private void onMoveEnd()
    {
        _IsMove = false;
    }
    /// <summary>
    /// Turns the shared aim object toward the stick direction by `_RotaSpeed` per event. The body
    /// follows that heading only when the aim stick is idle, or when a "OneToOne" scene object
    /// exists. Setting `_IsMove` lets `PlayerMove` start translating.
    /// </summary>
    private void JoystickHandlerMoving()
    {
        if (_Movejoystick.name != "Move Joystick")
        {
            return;
        }
        float h = _Movejoystick.axisX.axisValue;
        float v = _Movejoystick.axisY.axisValue;

        Quaternion currentRotation = _FackPR.rotation;
        // `LookRotation` on a zero vector gives the identity rotation, so a centred stick aims
        // along +z.
        Quaternion targetRotation = Quaternion.LookRotation(new Vector3(h, 0, v));
        _FackPR.rotation = Quaternion.LerpUnclamped(currentRotation, targetRotation, _RotaSpeed);
        if (GameObject.Find("OneToOne") != null || !_IsRota)
        {
            if (!_PlayerState._IsDie && _PlayerState._IsCanRotation)
            {
                _PlayerRotation.rotation = Quaternion.LerpUnclamped(_PlayerRotation.rotation, _FackPR.rotation, _RotaSpeed);
            }
        }
        _IsMove = true;
    }

    private void onRotationEnd()
    {
        _IsRota = false;
        _IsShoot = false;
    }

    /// <summary>
    ///旋转响应与感知 
    /// </summary>
    private void JoystickHandlerRotation()
    {
        if (_Rotationjoystick.name != "Rotation Joystick")
        {
            return;
        }
        if (_CtrlType == CtrlType.Computer)
        {
            return;
        }
        float h = _Rotationjoystick.axisX.axisValue;
        float v = _Rotationjoystick.axisY.axisValue;

        if (_PlayerState._IsCanRotation && !_PlayerState._IsDie)
        {
            _Rota = _PlayerRotation.rotation;
            _RotaFinal = Quaternion.LookRotation(new Vector3(h, 0, v));
            _IsRota = true;
        }
    }

    private void JoystickHandlerShoot()
    {
    }
}
