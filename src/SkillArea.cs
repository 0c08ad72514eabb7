/*
 * Shows a skill's targeting indicator under the player while a SkillJoystick on the same object is
 * held. Joystick down shows the indicator, building it on first use; moves steer it; release hides
 * it. The indicator is a "SkillArea" parent under _Player holding prefab pieces chosen by
 * _AreaType, and LateUpdate aims or moves the first piece relative to the camera's heading.
 * Materials switch between blue and red variants following GameMainPanelManager's cancel state,
 * and SetAttribute rebuilds the pieces for a new type and sizes.
 */
using UnityEngine;

public class SkillArea : MonoBehaviour
{
    private SkillJoystick _Joystick;
    /// <summary>
    /// Last joystick delta moved onto the ground plane: joystick x stays x and joystick y becomes
    /// z.
    /// </summary>
    private Vector3 _DeltaVec;
    private GameObject _SkillAreaParent;
    public GameObject _Player;
    public SkillAreaType _AreaType;

    /// <summary>
    /// Uniform scale of the outer pieces. In Circle_Circle, half of this value is also the distance
    /// the inner circle travels.
    /// </summary>
    private float _DefultSize =10;
    /// <summary>
    /// Scale of the movable inner circle in Circle_Circle.
    /// </summary>
    private float _InnerSize =2;
    private float _Angle =60;

    private bool isPressed;

    private string _MainPath = "Prefabs/SkillArea/";
    private string _CirclePath = "Circle";
    private string _ArrowPath = "Arrow";
    private string _Sector60Path = "Sector60";
    private string _Ssector120Path = "Sector60";
    private string _StripPath = "Strip";

    private int IndexType; 

    public void SetAttribute(SkillAreaType skillAreaType, float defultsize, float innersize, float angle)
    {
        _AreaType = skillAreaType;
        _DefultSize = defultsize;
        _InnerSize = innersize;
        _Angle = angle;
        // Destroy is deferred to the end of the frame, while the field is reassigned to a fresh
        // parent right away.
        if (_SkillAreaParent != null)
            Destroy(_SkillAreaParent);
        CreateSkillAreaParent();
        CreateSkillArea();
        // Built hidden; the next joystick down shows it.
        _SkillAreaParent.SetActive(false);
    }

    void Start()
    {
        // Requires a SkillJoystick on this same GameObject; without one GetComponent returns null
        // and the subscriptions below throw.
        _Joystick = this.GetComponent<SkillJoystick>();
        _Joystick.onJoystickDownEvent += OnJoystickDownEvent;
        _Joystick.onJoystickMoveEvent += OnJoystickMoveEvent;
        _Joystick.onJoystickUpEvent += OnJoystickUpEvent;
    }
    void OnDestroy()
    {
        // _Joystick is null when Start never ran, so there is nothing to unsubscribe.
        if (_Joystick == null)
            return;
        _Joystick.onJoystickDownEvent -= OnJoystickDownEvent;
        _Joystick.onJoystickMoveEvent -= OnJoystickMoveEvent;
        _Joystick.onJoystickUpEvent -= OnJoystickUpEvent;
    }

    private void OnJoystickDownEvent(Vector2 deltaVec)
    {
        isPressed = true;
        _DeltaVec = new Vector3(deltaVec.x, 0, deltaVec.y);
        // Builds lazily from the field defaults when SetAttribute was never called.
        if (_SkillAreaParent == null)
        {
            CreateSkillAreaParent();
            CreateSkillArea();
        }
        else
            _SkillAreaParent.SetActive(true);
    }

    private void OnJoystickUpEvent()
    {
        isPressed = false;
        if (_SkillAreaParent == null)
            return;
        // Resets to the blue materials so the next press does not start red.
        CancelColor(false);
        _SkillAreaParent.SetActive(false);
    }

    private void OnJoystickMoveEvent(Vector2 deltaVec)
    {
        _DeltaVec = new Vector3(deltaVec.x, 0, deltaVec.y);
        // Re-evaluated on every move: red while the panel reports a cancel, blue otherwise.
        CancelColor(GameMainPanelManager._Instance.IsCancelBool());
    }

    void LateUpdate()
    {
        if (isPressed)
        {
            // Runs in LateUpdate so the indicator uses positions after this frame's Update-phase
            // movement.
            UpdateElementPosition();
        }
    }

    private void CreateSkillAreaParent()
    {
        _SkillAreaParent = new GameObject("SkillArea");
        // Parented to the player with an identity local transform, so the whole indicator moves
        // and turns with the player.
        _SkillAreaParent.transform.SetParent(_Player.transform);
        _SkillAreaParent.transform.localEulerAngles = Vector3.zero;
        _SkillAreaParent.transform.localPosition = Vector3.zero;
        _SkillAreaParent.transform.localScale = Vector3.one;
    }

