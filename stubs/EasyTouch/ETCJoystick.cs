// Plain stand-in of EasyTouch Controls' joystick (ETCJoystick) written for this project: no touch screen, the host is the thumb.
using UnityEngine;
using UnityEngine.Events;

public class ETCAxis
{
    public float axisValue;
}

public class ETCBase : MonoBehaviour
{
    bool _activated = true;

    /// <summary>A control that is not activated ignores the thumb; deactivating it while held lets go.</summary>
    public bool activated
    {
        get { return _activated; }
        set { _activated = value; if (!value) OnDeactivated(); }
    }

    public bool visible = true;

    protected virtual void OnDeactivated() { }
}

/// <summary>
/// On-screen joystick. Host entry points: HostMove(x, y) puts the thumb at axis values x, y (-1..1); the first
/// move of a touch fires onTouchStart. While the thumb is held, every frame (Update) fires OnPressLeft/Right
/// (x &lt; 0 / x &gt; 0) and OnPressDown/Up (y &lt; 0 / y &gt; 0). HostRelease() sets both axes to 0 and fires onMoveEnd.
/// </summary>
public class ETCJoystick : ETCBase
{
    [System.Serializable] public class OnMoveEndHandler : UnityEvent { }
    [System.Serializable] public class OnTouchStartHandler : UnityEvent { }
    [System.Serializable] public class OnPressUpHandler : UnityEvent { }
    [System.Serializable] public class OnPressDownHandler : UnityEvent { }
    [System.Serializable] public class OnPressLeftHandler : UnityEvent { }
    [System.Serializable] public class OnPressRightHandler : UnityEvent { }

    public ETCAxis axisX = new ETCAxis();
    public ETCAxis axisY = new ETCAxis();

    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();
    public OnTouchStartHandler onTouchStart = new OnTouchStartHandler();
    public OnPressUpHandler OnPressUp = new OnPressUpHandler();
    public OnPressDownHandler OnPressDown = new OnPressDownHandler();
    public OnPressLeftHandler OnPressLeft = new OnPressLeftHandler();
    public OnPressRightHandler OnPressRight = new OnPressRightHandler();

    /// <summary>Host reading: the thumb is on the joystick.</summary>
    public bool IsHeld { get; private set; }

    /// <summary>Host entry point: the thumb moves to (x, y); ignored while not activated.</summary>
    public void HostMove(float x, float y)
    {
        if (!activated) return;
        axisX.axisValue = System.Math.Clamp(x, -1f, 1f);
        axisY.axisValue = System.Math.Clamp(y, -1f, 1f);
        if (IsHeld) return;
        IsHeld = true;
        onTouchStart.Invoke();
    }

    /// <summary>Host entry point: the thumb lets go.</summary>
    public void HostRelease()
    {
        axisX.axisValue = 0;
        axisY.axisValue = 0;
        if (!IsHeld) return;
        IsHeld = false;
        onMoveEnd.Invoke();
    }

    protected override void OnDeactivated() { HostRelease(); }

    void Update()
    {
        if (!IsHeld || !activated) return;
        float x = axisX.axisValue, y = axisY.axisValue;
        if (x < 0) OnPressLeft.Invoke();
        else if (x > 0) OnPressRight.Invoke();
        if (y < 0) OnPressDown.Invoke();
        else if (y > 0) OnPressUp.Invoke();
    }
}
