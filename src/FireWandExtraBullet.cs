/*
 * Registers OtherDamage as the bullet's _OtherDamage callback. When it is called, only the
 * instance whose bullet ID matches the local player's ID network-spawns _ExtraPre, at the bullet's
 * x and z and at the prefab's own height.
 */
using UnityEngine;

public class FireWandExtraBullet : MonoBehaviour
{
    public GameObject _ExtraPre;
    BulletData _BulletData;

    private void Awake()
    {
        _BulletData = GetComponent<BulletData>();
        _BulletData._OtherDamage = OtherDamage;
    }

    void OtherDamage(Transform trans)
    {
        if(_BulletData._ID == GameMag._Instant._Id)
        {
            BulletManager._Instance.SendNetCreateObtject(_BulletData._ID, _BulletData._Team, _ExtraPre, new Vector3(transform.position.x, _ExtraPre.transform.position.y, transform.position.z), Quaternion.identity);
        }
    }
}
