/*
 * Supplies the AWP weapon's firing routines. Start writes this class's shooters into the sibling
 * Weapon component's delegate fields, so any caller of those fields runs the code here. Each of
 * the three level shooters checks the time since the last shot against that level's _ShootSpeed.
 * If enough time has passed, it asks BulletManager to create that level's bullet prefab over the
 * network at the muzzle and plays the level's attack animation. Update is separate: for the weapon
 * whose owner ID matches the local ID, it passes a confirm flag to the main panel while
 * IsClickSkillBool reports true.
 */
using UnityEngine;

public class AWPShoot : MonoBehaviour
{
    private Weapon _Weapon;
    /// <summary>
    /// Time of the last accepted level shot. All three levels share it, so switching level does not
    /// reset the cooldown.
    /// </summary>
    private float _ShootTime;
    private AnimatorManager _PlayerAM;
    // Start is called before the first frame update
    void Start()
    {
        // These delegate fields are not set by this class until Start runs.
        _Weapon = GetComponent<Weapon>();
        _Weapon._ShootLevell = ShootLevel1;
        _Weapon._ShootLevel2 = ShootLevel2;
        _Weapon._ShootLevel3 = ShootLevel3;
        _Weapon._ShootLevelSuperBullet = ShootLevelSuperBullet;
        _PlayerAM = GetComponent<AnimatorManager>();
    }
    private void Update()
    {
        // The null check lets this run in scenes without a main panel.
        if (_Weapon._WeaponData._ID == GameMag._Instant._Id && GameMainPanelManager._Instance != null && GameMainPanelManager._Instance.IsClickSkillBool())
        {
            // Confirm is true only when _IndexConform equals 2 and false for every other value.
            if (GameMainPanelManager._Instance._IndexConform == 2)
                GameMainPanelManager._Instance.IsConform(true);
            else
                GameMainPanelManager._Instance.IsConform(false);
        }
    }

    public void ShootLevel1(Transform pos,Quaternion qua)
    {
        // Example: with _ShootSpeed 0.5 and a last shot at 10.0, a call at 10.4 is dropped and a
        // call at 10.6 fires. Because the comparison is strict, a call at exactly 10.5 is also
        // dropped.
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
    /// There is no cooldown check and _ShootTime is not updated here. The super bullet fires on
    /// every call and does not delay the next level shot.
    /// </summary>
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, pos.position, qua);
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }
}