    private void CreateSkillArea()
    {
        // Creation order sets child indexes. The first piece is child 0, which
        // UpdateElementPosition moves or rotates, and a circle added second is the fixed range
        // ring. None and unlisted types create nothing.
        switch (_AreaType)
        {
            case SkillAreaType.Circle:
            case SkillAreaType.ClickHead:
                // A single circle; for ClickHead this circle is moved onto the selected head's
                // unit.
                CreateSkillAreaType(_CirclePath, Vector3.one * _DefultSize);
                break;
            case SkillAreaType.Circle_Arrow:
                CreateSkillAreaType(_ArrowPath, Vector3.one * _DefultSize);
                CreateSkillAreaType(_CirclePath, Vector3.one * _DefultSize);
                break;
            case SkillAreaType.Circle_Sector:
                CreateSkillAreaType(_Sector60Path, Vector3.one * _DefultSize);
                CreateSkillAreaType(_CirclePath, Vector3.one * _DefultSize);
                break;
            case SkillAreaType.Circle_Circle:
                // The inner circle is created first so that it is the one that moves; the outer
                // circle marks the full range.
                CreateSkillAreaType(_CirclePath, Vector3.one * _InnerSize);
                CreateSkillAreaType(_CirclePath, Vector3.one * _DefultSize);
                break;
            case SkillAreaType.Arrow:
                CreateSkillAreaType(_ArrowPath, Vector3.one * _DefultSize);
                break;
            case SkillAreaType.Sector:
                CreateSkillAreaType(_Sector60Path, Vector3.one * _DefultSize);
                break;
            case SkillAreaType.Strip:
                CreateSkillAreaType(_StripPath, Vector3.one * _DefultSize);
                break;
            case SkillAreaType.Circle_Strip:
                CreateSkillAreaType(_StripPath, Vector3.one * _DefultSize);
                CreateSkillAreaType(_CirclePath, Vector3.one * _DefultSize);
                break;
            default:
                break;
        }
    }

    private void CreateSkillAreaType(string type, Vector3 size)
    {
        GameObject insta = Instantiate(Resources.Load(_MainPath + type)) as GameObject;
        insta.transform.SetParent(_SkillAreaParent.transform);
        insta.transform.localEulerAngles = Vector3.zero;
        insta.transform.localPosition = Vector3.zero;
        // Scale is uniform; for example, size 10 gives (10, 10, 10) in the parent's space.
        insta.transform.localScale = size;
    }

    //取消颜色改变
    private void CancelColor(bool iscancel)
    {
        if (_SkillAreaParent == null)
            return;
        string lastColor = "blue";
        lastColor = iscancel ? "red" : "blue";
        // For each piece, the first MeshRenderer in it gets the material named after that
        // renderer's GameObject plus the colour. For example, a renderer object named Arrow gets
        // Materials/SkillArea/Arrowred.
        for (int i = 0; i < _SkillAreaParent.transform.childCount; i++)
        {
            MeshRenderer meshRenderer = _SkillAreaParent.transform.GetChild(i).GetComponentInChildren<MeshRenderer>();
            meshRenderer.material = Resources.Load("Materials/SkillArea/" + meshRenderer.name + lastColor, typeof(Material)) as Material;
        }
    }

    private void UpdateElementPosition()
    {
        switch (_AreaType)
        {
            case SkillAreaType.Circle:
                break;
            case SkillAreaType.None:
                break;
            case SkillAreaType.ClickHead:
                // ReturnHeadIndex supplies a prefix_index string that GetHeadPostion parses.
                _SkillAreaParent.transform.GetChild(0).position = GetHeadPostion(GameMainPanelManager._Instance.ReturnHeadIndex());
                break;
            case SkillAreaType.Circle_Circle:
                // Distance is half of _DefultSize, so 5 for the default 10, multiplied by the
                // joystick delta.
                _SkillAreaParent.transform.GetChild(0).position = GetCirclePosition(_DefultSize / 2);
                break;
            default:
                // Every other type, including the arrow, sector and strip shapes, turns child 0 to
                // face the joystick direction around the player.
                _SkillAreaParent.transform.GetChild(0).transform.LookAt(GetCubeSectorLookAt());
                break;
        }
    }

    private Vector3 GetCirclePosition(float dist)//法阵位置计算
    {
        if (_Player == null)
            return Vector3.zero;

        // Rotating by the camera's yaw makes joystick up point where the camera faces on the
        // ground. For example, delta (0,0,1), dist 5 and camera yaw 90 give an offset of (5,0,0).
        Vector3 postion = _DeltaVec * dist;
        float euler_Y = Camera.main.transform.rotation.eulerAngles.y;
        postion = Quaternion.Euler(0, euler_Y, 0) * postion;
        return postion + _Player.transform.position;
    }

    private Vector3 GetCubeSectorLookAt()//朝向计算
    {
        if (_Player == null)
            return Vector3.zero;
        // Only the direction matters for LookAt, so the delta is not scaled.
        Vector3 lookat = _DeltaVec;
        float euler_Y = Camera.main.transform.rotation.eulerAngles.y;
        lookat = Quaternion.Euler(0, euler_Y, 0) * lookat;
        return lookat + _Player.transform.position;
    }

    //得到头像位置
    private Vector3 GetHeadPostion(string str)
    {
        if (_Player == null)
            return Vector3.zero;

        Vector3 vec;
        // Expects a prefix, an underscore and an index: FH picks from
        // BattleManager._Instance._FriendList and EH from _EnemyList.
        string[] tmplist = str.Split('_');
        if (tmplist.Length <= 1)
        {
            // _IndexConform records the outcome for GameMainPanelManager: 0 for none, 1 for a
            // friend, 2 for an enemy.
            GameMainPanelManager._Instance._IndexConform = 0;
            return _Player.transform.position;
        }
        // int.Parse throws a FormatException when the part after the underscore is not an integer.
        int headIndex = int.Parse(tmplist[1]);

        if (tmplist[0] == "FH" && headIndex < BattleManager._Instance._FriendList.Count)
        {
            GameMainPanelManager._Instance._IndexConform = 1;
            vec = BattleManager._Instance._FriendList[headIndex].transform.position;
        }
        else if (tmplist[0] == "EH" && headIndex < BattleManager._Instance._EnemyList.Count)
        {
            GameMainPanelManager._Instance._IndexConform = 2;
            vec = BattleManager._Instance._EnemyList[headIndex].transform.position;
        }
        else
        {
            // An unknown prefix, or an index past the end of its list, falls back to the player's
            // own position.
            GameMainPanelManager._Instance._IndexConform = 0;
            vec = _Player.transform.position;
        }

        return vec;
    }
}
