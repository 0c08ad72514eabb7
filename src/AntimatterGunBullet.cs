/*
 * Makes an antimatter bullet cancel against enemy non-super bullets it touches. The two damage
 * values are subtracted, and the bigger bullet survives with the difference as its new damage.
 * Equal values destroy both bullets.
 */
using UnityEngine;

public class AntimatterGunBullet : MonoBehaviour
{
    private BulletData _BulletData;

    private void Start()
    {
        _BulletData = GetComponent<BulletData>();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Colliders on layer 11 are read as bullets, and their BulletData is used without a null
        // check.
        if (other.gameObject.layer == 11)
        {
            BulletData otherData = other.GetComponent<BulletData>();
            if (otherData._BulletLevelType != BulletLevelType.LevelSuper && otherData._Team != _BulletData._Team)
            {
                // Example: other 30 and this 20 leaves the other bullet at 10 and destroys this
                // one. Other 20 and this 30 leaves this bullet at 10 and destroys the other.
                float damage = otherData._Damage - _BulletData._Damage;
                if (damage > 0)
                {
                    otherData._Damage = damage;
                    Destroy(gameObject);
                }
                else if (damage < 0)
                {
                    _BulletData._Damage = Mathf.Abs(damage);
                    Destroy(otherData.gameObject);
                }
                else
                {
                    Destroy(otherData.gameObject);
                    Destroy(gameObject);
                }
            }
        }
    }
}
