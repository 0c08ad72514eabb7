/*
 * Drives a hopping firecracker: the root moves forward while its first child bobs between local
 * height 2 and just below -0.25. Each touchdown spawns the _AOEGo object on the owner's client,
 * and after _DownTime touchdowns a coroutine destroys the bullet. On spawn it also places an
 * impact effect at the owner's weapon and adds time to that owner's FirecrackerSuperBullet
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FirecrackerBullet : MonoBehaviour {

    BulletData _BulletData;

    //动效效果
    GameObject _Impact;
    GameObject _Explosion;

    //动效起始点
    Transform _ImpactPos;

    //动效父类
    public GameObject _AOEGo;

    //动效子
    Transform _GO;

    //动效上升下降值
    float _Y;

    int _DownCount = 0;
    public int _DownTime = 3;

    float _Speed = -0.12f;

    void Start() {

        _BulletData = GetComponent<BulletData>();
        _GO = transform.GetChild(0);
        _Y = _Speed;
        // The coroutine waits until the touchdown count reaches _DownTime, which is 3 by default.
        StartCoroutine(DesTorySelf());

        transform.SetParent(GameObject.Find("BulletParent").transform);

        //所有位置设置
        transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
        _GO.transform.localPosition = new Vector3(0, 2, 0);
        FindOwn();
        _BulletData.SetShootAudio();
        FindSuperBullet();
    }

    void FindOwn() {


        if (BattleManager._Instance != null) {

            GameObject SameIDPlayer = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID);

            if (SameIDPlayer != null) {

                if(_BulletData._ImpactPre != null) {
                    _ImpactPos = SameIDPlayer.GetComponent<PlayerOptions>()._PlayerParts._Weapon.transform.Find("ImpactPos");
                    _Impact = Instantiate(_BulletData._ImpactPre);

                    // The effect is not parented, so its local position is the world position of
                    // the weapon's ImpactPos.
                    _Impact.transform.localPosition = _ImpactPos.position;
                    _Impact.transform.localEulerAngles = transform.eulerAngles;
                }

            }
        }
    }

    void FindSuperBullet() {
        FirecrackerSuperBullet[] superBullets = FindObjectsOfType<FirecrackerSuperBullet>();

        for (int i = 0; i < superBullets.Length; i++) {
            if (superBullets[i].GetComponent<BulletData>()._ID == _BulletData._ID) {
                // Each shot adds 0.05 to every FirecrackerSuperBullet with the same owner ID.
                superBullets[i]._KeepTime +=0.05f;
            }

        }
    }

    void Update() {
        if (_BulletData._IsCanMove) {
            transform.Translate(Vector3.forward * _BulletData._Speed * Time.deltaTime);
            // The child moves 0.12 per frame, and only while _IsCanMove is set; the turn checks
            // below still run every frame.
            _GO.transform.localPosition = _GO.transform.localPosition + new Vector3(0, _Y, 0);
        }

        if(_GO.transform.localPosition.y >= 2 && _Y > 0) {
            _Y = _Speed;
        }

        //落地后反弹并产生AOE
        if (_GO.transform.localPosition.y < -0.25f && _Y < 0) {
            // Falling from 2 at 0.12 per frame, the child passes -0.25 after 19 steps, at about
            // -0.28. The sign flip stops another touchdown until the next fall.
            _Y = -_Speed;
            CreateAOE();

        }



    }

    //子弹出去平面传送
    void OnTriggerExit(Collider other) {
        if (other.gameObject.name == "PlanelModel") {
            // When the bullet's team, as a string, equals the local player's team, its children
            // are hidden before the wrap.
            if (_BulletData._Team.ToString() == GameMag._Instant._Team) {
                for (int i = 0, len = transform.childCount; i < len; i++) {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
           
            transform.position = new Vector3(-transform.position.x, transform.position.y, -transform.position.z);

            _BulletData._LoopCount++;

        }
    }

    void CreateAOE() {
        _DownCount++;
        AudioManager._Instance.BattleSoundEffect("FirecrackerJump", transform.position);
        // The jump sound plays on every client, but only the owner sends the spawn, so each
        // touchdown creates one area object.
        if (_BulletData._ID == GameMag._Instant._Id) {
            BulletManager._Instance.SendNetCreateObtject(_BulletData._ID, _BulletData._Team, _AOEGo, _GO.transform.position, Quaternion.identity);
        }

    }

    IEnumerator DesTorySelf() {
        yield return new WaitUntil(() => { return _DownCount >= _DownTime; });
        Destroy(gameObject);
    }



}
