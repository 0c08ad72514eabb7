/*
 * Supplies the chicken-pan weapon's four fire callbacks to Weapon. Each level fires once its
 * cooldown has passed. While a super window is open, a level spawns the super bullet one unit
 * ahead instead of its own prefab. ShootLevelSuperBullet opens or refills that window, and SuperIE
 * counts it down once per second while a StatePanel shows the time left.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//鸡盘子弹
public class ChickenPanShoot : MonoBehaviour {

    Weapon _Weapon;
    float _ShootTime = 0;
    AnimatorManager _PlayerAM;


    bool _IsSuperTime = false;
    public float _KeepTime = 30;
    /// <summary>
    /// Holds the seconds left in the current super window, and _KeepTime is the full length it is
    /// refilled to.
    /// </summary>
    float KeepTime = 30;
    Vector3 _PosNew;
    StatePanelManager _SPM;

    void Start() {
        //解构回调函数接受自机的设置值
        _Weapon = GetComponent<Weapon>();
        _Weapon._ShootLevell = ShootLevel1;
        _Weapon._ShootLevel2 = ShootLevel2;
        _Weapon._ShootLevel3 = ShootLevel3;
        _Weapon._ShootLevelSuperBullet = ShootLevelSuperBullet;
        _PlayerAM = GetComponent<AnimatorManager>();
        KeepTime = _KeepTime;
    }

    public void ShootLevel1(Transform pos, Quaternion qua) {
        // _ShootTime is shared by all levels. With a 0.5 s interval and the last shot at 10.0, a
        // call at 10.4 does nothing and one at 10.6 fires.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed) {

            // The spawn point is one unit along the shoot transform's forward: its rotation times
            // (0, 0, 1), plus its position.
            _PosNew = (pos.rotation * new Vector3(0, 0, 1) + pos.position);

            //生成子弹加入父类
            if (_IsSuperTime) {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, _PosNew, qua);
            } else {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level1._BulletPre, pos.position, qua);
            }
            _ShootTime = Time.time;

            _PlayerAM.ShootAniNoAnim(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);

        }
    }

    public void ShootLevel2(Transform pos, Quaternion qua) {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed) {
            _PosNew = (pos.rotation * new Vector3(0, 0, 1) + pos.position);

            //生成子弹加入父类
            if (_IsSuperTime) {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, _PosNew, qua);
            } else {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level2._BulletPre, pos.position, qua);
            }
            _ShootTime = Time.time;

            _PlayerAM.ShootAniNoAnim(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);

        }
    }

    public void ShootLevel3(Transform pos, Quaternion qua) {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed) {

            _PosNew = (pos.rotation * new Vector3(0, 0, 1) + pos.position);
            //生成子弹加入父类
            if (_IsSuperTime) {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._SuperBullet._BulletPre, _PosNew, qua);
            } else {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, _Weapon._Level3._BulletPre, pos.position, qua);
            }
            _ShootTime = Time.time;

            _PlayerAM.ShootAniNoAnim(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);

        }
    }

    public void ShootLevelSuperBullet(Transform pos, Quaternion qua) {

        // The window is refilled on every super shot. A coroutine starts only when no window is
        // running, so a repeat shot extends the running countdown instead of adding a second one.
        KeepTime = _KeepTime;
        if (!_IsSuperTime) {
            StartCoroutine(SuperIE());
        }
        BulletManager._Instance.SendNetCreateObtject(_Weapon._WeaponData._ID, _Weapon._WeaponData._Team, "ChickenPan_Bullet4", pos.position, qua);
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);


    }

    IEnumerator SuperIE() {
        // The coroutine runs synchronously up to its first yield, so _IsSuperTime is already true
        // when StartCoroutine returns.
        _IsSuperTime = true;
        if(_SPM != null) {
            // A panel left over from an earlier window is zeroed before the new one is created.
            _SPM.ReSetKeeptime(0);
        }
        _SPM = Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel")).GetComponent<StatePanelManager>();
        _SPM.SetType(string.Format("SuperBulletIcon/{0}", _Weapon._WeaponData._WeaponType), KeepTime, false);
        // With KeepTime 30 the window lasts about thirty one-second waits, and the panel is
        // updated after each.
        while (KeepTime > 0) {
            yield return new WaitForSeconds(1.0f);
            KeepTime--;
            if (_SPM != null) {
                _SPM.ReSetKeeptime(KeepTime);
            }
        }
        _IsSuperTime = false;
        if (_SPM != null) {
            _SPM.ReSetKeeptime(0);
        }
    }
}
