using UnityEngine;

/// <summary>
/// The waypoints an AI player patrols, taken from the children of a container object in child
/// order. Before InitByObj there are no waypoints: IsReach is false and NextWaypoint does nothing.
/// </summary>
public class AIPath
{
    //路点
    public Vector3[] _Waypoints;
    //当前路点
    public Vector3 _Waypoint;
    //是否走完
    public bool _IsFinish = false;
    //当前路点索引
    private int _Index = -1;
    //到达路点的距离
    private float _Deviation = 1;

    /// <summary>
    /// 以物体的子物体为路点
    /// </summary>
    public void InitByObj(GameObject obj)
    {
        int length = obj.transform.childCount;
        _Waypoints = new Vector3[length];
        for (int i = 0; i < length; i++)
        {
            _Waypoints[i] = obj.transform.GetChild(i).position;
        }
        _Index = 0;
        _Waypoint = _Waypoints[_Index];
        _IsFinish = false;
    }

    //是否到达当前路点
    public bool IsReach(Transform trans)
    {
        if (_Index < 0)
        {
            return false;
        }
        return Vector3.Distance(_Waypoint, trans.position) < _Deviation;
    }

    /// <summary>
    /// 下一个路点. After the last one _IsFinish is set and the last waypoint stays current.
    /// </summary>
    public void NextWaypoint()
    {
        if (_Index < 0)
        {
            return;
        }
        if (_Index < _Waypoints.Length - 1)
        {
            _Index++;
        }
        else
        {
            _IsFinish = true;
        }
        _Waypoint = _Waypoints[_Index];
    }
}
