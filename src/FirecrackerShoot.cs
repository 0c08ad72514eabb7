/*
 * Puts the firecracker's four shot handlers into the Weapon's delegates at Start. The three level
 * shots share one cooldown timestamp, so a shot at any level restarts the wait for all of them. A
 * shot fires only when more than that level's _ShootSpeed has passed, and it then network-spawns
 * its bullet at the muzzle and plays the attack animation. The super shot skips the cooldown and
 * does not touch the timestamp.
 */
using UnityEngine;

public class FirecrackerShoot : MonoBehaviour
{
    Weapon _Weapon;

    float _ShootTime;

    AnimatorManager _PlayerAM;

    void Start()
    {
        _Weapon = GetComponent<Weapon>();
        _Weapon._ShootLevell = new Weapon.Level1(ShootLevel1);
        _Weapon._ShootLevel2 = new Weapon.Level2(ShootLevel2);
        _Weapon._ShootLevel3 = new Weapon.Level3(ShootLevel3);
        _Weapon._ShootLevelSuperBullet = new Weapon.LevelSuperBullet(ShootLevelSuperBullet);
        _PlayerAM = GetComponent<AnimatorManager>();
    }

    public void ShootLevel1(Transform _pos, Quaternion _Qua)
    {
        // Example: a level 2 shot at 3.0 with a level 1 _ShootSpeed of 0.4 blocks level 1 calls
        // until after 3.4.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level1._BulletPre, _pos.position, _Qua);
            _ShootTime = Time.time;

            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
    }
    public void ShootLevel2(Transform _pos, Quaternion _Qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level2._BulletPre, _pos.position, _Qua);
            _ShootTime = Time.time;

            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
        }
    }
    public void ShootLevel3(Transform _pos, Quaternion _Qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level3._BulletPre, _pos.position, _Qua);
            _ShootTime = Time.time;

            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }
    }
    public void ShootLevelSuperBullet(Transform _pos, Quaternion _Qua)
    {
        // Spawns at the muzzle position itself with no offset, and can fire again on every call.
        BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, _pos.position, _Qua);

        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }
}
