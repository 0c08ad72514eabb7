/*
 * Supplies the antimatter gun's firing routines in the same way as the other shooters. Start
 * writes the level and super shooters into the sibling Weapon's delegate fields. The three level
 * shooters share one cooldown timestamp and create their level's bullet through BulletManager with
 * the matching animation. The super bullet has no cooldown and spawns 1.5 units ahead of the
 * muzzle along the aim rotation.
 */
using UnityEngine;

public class AntimatterGunShoot : MonoBehaviour
{
    private Weapon _Weapon;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;
    /// <summary>
    /// Holds only the most recent super-bullet spawn point and is recomputed on every call.
    /// </summary>
    private Vector3 _PosNew;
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
        // _ShootTime changes only when a shot succeeds, so repeated blocked calls do not extend
        // the cooldown.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
        {
            BulletManager._Instance. SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level1._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
    }

    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level2._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
        }
    }

    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level3._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }
    }

    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        // Rotating (0,0,1.5) by qua moves the offset into the aim direction. A yaw of 90° gives
        // (1.5,0,0), so the bullet appears 1.5 units along +x from the muzzle.
        _PosNew = pos.position + qua * new Vector3(0, 0, 1.5f);
        BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, _PosNew, qua);
        _PlayerAM.ShootAni( _Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }
}
