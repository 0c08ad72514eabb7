/*
 * Holds the per-bullet settings that the bullet scripts and BulletManager read: owner ID, team,
 * level type, speed, damage, effect prefabs and sound names. It also holds an optional
 * extra-damage hook and a count of wraps across the plane.
 */
using UnityEngine;
using UnityEngine.UI;

public class BulletData : MonoBehaviour {

    public string _BulletType;

    //子弹所属
    public string _ID;

    //子弹队伍
    public int _Team;

    public BulletLevelType _BulletLevelType;

    //速度
    public float _Speed;

    //伤害
    public float _Damage;

    public bool _IsCanMove = false;

    public GameObject _ImpactPre;

    public GameObject _ExplosionPre;

    public delegate void OtherDamage(Transform trans);
    /// <summary>
    /// Another behaviour on the bullet sets this, as FirecrackerExtraBullet does in Awake.
    /// BulletManager.BulletExtraDamage invokes it, and null means no extra effect.
    /// </summary>
    public OtherDamage _OtherDamage;

    public int _LoopCount = 0;

    public string _AudioShootName = null;

    public string _AudioAttackName = null;

    public string _AudioAttackBuildName = null;

    public void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_AudioShootName)) return;
        AudioManager._Instance.BattleSoundEffect(_AudioShootName, transform.position);
    }
}
