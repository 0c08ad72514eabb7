/*
 * Puts the fire wand's four shot handlers into the Weapon's delegates at Start. The three level
 * shots share one cooldown timestamp. A shot goes out only when more than that level's _ShootSpeed
 * has passed since the last shot of any level, and it then stamps the time and plays the attack
 * animation. The super shot has no cooldown and spawns its bullet 0.25 units ahead of the given
 * muzzle transform.
 */
using UnityEngine;

public class FireWandShoot : MonoBehaviour
{
    Weapon _Weapon;

    /// <summary>
    /// Time of the last level shot. It starts at 0, so the first shot goes through once Time.time
    /// exceeds the level's _ShootSpeed.
    /// </summary>
    float _ShootTime;

    AnimatorManager _PlayerAM;

    Transform _DeltaPos;

    void Start()
    {
        _Weapon = GetComponent<Weapon>();
        _Weapon._ShootLevell = new Weapon.Level1(ShootLevel1);
        _Weapon._ShootLevel2 = new Weapon.Level2(ShootLevel2);
        _Weapon._ShootLevel3 = new Weapon.Level3(ShootLevel3);
        _Weapon._ShootLevelSuperBullet = new Weapon.LevelSuperBullet(ShootLevelSuperBullet);
        _PlayerAM = GetComponent<AnimatorManager>();
        _DeltaPos = new GameObject("DeltaPos").transform;
        _DeltaPos.SetParent(transform);
    }

    public void ShootLevel1(Transform _pos, Quaternion _Qua)
    {
        // Example: with _ShootSpeed 0.5 and a last shot at 10.0, a call at 10.4 is ignored and a
        // call at 10.6 fires.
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
        // Reparenting the helper under the muzzle makes the local offset below follow the muzzle's
        // rotation, so the spawn point is 0.25 units along the muzzle's forward axis.
        _DeltaPos.SetParent(_pos);
        _DeltaPos.localPosition = new Vector3(0, 0, 0.25f);

        BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, _DeltaPos.position, _Qua);
        
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }
}
