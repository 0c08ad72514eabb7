/*
 * Applies the ChickenPan_SuperBullet boost to a bullet when it spawns. Start finds the bullet's
 * owner by _ID through the battle manager for the current scene, and JudgeBuff doubles the bullet
 * once if that owner's PlayerBuff lists the buff.
 */
using UnityEngine;

public class BulletBuff : MonoBehaviour {

    BulletData _BD;
    GameObject _SameIDPlayer;
    PlayerBuff _PlayerBuff;

    void Start() {
        _BD = GetComponent<BulletData>();

        // In any other scene no owner is looked up, _PlayerBuff stays null and the bullet is left
        // unchanged.
        if (GameMag.SelectScene() == GameMag._OneSampleScene) {
            _SameIDPlayer = OneBattleManager._Instance.GetSameIDPlayer(_BD._ID);
        } else if (GameMag.SelectScene() == GameMag._SampleScene) {
            _SameIDPlayer = BattleManager._Instance.GetSameIDPlayer(_BD._ID);
        }

        if (_SameIDPlayer != null) {
            _PlayerBuff = _SameIDPlayer.GetComponent<PlayerBuff>();
        }
        JudgeBuff();
    }

    void JudgeBuff() {
        if (_PlayerBuff != null) {
            if (_PlayerBuff._SkillBuffList.Contains("ChickenPan_SuperBullet")) {
                // This runs only at spawn, so damage 10 becomes 20 and stays 20 even if the buff
                // later leaves the list.
                transform.localScale *= 2.0f;
                _BD._Damage *= 2.0f; 
            }
        }
    }

}
