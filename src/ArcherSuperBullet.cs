/*
 * Runs the archer super bullet as a timed damage zone. Trigger enter and exit keep a list of enemy
 * players inside. A tick repeats every second from 0.1 s, dealing full _Damage and playing the
 * attack sound at each listed player. A coroutine counts _KeepTime down with a panel for the
 * owner, then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcherSuperBullet : MonoBehaviour
{
    private BulletData _BulletData;
    public float _KeepTime = 5f;
    /// <summary>
    /// Holds each enemy at most once; own-team players are never added.
    /// </summary>
    List<Player> _InPlayerList = new List<Player>();
    private void Start()
    {
        _BulletData = GetComponent<BulletData>();
        // Example: with _KeepTime 5, ticks fall near 0.1, 1.1, 2.1, 3.1 and 4.1 s before
        // destruction at about 5 s. An enemy who stays the whole time takes roughly five times
        // _Damage.
        InvokeRepeating("SatyAOE", 0.1f, 1f);
        StartCoroutine(DestorySelfIE());
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            Player player = other.transform.parent.GetComponent<Player>();
            if(player._Team!=_BulletData._Team && !_InPlayerList.Contains(player))
            {
                _InPlayerList.Add(player);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            Player player = other.transform.parent.GetComponent<Player>();
            // Removing a player who is not listed does nothing.
            _InPlayerList.Remove(player);
        }
    }
    void SatyAOE()
    {
        for (int i = 0; i < _InPlayerList.Count; i++)
        {
            BulletManager._Instance.PlayerDamage(_BulletData, _InPlayerList[i], _BulletData._Damage);
            AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName, _InPlayerList[i].transform.position);
        }
    }
    private IEnumerator DestorySelfIE()
    {
        StatePanelManager _SPM = null;
        if (_BulletData._ID == GameMag._Instant._Id)
        {
            GameObject go = PrefableManager._Instance.LoadPrefabsUI("StatePanel");
            _SPM = Instantiate(go).GetComponent<StatePanelManager>();
            _SPM.SetType("SuperBulletIcon/" + _BulletData._BulletType, _KeepTime, false);
        }

        while (_KeepTime > 0)
        {
            yield return new WaitForSeconds(1f);//效果持续时间
            _KeepTime--;
            if (_SPM != null) _SPM.ReSetKeeptime(_KeepTime);
        }
        if (_SPM != null) _SPM.ReSetKeeptime(0);
        Destroy(gameObject);
    }
}
