/*
 * Drives the player from ETC joysticks found under EasyTouchControlsCanvas. Move-stick press
 * events turn a separate "FackPlayerRotation" object toward the stick direction, and FixedUpdate
 * translates this body along that object's forward. Rotation-stick press events record a start and
 * target rotation that Update blends the child PlayerRotation toward. Press handlers only set
 * targets and raise _IsMove or _IsRota; each stick's move-end event clears its own flag, stopping
 * movement or rotation.
 */
using UnityEngine;

public class JoyMoveTest : MonoBehaviour {

    Transform _PlayerRotation;
    Transform _ShootPosition;

    ETCJoystick _Movejoystick;
    ETCJoystick _Rotationjoystick;
    ETCJoystick _Skilljoystick;

    Vector3 _Vector;

    // 虚拟坦克
    Transform _FackPR;
    Quaternion _Rota;   // 初始旋转角度
    Quaternion _RotaFinal;  // 最终旋转角度

    // 触发
    bool _IsMove;   // 是否在移动
    bool _IsRota;   // 是否在旋转
    
    /// <summary>
    /// 玩家移动速度
    /// </summary>
    public float _MoveSpeed = 10;
    /// <summary>
    /// 角色初始HP
    /// </summary>
    public float _PlayerHp = 10;

    // Use this for initialization
    void Start()
    {
        // Expects children PlayerRotation and PlayerRotation/ShootPosition; if Find returns null,
        // the .transform access throws.
        _PlayerRotation = transform.Find("PlayerRotation").transform;
        _ShootPosition = _PlayerRotation.Find("ShootPosition").transform;

        // Each joystick must exist under EasyTouchControlsCanvas with exactly these names; the
        // press handlers compare against the same names.
        _Movejoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Move Joystick").GetComponent<ETCJoystick>();
        _Rotationjoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Rotation Joystick").GetComponent<ETCJoystick>();
        _Skilljoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Skill Joystick").GetComponent<ETCJoystick>();
        //---Move
        _Movejoystick.onMoveEnd.AddListener(() => { onMoveEnd(); });        
        _Movejoystick.OnPressLeft.AddListener(() => { JoystickHandlerMoving(); });
        _Movejoystick.OnPressRight.AddListener(() => { JoystickHandlerMoving(); } );
        _Movejoystick.OnPressUp.AddListener(() => { JoystickHandlerMoving(); } );
        _Movejoystick.OnPressDown.AddListener(() => { JoystickHandlerMoving(); });
        //---Rotation
        _Rotationjoystick.onMoveEnd.AddListener(() => { onRotationEnd(); });        
        _Rotationjoystick.OnPressLeft.AddListener(() => { JoystickHandlerRotation(); });
        _Rotationjoystick.OnPressRight.AddListener(() => { JoystickHandlerRotation(); });
        _Rotationjoystick.OnPressUp.AddListener(() => { JoystickHandlerRotation(); });
        _Rotationjoystick.OnPressDown.AddListener(() => { JoystickHandlerRotation(); });
        //-----------------------------

        
        _FackPR = GameObject.Find("FackPlayerRotation").transform;
    }
    // Update is called once per frame
    void Update()
    {
        PlayerCtrl();
    }
    /// <summary>
    /// Movement runs on the physics step, while rotation runs per frame through PlayerCtrl.
    /// </summary>
    void FixedUpdate()
    {
        PlayerMove();
    }


    public void PlayerCtrl()
    {
        PlayerRotation();
    }
    // 移动
    void PlayerMove()
    {
        if (_IsMove)
        {            
            // Inside FixedUpdate Time.deltaTime returns the fixed timestep, so the body covers
            // _MoveSpeed units per second.
            transform.Translate(_FackPR.forward * Time.deltaTime * _MoveSpeed);            
        }
    }
    // 旋转
    void PlayerRotation()
    {
        // _Rota is captured at press time, so every frame writes the same halfway rotation until
        // another press recaptures the current rotation and halves the remaining gap again.
        if (_IsRota)
        {
            //防止旋转的时候不朝向目标
            _PlayerRotation.rotation = Quaternion.LerpUnclamped(_Rota, _RotaFinal, 0.5f);
        }
    }
    //-----------------------------

    #region---移动
    void onMoveEnd()
    {
        // Only the flag is cleared; _FackPR keeps its last heading, so the next press blends from
        // there.
        _IsMove = false;
    }
    void JoystickHandlerMoving()
    {
        //可以避免出错
        if (_Movejoystick.name != "Move Joystick")
        {
            return;
        }
        //获得摇杆在X轴和Y轴上的值
        float x = _Movejoystick.axisX.axisValue;
        float y = _Movejoystick.axisY.axisValue;

        // 避免产生抖动
        if (Mathf.Abs(x) > 0.05f || Mathf.Abs(y) > 0.05f)
        {
            // Each press event moves the heading halfway toward the stick, so repeated events
            // converge on it; stick x maps to world x and stick y to world z, e.g. (1,0) aims
            // along +x.
            Quaternion quaFrom = _FackPR.rotation;
            Quaternion quaTo = Quaternion.LookRotation(new Vector3(x, 0, y));
            _FackPR.rotation = Quaternion.LerpUnclamped(quaFrom, quaTo, 0.5f);
            _IsMove = true;
        }
    }
    #endregion


    #region ---旋转
    void onRotationEnd()
    {
        _IsRota = false;
    }
    void JoystickHandlerRotation()
    {
        //可以避免出错
        if (_Rotationjoystick.name != "Rotation Joystick")
        {
            return;
        }
        //获得摇杆在X轴和Y轴上的值
        float x = _Rotationjoystick.axisX.axisValue;
        float y = _Rotationjoystick.axisY.axisValue;
        // 避免产生抖动
        if (Mathf.Abs(x) > 0.05f || Mathf.Abs(y) > 0.05f)
        {            
            // Stores the rotation at press time as the blend start; PlayerRotation blends from
            // this, not from the live rotation.
            _Rota = _PlayerRotation.rotation;
            _RotaFinal = Quaternion.LookRotation(new Vector3(x, 0, y));
            _IsRota = true;
        }
    }
    #endregion
}
