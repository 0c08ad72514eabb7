/*
 * Drives a travelling bullet that gives the ChickenPan_SuperBullet buff for 5 seconds to a player
 * model it touches, then disappears; BulletBuff reads that buff when the player's bullets spawn.
 * It moves only while _IsCanMove is set and wraps to the mirrored point when it leaves the plane.
 */
using UnityEngine;

public class ChickPanSuperBullet : MonoBehaviour {

    BulletData _BulletData;

    void Start() {
        _BulletData = GetComponent<BulletData>();
        transform.SetParent(GameObject.Find("BulletParent").transform);
        SetShootAudio();
    }

    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName)) return;
        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName, transform.position);
    }

    void Update() {
        if (_BulletData._IsCanMove) {
            transform.Translate(Vector3.forward * _BulletData._Speed * Time.deltaTime);
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "PlayerModelTag") {
            // A player who already has the buff is passed through without a refresh, and players
            // of either team can receive it.
            if(other.transform.parent.GetComponent<PlayerBuff>()._SkillBuffList.Contains("ChickenPan_SuperBullet")) {
                return;
            }
            BulletManager._Instance.ChickenPanSuperBulletBuff(other.transform.parent.GetComponent<Player>(),"ChickenPan_SuperBullet",5f);
            AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName, other.transform.parent.transform.position);

            Destroy(gameObject);
        }
    }

    //子弹出去平面传送
    void OnTriggerExit(Collider other) {
        if (other.gameObject.name == "PlanelModel") {
            // The bullet is mirrored through the origin in x and z, so (3, y, -2) becomes (-3, y,
            // 2).
            transform.position = new Vector3(-transform.position.x, transform.position.y, -transform.position.z);
            _BulletData._LoopCount++;
        }
    }
}
