/*
 * Gives a speed buff to any Player-tagged object this bullet hits, by registering OtherDamage as
 * the BulletData hook in Awake.
 */
using UnityEngine;

public class MASASSExtraBullet : MonoBehaviour
{
    public float _KeepTime; //持续时间
    public float _SpeedValue;    //增加的速度值
    // Use this for initialization
    void Awake()
    {
        GetComponent<BulletData>()._OtherDamage = OtherDamage;
    }

    void OtherDamage(Transform otherPlayer)
    {
        // A zero _KeepTime turns the buff off.
        if (otherPlayer.tag == "Player" && _KeepTime != 0)
        {
            Player _BePlayer = otherPlayer.GetComponent<Player>();
            BulletManager._Instance.SpeedBuff(_BePlayer,"MASASS", _SpeedValue, _KeepTime);
        }
    }
}
