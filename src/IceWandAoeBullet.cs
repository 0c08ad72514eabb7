/*
 * Slows enemy players while they are inside its trigger. Entering adds an "IceAoe" speed buff of
 * 0.7 and records the player, and leaving removes the buff. After _DestroyTime seconds, each
 * recorded player has the buff removed before the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class IceWandAoeBullet : MonoBehaviour
{
    public float _DestroyTime = 4;

    /// <summary>
    /// Enemy players currently inside. Duplicate entries are skipped, so a player who triggers
    /// entry twice is still recorded once.
    /// </summary>
    List<Player> _InPlayer = new List<Player>();

    void Start()
    {
        Invoke("DestorySelf", _DestroyTime);
    }

    void DestorySelf()
    {
        if (_InPlayer.Count > 0)//解除当前范围内所有减速
        {
            for (int i = 0; i < _InPlayer.Count; i++)
            {
                BulletManager._Instance.SpeedBuff(_InPlayer[i], false, "IceAoe", 0.7f);
            }
        }

        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)//范围内人减速
    {
        if (other.tag == "PlayerModelTag")
        {
            Player _Player = other.transform.parent.GetComponent<Player>();
            // Same-team players are ignored here and on exit.
            if (_Player._Team != GetComponent<BulletData>()._Team)
            {
                BulletManager._Instance.SpeedBuff(_Player, true, "IceAoe", 0.7f);

                if (!_InPlayer.Contains(_Player))
                {
                    _InPlayer.Add(_Player);
                }
            }

        }
    }

    private void OnTriggerExit(Collider other)//范围离开的人解除减速
    {
        if (other.tag == "PlayerModelTag")
        {
            Player _Player = other.transform.parent.GetComponent<Player>();
            if (_Player._Team != GetComponent<BulletData>()._Team)
            {
                BulletManager._Instance.SpeedBuff(_Player, false, "IceAoe", 0.7f);

                _InPlayer.Remove(_Player);
            }
        }
    }
}
