/*
 * Runs a turret that rises out of the ground, spins, fires one of several bullet patterns from
 * points laid on a circle around it, then sinks and goes back to the object pool. Start fixes the
 * rise and sink targets and starts a 4-second delay, and Update then steps through the flags
 * _IsUp, _IsRotate, _IsDown and _IsGunDown in that order. A pattern places child fire points,
 * starts CreateFireGun coroutines for them and then sets _IsDown. Patterns run only when the local
 * role object's Player has _IsOwner equal to 1. In networked scenes bullets and removal go through
 * network calls, while the solo scene spawns bullets and sinks the turret locally.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EmitTurret : MonoBehaviour
{
    //发射炮台的初始化
    private bool _IsUp;//炮台上升
    private bool _IsRotate;//底座旋转
    private bool _IsDown;//炮台撤离
    public bool _IsGunDown;//立即销毁的炮台 
    public int time;
    //设置发射点模式
    private Vector3 _CenterPos;//圆圈中心点   
    /// <summary>
    /// Position of the current fire point on the circle, in degrees; each pattern resets it before
    /// walking round.
    /// </summary>
    private float _Angle;//设置中心点与发射点的角度位置
    private float _Speed = 1;
    private float _Radius = 0.8f;//圆圈半径
    public GameObject _Cube;//发射点预设
    public GameObject _BulletPre;//子弹预设
    private Vector3 _End;//上升目标点
    private Vector3 _Ended;
    private bool _Is;
    private LineRenderer rayLine;
    private Ray ray;

    void Start()
    {
        // The rise target keeps the turret's x and z and lifts it to y = 0; the sink target below
        // it sits at y = -1.
        _End.x = transform.position.x;
        _End.y = 0;
        _End.z = transform.position.z;
        _Ended.x = transform.position.x;
        _Ended.y = -1;
        _Ended.z = transform.position.z;

        // The circle centre comes from the third child of the first child, so the prefab must have
        // at least that deep a hierarchy.
        _CenterPos = transform.GetChild(0).GetChild(2).position;
        StartCoroutine(UpPosition());
    }

    void Update()
    {
        if (_IsUp)
        {
            // Each frame the lerp covers only a fraction of the remaining gap, so it never quite
            // reaches y = 0; the rise ends once y passes -0.02 instead.
            transform.position = Vector3.Lerp(transform.position, _End, Time.deltaTime * 0.5f);
            if (transform.position.y > -0.02)
            {
                _IsUp = false;
                _IsRotate = true;
                // Up to three IsDropItem calls pick the pattern: true then true gives
                // CreatePointAngle15, true then false gives CreatePointSpiral, false then true
                // gives CreatePointSector, and false then false gives CreateOppositePointSector.
                if (Sys._Instance.IsDropItem(0.5f))
                {
                    if (Sys._Instance.IsDropItem(0.5f))
                    {
                        CreatePointAngle15();
                    }
                    else
                    {
                        StartCoroutine(CreatePointSpiral());
                    }
                }
                else if (Sys._Instance.IsDropItem(0.5f))
                {
                    StartCoroutine(CreatePointSector());
                }
                else
                {
                    StartCoroutine(CreateOppositePointSector());
                }
            }
        }

        if (_IsRotate)
        {
            // Spins only the base child, by 15 degrees every frame regardless of frame time; fire
            // points are parented to the root, so they do not turn with it.
            transform.GetChild(0).GetChild(1).Rotate(Vector3.up * 15);
        }

        if (_IsDown)
        {
            // Cleared at once so the request below is made a single time.
            _IsDown = false;
            // In networked scenes this only sends a "DestroyFireGun" message carrying the object's
            // name; the sink starts here only in the solo scene.
            if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
            {
                NetEvent._Instant.SendData(new object[] { "DestroyFireGun", this.gameObject.name });
            }
            else
            {
                _IsGunDown = true;
            }
        }

        if (_IsGunDown)
        {
            transform.position = Vector3.Lerp(transform.position, _Ended, Time.deltaTime * 0.5f);
            // As with the rise, the lerp stops short of -1, so the turret is returned to the pool
            // once it drops below -0.9.
            if (transform.position.y < -0.9)
            {
                _IsGunDown = false;
                ObjectPool.GetInstance().DestoryObject(gameObject);
            }
        }
    }

    IEnumerator UpPosition()
    {
        yield return new WaitForSeconds(4);
        // This is the only place that sets _IsUp, so the turret stays put for the first 4 seconds.
        _IsUp = true;
    }

    /// <summary>
    /// Lays 24 fire points 15 degrees apart and fires two bullets from each. With _Radius 0.8, the
    /// point for _Angle 0 sits at centre.x + 0.8 facing yaw 90 (+x); at _Angle 90 the sine term is
    /// -1, so the point sits at centre.z - 0.8 facing yaw 180 (-z), and every point faces away from
    /// the centre.
    /// </summary>
    public void CreatePointAngle15()
    {
        int _FaceAngle = 90;
        int n = 0;
        // If the local role is not the owner, nothing is placed and _IsDown is never set, so the
        // turret keeps spinning and does not sink.
        if (GameMag._Instant._RoleObj.GetComponent<Player>()._IsOwner == 1)
        {
            _Angle = 0f;
            while (_Angle < 360f)
            {
                //创建每15度的发射点并修改成针对该点射击的体态
                float x = _CenterPos.x + _Radius * Mathf.Cos(_Angle * 3.14f / -180);
                float z = _CenterPos.z + _Radius * Mathf.Sin(_Angle * 3.14f / -180);
                GameObject _MyObject = Instantiate(_Cube, new Vector3(x, 0.95f, z), Quaternion.identity);//识别判断方向为_MyObject
                _MyObject.transform.SetParent(transform);
                _MyObject.transform.rotation = Quaternion.Euler(new Vector3(0, _FaceAngle, 0));
                StartCoroutine(CreateFireGun(_MyObject, _FaceAngle, 2));

                _FaceAngle += 15;
                // Points are named "0" to "23" in placement order.
                _MyObject.name = n.ToString();
                n++;
                _Angle += 15f;                
            }
            // _IsDown is raised as soon as the points are placed, while the firing coroutines are
            // still waiting; they read each point's position when they fire.
            _IsDown = true;//弹出炮台
        }
    }

    /// <summary>
    /// Fires num shots from obj, waiting 0.2 seconds before each, so two shots go out at 0.2 and
    /// 0.4 seconds; the bullet yaw is always 90 plus the given angle.
    /// </summary>
    IEnumerator CreateFireGun(GameObject obj,float angle,int num)
    {
        for (int i = 0; i < num; i++)
        {
            yield return new WaitForSeconds(0.2f);
            //创建子弹
            if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
            {
                // Networked scenes hand the prefab and pose to BulletManager; the solo scene
                // builds the bullet itself through OneNetShoot.
                BulletManager._Instance.SendTurretNetCreateObject(_BulletPre, obj.transform.position, Quaternion.Euler(new Vector3(0, 90 + angle, 0)));
            }
            else
            {
                OneNetShoot(obj.transform.position, new Vector3(0, 90 + angle, 0), "TurretsBullet/TurretsBullet_1", 6, GameMag._Instant._Id);
            }
        }
    }
    /// <summary>
    /// Loads a bullet prefab by resource path through PrefableManager, spawns it at pos with Euler
    /// rotation rot and stamps the owner id and team on it; the prefab must carry a BulletData
    /// component.
    /// </summary>
    public void OneNetShoot(Vector3 pos, Vector3 rot, string bulletType, int team, string id)
    {
        GameObject _Bullet_OneOrThreePre;
        _Bullet_OneOrThreePre = PrefableManager._Instance.LoadPrefabsBullet(bulletType);
        GameObject _BulletInstance = Instantiate(_Bullet_OneOrThreePre, pos, Quaternion.Euler(rot));
        //设置角色基本信息
        _BulletInstance.GetComponent<BulletData>()._ID = id;

        _BulletInstance.GetComponent<BulletData>()._Team = 6;
    }
    /// <summary>
    /// 旋转的
    /// 
    /// </summary>
    /// <returns></returns>
    IEnumerator CreatePointSpiral()
    {
        // Three rounds of 24 points are placed one per frame, 72 in all, and each fires once.
        // angle starts at 1 and keeps rising across rounds, so the first point of round two gets
        // angle 361, the same heading as in round one.
        int angle = 1;
        int n = 0;
        if (GameMag._Instant._RoleObj.GetComponent<Player>()._IsOwner == 1)
        {
            for (int m = 0; m < 3; m++)
            {
                _Angle = 0f;
                while (_Angle < 360f)
                {
                    //创建每15度的发射点并修改成针对该点射击的体态
                    float x = _CenterPos.x + _Radius * Mathf.Cos(_Angle * 3.14f / -180);
                    float z = _CenterPos.z + _Radius * Mathf.Sin(_Angle * 3.14f / -180);
                    GameObject _MyObject = Instantiate(_Cube, new Vector3(x, 0.95f, z), Quaternion.identity);//识别判断方向为_MyObject
                    _MyObject.transform.SetParent(transform);
                    // The point and its shot both turn by 90 + angle, so point k faces 91 + 15k
                    // degrees.
                    _MyObject.transform.rotation = Quaternion.Euler(new Vector3(0, 90 + angle, 0));
                    StartCoroutine(CreateFireGun(_MyObject, angle, 1));

                    angle += 15;
                    _MyObject.name = n.ToString();
                    n++;
                    // Waiting one frame between points makes the spiral appear one point at a
                    // time.
                    yield return null;
                    _Angle += 15f;

                }
            }
            _IsDown = true;//弹出炮台
        }
    }
    /// <summary>
    /// 反向旋转
    /// 
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateOppositePointSpiral()
    {
        // Walks the circle the other way, with _Angle going from 360 down to 15, for three rounds.
        // angle starts at 90 and falls by 15; each point turns to yaw angle, while its shots use
        // 90 + angle. The first point sits at centre.x + 0.8 facing yaw 90.
        int angle = 90;
        int n = 0;
        if (GameMag._Instant._RoleObj.GetComponent<Player>()._IsOwner == 1)
        {
            for (int m = 0; m < 3; m++)
            {
                _Angle = 360f;
                while (_Angle > 0f)
                {
                    //创建每15度的发射点并修改成针对该点射击的体态
                    float x = _CenterPos.x + _Radius * Mathf.Cos(_Angle * 3.14f / -180);
                    float z = _CenterPos.z + _Radius * Mathf.Sin(_Angle * 3.14f / -180);
                    GameObject _MyObject = Instantiate(_Cube, new Vector3(x, 0.95f, z), Quaternion.identity);//识别判断方向为_MyObject
                    _MyObject.transform.SetParent(transform);
                    _MyObject.transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
                    StartCoroutine(CreateFireGun(_MyObject, angle, 1));

                    angle -= 15;
                    _MyObject.name = n.ToString();
                    n++;
                    yield return null;
                    _Angle -= 15f;

                }
            }
            _IsDown = true;//弹出炮台
        }
    }
    IEnumerator CreatePointSector()
    {
        // Nine points 40 degrees apart (_Angle 0 to 320) are placed one per frame; each point
        // turns to yaw ang and fires a fan of three single shots.
        int ang = 0;
        int n = 0;
        if (GameMag._Instant._RoleObj.GetComponent<Player>()._IsOwner == 1)
        {
            _Angle = 0f;
            while (_Angle < 360f)
            {
                int angle = -20;
                //创建每15度的发射点并修改成针对该点射击的体态
                float x = _CenterPos.x + _Radius * Mathf.Cos(_Angle * 3.14f / -180);
                float z = _CenterPos.z + _Radius * Mathf.Sin(_Angle * 3.14f / -180);
                GameObject _MyObject = Instantiate(_Cube, new Vector3(x, 0.95f, z), Quaternion.identity);//识别判断方向为_MyObject
                _MyObject.transform.SetParent(transform);
                _MyObject.transform.rotation = Quaternion.Euler(new Vector3(0, ang, 0));
                // m takes 0, 20 and 40 while angle goes -20, 0 and 20, so the shots use ang + 20,
                // ang and ang - 20; for ang 40 the yaws are 150, 130 and 110 after the +90 in
                // CreateFireGun.
                for (int m = 0; m < 60; m += 20)
                {
                    StartCoroutine(CreateFireGun(_MyObject, ang - angle, 1));
                    angle += 20;
                    // The name is overwritten for each shot, so a point keeps the last n: "2",
                    // "5", "8" and so on.
                    _MyObject.name = n.ToString();
                    n++;
                }
                ang += 40;
                yield return null;
                _Angle += 40f;
            }
            _IsDown = true;//弹出炮台
        }
    }
    /// <summary>
    /// 反向扇形射击
    /// 
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateOppositePointSector()
    {
        // Mirrors CreatePointSector: _Angle runs from 360 down to 40 and ang goes 0, -40, -80 and
        // so on, giving nine points with the same three-shot fan.
        int ang = 0;
        int n = 0;
        if (GameMag._Instant._RoleObj.GetComponent<Player>()._IsOwner == 1)
        {
            _Angle = 360f;
            while (_Angle > 0f)
            {
                int angle = -20;
                //创建每15度的发射点并修改成针对该点射击的体态
                float x = _CenterPos.x + _Radius * Mathf.Cos(_Angle * 3.14f / -180);
                float z = _CenterPos.z + _Radius * Mathf.Sin(_Angle * 3.14f / -180);
                GameObject _MyObject = Instantiate(_Cube, new Vector3(x, 0.95f, z), Quaternion.identity);//识别判断方向为_MyObject
                _MyObject.transform.SetParent(transform);
                _MyObject.transform.rotation = Quaternion.Euler(new Vector3(0, ang, 0));
                for (int m = 0; m < 60; m += 20)
                {
                    StartCoroutine(CreateFireGun(_MyObject, ang - angle, 1));
                    angle += 20;
                    _MyObject.name = n.ToString();
                    n++;
                }
                ang -= 40;
                yield return null;
                _Angle -= 40f;
            }
            _IsDown = true;//弹出炮台
        }
    }

    /// <summary>
    /// 创建红点警示射击位置 开发完未使用
    /// </summary>
    public void CreateReadPoint()
    {

        // Uses the same 24-point layout as CreatePointAngle15, but draws each point's aim line
        // with Show instead of firing, so the point prefab needs a LineRenderer.
        int _FaceAngle = 90;
        int n = 0;
        if (GameMag._Instant._RoleObj.GetComponent<Player>()._IsOwner == 1)
        {
            _Angle = 0f;
            while (_Angle < 360f)
            {
                //创建每15度的发射点并修改成针对该点射击的体态
                float x = _CenterPos.x + _Radius * Mathf.Cos(_Angle * 3.14f / -180);
                float z = _CenterPos.z + _Radius * Mathf.Sin(_Angle * 3.14f / -180);
                GameObject _MyObject = Instantiate(_Cube, new Vector3(x, 0.95f, z), Quaternion.identity);//识别判断方向为_MyObject
                _MyObject.transform.SetParent(transform);
                _MyObject.transform.rotation = Quaternion.Euler(new Vector3(0, _FaceAngle, 0));
                Show(_MyObject.transform);//动态画线

                _FaceAngle += 15;
                _MyObject.name = n.ToString();
                n++;
                _Angle += 15f;
            }
            _IsDown = true;//弹出炮台
        }
    }

    /// <summary>
    /// 发出直线 开发完未使用
    /// </summary>
    /// <param name="RayStartPoint"></param>
    private void Show(Transform RayStartPoint)
    {
        // The ray runs from the point along its forward axis. The line's start is always set, but
        // its end moves only when the ray hits something within 500 units; otherwise it keeps its
        // previous value.
        ray = new Ray(RayStartPoint.position, RayStartPoint.forward);
        rayLine = RayStartPoint.GetComponent<LineRenderer>();  //获取画线组件
        rayLine.SetPosition(0, ray.origin);  //设置箭头标记位置

        RaycastHit result;
        if (Physics.Raycast(ray, out result, 500))
        {
            print(result.collider.name);
            rayLine.SetPosition(1, result.point);//如果射线遇到障碍，设置第二点的位置，即是障碍位置
        }
    }

    void OnDestroy()
    {
        
    }
}
