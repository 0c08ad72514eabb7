/*
 * Spins this object about its local Y axis while the left mouse button is held, following
 * horizontal drag, but only for drags that began inside the viewport rectangle set by the four
 * bounds.
 */
using UnityEngine;
using DG.Tweening;

public class Rotation : MonoBehaviour
{
    public float _MinLength;
    public float _MaxLength = 0.6f;
    public float _MinHeight = 0.2f;
    public float _MaxHeight = 1f;
    private float _RotationY;
    public int _Speed = 500;

    private Vector2 _FirstPoint;        //初始点
    private Vector2 _Point;             //点
    private Vector2 _DropPoint;         //结束点

    void Start () {
        // _RotationY stores the negated angle, so negating here keeps the starting orientation.
        _RotationY = -transform.localEulerAngles.y;
    }
	
	void Update () {
		if (Input.GetMouseButtonDown(0))
        {
            _FirstPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            _Point = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        }

        if (Input.GetMouseButton(0) && _FirstPoint.x <= _MaxLength && _FirstPoint.x >= _MinLength && _FirstPoint.y >= _MinHeight && _FirstPoint.y <= _MaxHeight)
        {
            _DropPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition);

            // Viewport x spans 0 to 1: a drag of 0.1 at speed 500 adds 50, so the applied angle
            // drops by 50 degrees, and x and z rotation are reset to 0.
            _RotationY += (_DropPoint.x - _Point.x) * _Speed;
            transform.localRotation = Quaternion.Euler(0.0f, -_RotationY, 0.0f);

            _Point = _DropPoint;
        }
    }
}
