/*
 * Adds a slow on hit through the bullet's _OtherDamage callback, and acts only on targets tagged
 * Player. At level 3, only the shooting client passes _Pre to IceWandBullet3Speed, at the bullet's
 * x and z and the prefab's height. Other levels apply a "NorIce" speed buff of _SpeedValue on
 * every client.
 */
using UnityEngine;

public class IceWandExtraBullet : MonoBehaviour
{
    public GameObject _Pre;

    public float _SpeedValue;

    public int _Lelve;

    private void Awake()
    {
        GetComponent<BulletData>()._OtherDamage = OtherDamage;
    }

    void OtherDamage(Transform _OtherPlayer)
    {
        if (_OtherPlayer.tag == "Player")
        {
            if(_Lelve == 3)
            {
                if (GetComponent<BulletData>()._ID == GameMag._Instant._Id)
                {
                    BulletManager._Instance.IceWandBullet3Speed(GetComponent<BulletData>()._ID, GetComponent<BulletData>()._Team, _Pre, new Vector3(transform.position.x, _Pre.transform.position.y, transform.position.z), Quaternion.identity);
                }
            }
            else
            {
                Player _Player = _OtherPlayer.GetComponent<Player>();

                BulletManager._Instance.SpeedBuff(_Player, "NorIce", _SpeedValue, 1);
            }
        }
    }
}
