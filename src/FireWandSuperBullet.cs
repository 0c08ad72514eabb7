/*
 * Moves a fire wand super bullet forward while its BulletData allows it, and reacts to triggers.
 * Before its first wrap through the wall, it absorbs same-team level fire bullets to grow and is
 * shrunk by enemy level ice bullets, within five steps either way. Touching a living enemy player
 * who is not flagged _IsCollisionBullet deals its damage plus extra area hits, then removes the
 * bullet. Leaving the wall mirrors its position through the origin in x and z and counts the wrap.
 */
using UnityEngine;

public class FireWandSuperBullet : MonoBehaviour
{
    BulletData _BulletData;

    /// <summary>
    /// Net growth steps, kept between 0 and 5. Each step is +1 damage and +0.2 scale.
    /// </summary>
    int _ScaleCount;

    void Start()
    {
        _BulletData = GetComponent<BulletData>();
        transform.SetParent(GameObject.Find("BulletParent").transform);
        SetShootAudio();
    }

    void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName))
        {
            return;
        }

        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName, transform.position);
    }

    void Update()
    {
        if (_BulletData._IsCanMove)
        {
            transform.Translate(Vector3.forward * _BulletData._Speed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Absorbing happens only before the bullet first passes through the wall, while _LoopCount
        // is still 0.
        if (other.gameObject.layer == 11 && _BulletData._LoopCount == 0)//遇到自己的子弹后大小+1，伤害+1（ice，fire叠加）
        {
            if (other.GetComponent<BulletData>()._Team == _BulletData._Team)
            {
                if (other.GetComponent<BulletData>()._BulletType == "FireWand_Bullet1" || other.GetComponent<BulletData>()._BulletType == "FireWand_Bullet2" || other.GetComponent<BulletData>()._BulletType == "FireWand_Bullet3")
                {
                    if (_ScaleCount < 5)
                    {
                        _ScaleCount++;
                        _BulletData._Damage++;
                        transform.localScale += new Vector3(0.2f, 0.2f, 0.2f);
                        // The other bullet is destroyed only when growth actually happened, so at
                        // five steps same-team fire bullets are left alone here.
                        Destroy(other.gameObject);
                    }
                }
            }
            else//遇到敌人的子弹后移除并大小-1，伤害-1（ice，fire叠加）
            {
                if (other.GetComponent<BulletData>()._BulletType == "IceWand_Bullet1" || other.GetComponent<BulletData>()._BulletType == "IceWand_Bullet2" || other.GetComponent<BulletData>()._BulletType == "IceWand_Bullet3")
                {
                    if (_ScaleCount > 0)
                    {
                        _ScaleCount--;
                        _BulletData._Damage--;
                        transform.localScale -= new Vector3(0.2f, 0.2f, 0.2f);
                        Destroy(other.gameObject);
                    }
                }
            }
        }

        if (other.gameObject.tag == "PlayerModelTag")//伤害判定
        {
            Player _Player = other.transform.parent.GetComponent<Player>();
            if (_Player._Team != _BulletData._Team && !_Player._PlayerState._IsDie && !_Player._PlayerState._IsCollisionBullet)
            {
                AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName, _Player.transform.position);
                BulletManager._Instance.PlayerDamage(_BulletData, _Player, _BulletData._Damage);

                //火、冰范围伤害
                for (int i = 0; i < (int)(_BulletData._Damage * 0.5f); i++)
                {
                    BulletManager._Instance.BulletExtraDamage(_BulletData, _Player.transform);
                }

                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerExit(Collider other)//出子弹墙体的逻辑
    {
        if (other.gameObject.name == "PlanelModel")
        {
            if (_BulletData._Team.ToString() == GameMag._Instant._Team)
            {
                // Children are hidden only on clients whose local team string matches the bullet's
                // team, but every client mirrors the position below.
                for (int i = transform.childCount, j = 0; j < i; j++)
                {
                    transform.GetChild(j).gameObject.SetActive(false);
                }
            }

            // Example: leaving at (3, y, -7) puts the bullet at (-3, y, 7).
            transform.position = new Vector3(-transform.position.x, transform.position.y, -transform.position.z);

            _BulletData._LoopCount++;
        }
    }
}
