/*
 * Turns pointer input on a skill button into a joystick vector. The inner circle follows the touch
 * within outerCircleRadius, and its local offset divided by that radius is passed to the down and
 * move callbacks. Press and drag are ignored while the local player is on cooldown or holds an
 * "Empty" weapon. Release hides the stick, recentres it and fires the up callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class SkillJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	private Transform innerCircleTrans;


	public Action<Vector2> onJoystickDownEvent;
	public Action onJoystickUpEvent;
	public Action<Vector2> onJoystickMoveEvent;

    public float outerCircleRadius = 100;


    private Color _Color = new Color();
   
    private void Awake()
	{
		innerCircleTrans = transform.GetChild(0);
	}

    private void Start()
    {
        _Color = Color.white;
        _Color.a = 100;
    }

    public void OnPointerDown(PointerEventData eventData)
	{
		if(GameMag._Instant._RoleObj.GetComponent<Player>()._IsCD || GameMag._Instant._RoleObj.GetComponent<Player>()._Weapon._WeaponData._WeaponType == "Empty")
			return;

		GameMainPanelManager._Instance.OnSuperButtonTouchBegin();

        SwitchSkillType();


        innerCircleTrans.position = eventData.position;

		if (onJoystickDownEvent!=null)
		{
            // The value is scaled by the radius: an offset of (50,0) with radius 100 gives
            // (0.5,0).
            onJoystickDownEvent(innerCircleTrans.localPosition/outerCircleRadius);
		}
	}

    public void OnPointerUp(PointerEventData eventData)
    {
        GameMainPanelManager._Instance.OnSuperButtonTouchEnd();
        // Release has no cooldown check, so the stick always hides and recentres.
        _Color.a = 0;
        GetComponent<Image>().enabled = false;
        innerCircleTrans.GetComponent<Image>().color = _Color;
        innerCircleTrans.localPosition = Vector3.zero;

        if (onJoystickUpEvent!=null)
        {
            onJoystickUpEvent();
        }
    }

    public void OnDrag(PointerEventData eventData)
	{
		if (GameMag._Instant._RoleObj.GetComponent<Player>()._IsCD || GameMag._Instant._RoleObj.GetComponent<Player>()._Weapon._WeaponData._WeaponType == "Empty")
			return;

		GameMainPanelManager._Instance.OnSuperButtonTouchMove();

        SwitchSkillType();

        Vector2 outerCirclePos =transform.position;
		Vector2 touchPos = eventData.position-outerCirclePos;

		// Outside the circle the offset is clamped to its edge: a touch offset of (150,0) with
		// radius 100 gives (100,0) and a callback value of (1,0).
		if (Vector3.Distance(touchPos, Vector2.zero) < outerCircleRadius)
		{
            innerCircleTrans.position = new Vector3(eventData.position.x, eventData.position.y, innerCircleTrans.position.z);
        }
		else
		{
            innerCircleTrans.localPosition = touchPos.normalized * outerCircleRadius;
        }
	    
		if (onJoystickMoveEvent != null)
		{
			onJoystickMoveEvent(innerCircleTrans.localPosition/outerCircleRadius);
		}
	}

    /// <summary>
    /// Sets the look and radius from the SkillArea type; any value not listed gets the default
    /// look.
    /// </summary>
    private void SwitchSkillType()
    {
        switch (GetComponent<SkillArea>()._AreaType)
        {
                // None changes nothing, leaving the previous look and radius.
                case SkillAreaType.None:
                break;
                default:
                _Color = Color.white;
                _Color.a = 100;
                GetComponent<Image>().enabled = true;
                innerCircleTrans.GetComponent<Image>().color = _Color;
                outerCircleRadius = 100;
                break;
                // ClickHead leaves the outer image as it is and widens the radius to 2000, so the
                // same offset gives a callback value twenty times smaller than with the default
                // 100.
                case SkillAreaType.ClickHead:
                _Color = Color.white;
                _Color.a = 100;
                innerCircleTrans.GetComponent<Image>().color = _Color;
                outerCircleRadius = 2000;
                break;
        }
    }
}
