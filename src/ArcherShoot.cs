/*
 * Supplies the archer's firing routines and writes them into the sibling Weapon's delegate fields.
 * All levels share one cooldown timestamp. Level 1 fires one arrow along the aim. Level 2 fans two
 * arrows 30° apart, and level 3 fans three. The super bullet fires on every call with no cooldown.
 */
using UnityEngine;

public class ArcherShoot : MonoBehaviour
{
    private Weapon _Weapon;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;
    /// <summary>
    /// Holds the Euler angles of the leftmost arrow in the current fan, from which the others step
    /// by 30° of yaw.
    /// </summary>
    private Vector3 _QuaNew;
    private void Start()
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
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level1._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
    }

    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed)
        {
            // Example: aim yaw 90 gives arrows at 75 and 105, centred on the aim.
            _QuaNew = qua.eulerAngles + new Vector3(0, -15, 0);
            for (int i = 0; i < 2; i++)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level2._BulletPre, pos.position, Quaternion.Euler(_QuaNew + new Vector3(0, 30 * i, 0)));
            }
            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
            _ShootTime = Time.time;
        }
    }

    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed)
        {
            // Example: aim yaw 90 gives arrows at 60, 90 and 120.
            _QuaNew = qua.eulerAngles + new Vector3(0, -30, 0);
            for (int i = 0; i < 3; i++)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level3._BulletPre, pos.position, Quaternion.Euler(_QuaNew + new Vector3(0, 30 * i, 0)));
            }
            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
            _ShootTime = Time.time;
        }
    }

    /// <summary>
    /// Unlike the level shooters, this neither checks nor updates _ShootTime.
    /// </summary>
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, pos.position, qua);
        _PlayerAM.ShootAni( _Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    } 
}
