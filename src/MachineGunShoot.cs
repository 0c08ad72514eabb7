/*
 * Fires a machine gun in bursts. Start wires the four shot methods into the sibling Weapon's
 * delegates and copies each level's base interval into _ShootSpeed. Every level shot spawns its
 * bullets through BulletManager's network call, then ChangeShootTime sets the next interval,
 * giving two quick gaps followed by the level's own. Level 2 fires two parallel bullets and level
 * 3 fires three, spread sideways along the muzzle's local x axis.
 */
using UnityEngine;

public class MachineGunShoot : MonoBehaviour
{
    private Weapon _Weapon;
    private int _Index=0;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;

    /// <summary>
    /// Scratch spawn points: [0] and [1] hold the side bullets, and [2] holds the super bullet.
    /// </summary>
    Vector3[] _PosNew = new Vector3[3];
    /// <summary>
    /// Current interval per level, rewritten after every shot.
    /// </summary>
    float[] _ShootSpeed = new float[3];

    void Start()
    {
        _Weapon = GetComponent<Weapon>();
        _Weapon._ShootLevell = ShootLevel1;
        _Weapon._ShootLevel2 = ShootLevel2;
        _Weapon._ShootLevel3 = ShootLevel3;
        _Weapon._ShootLevelSuperBullet = ShootLevelSuperBullet;

        _ShootSpeed[0] = _Weapon._Level1._ShootSpeed;
        _ShootSpeed[1] = _Weapon._Level2._ShootSpeed;
        _ShootSpeed[2] = _Weapon._Level3._ShootSpeed;

        _PlayerAM = GetComponent<AnimatorManager>();
    }

    /// <summary>
    /// 改变射速
    /// </summary>
    private void ChangeShootTime()
    {
        // Counts shots across all levels. For example, shot 1 makes _Index 1, so the next gap is
        // 0.5 s. Shot 2 makes it 2, again 0.5 s. Shot 3 makes it 3, which restores the level's
        // _ShootSpeed, and the pattern repeats.
        _Index += 1;

        if(_Index % 3 != 0)
        {
            _ShootSpeed[0] = 0.5f;
            _ShootSpeed[1] = 0.5f;
            _ShootSpeed[2] = 0.5f;
        }
        else
        {
            _ShootSpeed[0] = _Weapon._Level1._ShootSpeed;
            _ShootSpeed[1] = _Weapon._Level2._ShootSpeed;
            _ShootSpeed[2] = _Weapon._Level3._ShootSpeed;
        }
    }

    public void ShootLevel1(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _ShootSpeed[0])
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level1._BulletPre, pos.position, qua);

            ChangeShootTime();
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
    }

    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        // Rotating the offset by pos.rotation keeps the two bullets 0.15 to either side of the
        // muzzle whichever way it faces.
        _PosNew[0] = pos.rotation * new Vector3(0.15f, 0, 0) + pos.position;
        _PosNew[1] = pos.rotation * new Vector3(-0.15f, 0, 0) + pos.position;

        if (Time.time - _ShootTime > _ShootSpeed[1])
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level2._BulletPre, _PosNew[0], qua);
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level2._BulletPre, _PosNew[1], qua);
            ChangeShootTime();
            _ShootTime = Time.time;
        }
        // Played on every call, outside the cooldown check.
        _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
    }

    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        _PosNew[0] = pos.rotation * new Vector3(0.3f, 0, 0) + pos.position;
        _PosNew[1] = pos.rotation * new Vector3(-0.3f, 0, 0) + pos.position;

        if (Time.time - _ShootTime > _ShootSpeed[2])
        {
            // A centre bullet plus two at 0.3 to either side.
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level3._BulletPre, pos.position, qua);
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level3._BulletPre, _PosNew[0], qua);
            BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level3._BulletPre, _PosNew[1], qua);
            ChangeShootTime();
            _ShootTime = Time.time;
        }
        _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
    }

    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        // Two units ahead of the muzzle along its forward axis.
        _PosNew[2]= pos.rotation * new Vector3(0, 0, 2) + pos.position;
        BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, _PosNew[2], qua);
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }
}
