/*
 * Fires a weapon whose level shots are blocked while its super bullet is out. Start wires the four
 * shot methods into the sibling Weapon's delegates. Level shots share one cooldown stamp and play
 * the attack through ShootAniNoAnim. The super shot spawns its bullet, then the SuperTime
 * coroutine hides this object's first child MeshRenderer. It holds _IsSuperTime true until an
 * MKBSuperBullet has appeared under the muzzle and later gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MKBShoot : MonoBehaviour
{
    private Weapon _Weapon;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;
    bool _IsSuperTime = false;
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
        // Both the level's cooldown and the super-time flag must allow the shot.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed&&!_IsSuperTime)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level1._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAniNoAnim(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
    }

    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed&&!_IsSuperTime)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level2._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAniNoAnim(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
        }
    }

    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed &&!_IsSuperTime)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level3._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAniNoAnim(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }
    }

    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        // There is no cooldown here. Calling this again while a super is active starts a second
        // SuperTime coroutine.
        BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, pos.position, qua);
        StartCoroutine(SuperTime(pos));
    }

    IEnumerator SuperTime(Transform pos)
    {
        this.transform.GetComponentInChildren<MeshRenderer>().enabled = false;
        _IsSuperTime = true;
        // Waits for the bullet to appear first; without this, the next wait could pass before the
        // bullet exists and end super time at once. If no MKBSuperBullet ever appears under pos,
        // level shots stay blocked.
        yield return new WaitUntil(() => { return pos.GetComponentInChildren<MKBSuperBullet>() != null; });
        yield return new WaitUntil(() => { return pos.GetComponentInChildren<MKBSuperBullet>() == null; });
        _IsSuperTime = false;

        this.transform.GetComponentInChildren<MeshRenderer>().enabled = true;
    }
}
