/*
 * Registers four fire callbacks with the Weapon on the same object, and each one does nothing. As
 * a result, that weapon spawns no bullets and plays no shot animation through them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EmptyShoot : MonoBehaviour {

    Weapon _Weapon;
    float _ShootTime = 0;
    AnimatorManager _PlayerAM;

    public float _KeepTime = 0.5f;

    void Start() {
        //解构回调函数接受自机的设置值
        _Weapon = GetComponent<Weapon>();
        // Assignment replaces any callbacks Weapon held before this Start ran.
        _Weapon._ShootLevell = ShootLevel1;
        _Weapon._ShootLevel2 = ShootLevel2;
        _Weapon._ShootLevel3 = ShootLevel3;
        _Weapon._ShootLevelSuperBullet = ShootLevelSuperBullet;
        _PlayerAM = GetComponent<AnimatorManager>();
    }

    public void ShootLevel1(Transform pos, Quaternion qua) {

    }

    public void ShootLevel2(Transform pos, Quaternion qua) {

    }

    public void ShootLevel3(Transform pos, Quaternion qua) {

    }

    public void ShootLevelSuperBullet(Transform pos, Quaternion qua) {

    }

}
