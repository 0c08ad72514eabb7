/*
 * Registers an extra-damage hook on its BulletData in Awake, so BulletManager.BulletExtraDamage
 * can fire it. On the owner's client the hook spawns _ExtraPre at the bullet's x and z with no
 * rotation, ignoring the transform it is passed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FirecrackerExtraBullet : MonoBehaviour {

    public GameObject _ExtraPre;
    BulletData _BulletData;

    private void Awake() {
        _BulletData = GetComponent<BulletData>();
        _BulletData._OtherDamage = OtherDamage;
    }

    void OtherDamage(Transform trans) {
        if (_BulletData._ID == GameMag._Instant._Id) {
            BulletManager._Instance.SendNetCreateObtject(_BulletData._ID, _BulletData._Team, _ExtraPre, new Vector3(transform.position.x, _ExtraPre.transform.position.y, transform.position.z), Quaternion.identity);

        }
    }
}
