/*
 * Fires a weapon at three levels plus a super shot. Start wires the four methods into the sibling
 * Weapon's delegates. Each level shot spawns its prefab through BulletManager's network create
 * call, then plays the attack animation. All levels share one _ShootTime stamp for their cooldown.
 */
using UnityEngine;

public class MASASShoot : MonoBehaviour
{
    private Weapon _Weapon;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;

	void Start ()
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
        // Fires only when more than the level's _ShootSpeed seconds have passed since the last
        // level shot. _ShootTime is 0 at start, so the first shot waits until game time passes
        // that interval.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level1._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
    }

    public void ShootLevel2(Transform pos ,Quaternion qua)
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

    /// <summary>
    /// There is no cooldown check, and _ShootTime is left unchanged, so a super shot does not delay
    /// the next level shot.
    /// </summary>
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, pos.position, qua);
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }
}
