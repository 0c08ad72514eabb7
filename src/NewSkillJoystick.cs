/*
 * Each pointer event first notifies NewGameMainPanel._Instance, then moves child 0 as the knob,
 * and only then raises its optional callback, so listeners always see the knob's new position.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// The tutorial's skill joystick; reports the knob offset divided by outerCircleRadius, as
/// SkillJoystick does, and hands the touch to NewGameMainPanel.
/// </summary>
public class NewSkillJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	private Transform innerCircleTrans;

	public Action<Vector2> onJoystickDownEvent;
	public Action onJoystickUpEvent;
	public Action<Vector2> onJoystickMoveEvent;

    public float outerCircleRadius = 100;

    private void Awake()
	{
		innerCircleTrans = transform.GetChild(0);
	}

    public void OnPointerDown(PointerEventData eventData)
	{
		NewGameMainPanel._Instance.OnSuperButtonTouchBegin();

        innerCircleTrans.position = eventData.position;

		if (onJoystickDownEvent!=null)
		{
            // The press is not clamped here, so a touch far from the centre can report a length
            // above 1.
            onJoystickDownEvent(innerCircleTrans.localPosition/outerCircleRadius);
		}
	}

    public void OnPointerUp(PointerEventData eventData)
    {
        NewGameMainPanel._Instance.OnSuperButtonTouchEnd();
        innerCircleTrans.localPosition = Vector3.zero;

        if (onJoystickUpEvent!=null)
        {
            onJoystickUpEvent();
        }
    }

    public void OnDrag(PointerEventData eventData)
	{
		NewGameMainPanel._Instance.OnSuperButtonTouchMove();

        Vector2 outerCirclePos =transform.position;
		Vector2 touchPos = eventData.position-outerCirclePos;

		if (Vector3.Distance(touchPos, Vector2.zero) < outerCircleRadius)
		{
            innerCircleTrans.position = new Vector3(eventData.position.x, eventData.position.y, innerCircleTrans.position.z);
        }
		else
		{
            // Outside the ring the knob is pinned to its edge. At unit scale, a drag 200 px right
            // of centre with radius 100 puts it at (100, 0), reported as (1, 0).
            innerCircleTrans.localPosition = touchPos.normalized * outerCircleRadius;
        }
	    
		if (onJoystickMoveEvent != null)
		{
			onJoystickMoveEvent(innerCircleTrans.localPosition/outerCircleRadius);
		}
	}
}
