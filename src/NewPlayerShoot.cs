/*
 * Fires player bullets at three levels plus a super bullet, spawning _BulletLevel1's prefab once,
 * twice or three times side by side and playing the level's shoot animation on NewPlayer's
 * _PlayerAM. The three levels share one cooldown timer and a shot counter that alternates the
 * interval. Offset points are child objects created in Start and reparented under the passed
 * muzzle transform on each call, so Start must run before any Shoot method.
 */
using UnityEngine;

public class NewPlayerShoot : MonoBehaviour
{

    public BulletLevel _BulletLevel1;
    public BulletLevel _BulletLevel2;
    public BulletLevel _BulletLevel3;
    public BulletLevel _BulletLevel4;
    private Transform _SecondPos;
    private Transform _ThirdPos;
    private Transform _FourthPos;
    // 次数 & 每个等级下的子弹发射速度
    private int _Index;
    private float _ShootTime;
    /// <summary>
    /// Three entries only, one per regular level; the super bullet has no cooldown.
    /// </summary>
    private float[] _ShootSpeed = new float[3];
    void Start()
    {
        _SecondPos = new GameObject("SecondPos").transform;
        _SecondPos.SetParent(transform);

        _ThirdPos = new GameObject("ThirdPos").transform;
        _ThirdPos.SetParent(transform);

        _FourthPos = new GameObject("_FourthPos").transform;
        _FourthPos.SetParent(transform);
        // 保存子弹发射速度
        _ShootSpeed[0] = _BulletLevel1._ShootSpeed;
        _ShootSpeed[1] = _BulletLevel2._ShootSpeed;
        _ShootSpeed[2] = _BulletLevel3._ShootSpeed;
    }
    // 更改子弹发送速度
    void ChangeShootTime()
    {

        _Index++;
        // Shots 1 and 2 set the next gap to 0.3 seconds; shot 3 (_Index 3) restores the configured
        // speeds, then the cycle repeats.
        if (_Index % 3 != 0)
        {
            _ShootSpeed[0] = 0.3f;
            _ShootSpeed[1] = 0.3f;
            _ShootSpeed[2] = 0.3f;
        }
        else
        {
            _ShootSpeed[0] = _BulletLevel1._ShootSpeed;
            _ShootSpeed[1] = _BulletLevel2._ShootSpeed;
            _ShootSpeed[2] = _BulletLevel3._ShootSpeed;
        }
    }
    // 等级1开炸
    public void ShootLevel1(Transform pos, Quaternion qua)
    {
        // A shot fires only once strictly more than the current interval has passed since the last
        // shot.
        if (Time.time - _ShootTime > _ShootSpeed[0])
        {
            GameObject.Instantiate(_BulletLevel1._BulletPre, pos.position, qua);
            ChangeShootTime();

            _ShootTime = Time.time;
            GetComponent<NewPlayer>()._PlayerAM.ShootAni(_BulletLevel1._AniAttacks, _BulletLevel1._ShootAniSpeed);
        }

    }
    // 等级2开炸
    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        // Reparented on every call so the offset follows whichever muzzle is passed; the local
        // position is 0.3 along pos's x axis.
        _SecondPos.SetParent(pos);
        _SecondPos.localPosition = new Vector3(0.3f, 0, 0);
        if (Time.time - _ShootTime > _ShootSpeed[1])
        {
            GameObject.Instantiate(_BulletLevel1._BulletPre, pos.position, qua);
            GameObject.Instantiate(_BulletLevel1._BulletPre, _SecondPos.position, qua);
            ChangeShootTime();

            _ShootTime = Time.time;
            GetComponent<NewPlayer>()._PlayerAM.ShootAni(_BulletLevel2._AniAttacks, _BulletLevel2._ShootAniSpeed);
        }
    }
    // 等级3开炸
    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        _SecondPos.SetParent(pos);
        _SecondPos.localPosition = new Vector3(0.3f, 0, 0);
        _ThirdPos.SetParent(pos);
        _ThirdPos.localPosition = new Vector3(-0.3f, 0, 0);
        if (Time.time - _ShootTime > _ShootSpeed[2])
        {

            GameObject.Instantiate(_BulletLevel1._BulletPre, pos.position, qua);
            GameObject.Instantiate(_BulletLevel1._BulletPre, _SecondPos.position, qua);
            GameObject.Instantiate(_BulletLevel1._BulletPre, _ThirdPos.position, qua);
            ChangeShootTime();

            _ShootTime = Time.time;
            GetComponent<NewPlayer>()._PlayerAM.ShootAni(_BulletLevel3._AniAttacks, _BulletLevel3._ShootAniSpeed);
        }
    }
    // 大炸弹开炸
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        // No cooldown check or ChangeShootTime call: every call spawns one bullet 2 units ahead of
        // pos along its z axis.
        _FourthPos.SetParent(pos);
        _FourthPos.localPosition = new Vector3(0.0f, 0, 2.0f);
        GameObject.Instantiate(_BulletLevel4._BulletPre, _FourthPos.position, qua);
        GetComponent<NewPlayer>()._PlayerAM.ShootAni(_BulletLevel4._AniAttacks, _BulletLevel4._ShootAniSpeed);
    }
}
