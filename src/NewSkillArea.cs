/*
 * Shows a skill-aim indicator while the NewSkillJoystick on this object is held: press activates
 * _SkillAreaParent, each late frame its first child looks at the player position plus the stick
 * vector turned by the main camera's yaw, and release hides it. Stick moves recolour every child's
 * mesh red or blue from NewGameMainPanel's cancel check.
 */
using UnityEngine;
public class NewSkillArea : MonoBehaviour
{
    private NewSkillJoystick _Joystick;
    private Vector3 _DeltaVec;
    public GameObject _SkillAreaParent;
    public GameObject _Player;
    bool isPressed;

    void Start()
    {
        _Joystick = GetComponent<NewSkillJoystick>();
        _Joystick.onJoystickDownEvent += OnJoystickDownEvent;
        _Joystick.onJoystickMoveEvent += OnJoystickMoveEvent;
        _Joystick.onJoystickUpEvent += OnJoystickUpEvent;
    }

    /// <summary>
    /// Unsubscribes so the joystick keeps no handlers for a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        _Joystick.onJoystickDownEvent -= OnJoystickDownEvent;
        _Joystick.onJoystickMoveEvent -= OnJoystickMoveEvent;
        _Joystick.onJoystickUpEvent -= OnJoystickUpEvent;
    }

    private void OnJoystickDownEvent(Vector2 deltaVec)
    {
        isPressed = true;
        _DeltaVec = new Vector3(deltaVec.x, 0, deltaVec.y);
        _SkillAreaParent.SetActive(true);
    }

    private void OnJoystickUpEvent()
    {
        isPressed = false;
        CancelColor(false);
        _SkillAreaParent.SetActive(false);
    }

    private void OnJoystickMoveEvent(Vector2 deltaVec)
    {
        _DeltaVec = new Vector3(deltaVec.x, 0, deltaVec.y);
        CancelColor(NewGameMainPanel._Instance.IsCancelBool());
    }

    private void LateUpdate()
    {
        if (isPressed)
        {
            UpdateElementPosition();
        }
    }
    void CancelColor(bool iscancel)
    {
        if (_SkillAreaParent == null)
        {
            return;
        }
        string m_Color = "blue";
        if (iscancel)
        {
            m_Color = "red";
        }
        else
        {
            m_Color = "blue";
        }
        for (int i = 0; i < _SkillAreaParent.transform.childCount; i++)
        {
            MeshRenderer m_SkillArea = _SkillAreaParent.transform.GetChild(i).GetComponentInChildren<MeshRenderer>();
            // Loads a material named after the renderer plus the colour, e.g. a renderer named X
            // gets Materials/SkillArea/Xred.
            m_SkillArea.material = Resources.Load("Materials/SkillArea/"+m_SkillArea.name +m_Color, typeof(Material)) as Material;
        }
    }
    void UpdateElementPosition()
    {
        _SkillAreaParent.transform.GetChild(0).transform.LookAt(GetCubeSectorLookAt());
    }

    Vector3 GetCubeSectorLookAt()
    {
        if (_Player == null)
        {
            return Vector3.zero;
        }
        Vector3 delta = _DeltaVec;
        float angleOfCamera = Camera.main.transform.rotation.eulerAngles.y;
        // Turning by camera yaw makes stick-up point away from the camera; yaw 90 turns (0,0,1)
        // into (1,0,0).
        delta = Quaternion.Euler(0, angleOfCamera, 0) * delta;
        return delta + _Player.transform.position;
    }
}
