/*
 * Drives a laser gun's firing. At Start it plugs its four shot methods into the sibling Weapon's
 * delegates, which then call them with a muzzle transform and rotation. Each level shot is
 * rate-limited by one shared timestamp, asks BulletManager to create the bullet over the network
 * with the weapon's ID and team, and plays the attack animation through AnimatorManager. While
 * _IsSuperTime is true, level shots swap in the super bullet prefab but keep the level's cooldown
 * and animation.
 */
using UnityEngine;

public class LaserGunShoot : MonoBehaviour
{
    private Weapon _Weapon;
    public int _Index = 0;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;
    /// <summary>
    /// Nothing in this class sets it. While true, every level shot spawns _SuperBullet._BulletPre
    /// instead of the level's own prefab.
    /// </summary>
    public bool _IsSuperTime;//超级子弹

    /// <summary>
    /// Passed to LaserGunSuperBulletEffect as the effect duration; the level shots do not use it.
    /// </summary>
    public float _KeepTime = 5;//子弹持续时间

    void Start()
    {
        _Weapon = GetComponent<Weapon>();
        _Weapon._ShootLevell = ShootLevel1;
        _Weapon._ShootLevel2 = ShootLevel2;
        _Weapon._ShootLevel3 = ShootLevel3;
        _Weapon._ShootLevelSuperBullet = ShootLevelSuperBullet;

        _PlayerAM = GetComponent<AnimatorManager>();
    }

    public void ShootLevel1(Transform pos, Quaternion qua)
    {
        // The test is strictly greater. With _ShootSpeed 0.3 and a shot at 1.0 s, a call at 1.2 is
        // dropped and one at 1.31 fires. _ShootTime starts at 0 and all levels share it, so
        // switching level does not reset the wait.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
        {
            if (_IsSuperTime)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, pos.position, qua);
            }
            else
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level1._BulletPre, pos.position, qua);
            }
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
    }

    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed)
        {
            if (_IsSuperTime)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, pos.position, qua);
            }
            else
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level2._BulletPre, pos.position, qua);
            }
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
        }
    }

    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed)
        {
            if (_IsSuperTime)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, pos.position, qua);
            }
            else
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level3._BulletPre, pos.position, qua);
            }
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }
    }

    /// <summary>
    /// Spawns no bullet and skips the cooldown. It hands the weapon ID and _KeepTime to
    /// BulletManager and plays the super attack animation, leaving _ShootTime unchanged.
    /// </summary>
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        BulletManager._Instance.LaserGunSuperBulletEffect(_Weapon._WeaponData._ID, _KeepTime);
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }
}
