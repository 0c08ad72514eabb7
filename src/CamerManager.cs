/*
 * Every LateUpdate, places the main camera's parent on an orbit point around FollowPlayer.
 * _Distance is the radius, _Roll the elevation and _Rot the heading, both angles in radians. Start
 * publishes the instance through the static _Instance.
 */
using UnityEngine;
using DG.Tweening;

public class CamerManager : MonoBehaviour {

    public static CamerManager _Instance;

    [System.NonSerialized]
    public float _Distance = 0.04f;
    [System.NonSerialized]
    public float _Roll = 0.523598767f;
    [System.NonSerialized]
    public float _Rot;
    public bool isAnim=false;

    public GameObject FollowPlayer;

    public void Start()
    {
        _Instance = this;
   }
    private void LateUpdate()
    {
        if (FollowPlayer == null) return;

        if (Camera.main == null)
        {
            return;
        }
        Vector3 targetPos = FollowPlayer.transform.position;

        Vector3 tmpVec;

        // Splits the radius into a horizontal part and a height. For example, with _Roll 0 and
        // _Rot 0 the point is the target plus (0.04, 0, 0).
        float tmpDist = _Distance * Mathf.Cos(_Roll);
        float height = _Distance * Mathf.Sin(_Roll);

        tmpVec.x = targetPos.x + tmpDist * Mathf.Cos(_Rot);
        tmpVec.z = targetPos.z + tmpDist * Mathf.Sin(_Rot);
        tmpVec.y = targetPos.y + height;
        // Moves the camera's parent, not the camera itself, so Camera.main must have a parent
        // transform.
        Camera.main.transform.parent.transform.position = tmpVec;
    }
    void FixedUpdate()
    {
        if (isAnim)
        {
            // While isAnim is set, every fixed step sends the tweens with id DoAnim to time 0 and
            // plays them.
            DOTween.Goto("DoAnim",0, true);
        }
    }

    public void SetTarget(GameObject target)
    {
        FollowPlayer = target;
    }
}
