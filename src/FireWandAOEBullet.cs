/*
 * On spawn, damages once each enemy player model found in a sphere at the spawn point, using
 * BulletManager and the bullet's own damage, then drops itself to height 0.1 and destroys itself
 * after _DestroyTime seconds.
 */
using UnityEngine;

public class FireWandAOEBullet : MonoBehaviour
{
    BulletData _BulletData;
    public float _DestroyTime = 5f;

    private void Awake()
    {
        _BulletData = GetComponent<BulletData>();
    }

    void Start()
    {
        AOE();

        Destroy(gameObject, _DestroyTime);
        transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
    }

    void AOE()
    {
        // The radius scales with the object: a capsule radius of 0.5 at x scale 4 gives a sphere
        // of 2 units.
        Collider[] _Col = Physics.OverlapSphere(transform.position, transform.localScale.x * GetComponent<CapsuleCollider>().radius);

        for (int i = 0; i < _Col.Length; i++)
        {
            if (_Col[i].tag == "PlayerModelTag" && _Col[i].transform.parent.GetComponent<Player>()._Team != GetComponent<BulletData>()._Team)
            {

                BulletManager._Instance.PlayerDamage(_BulletData, _Col[i].transform.parent.GetComponent<Player>(), _BulletData._Damage);
            }
        }
    }
}
