/*
 * Runs an AWP super bullet as a timed area effect. Trigger enter and exit keep a list of enemy
 * players currently inside the area. Two seconds after Start, a first blast deals the bullet's
 * full _Damage to everyone listed and switches the visuals to the explosion. From three seconds
 * on, a repeating tick deals 1 damage per second to each listed player. A coroutine counts
 * _KeepTime down in one-second steps, mirrors it on a state panel for the owning player, then
 * destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AWPSuperBullet : MonoBehaviour
{
    private BulletData _BulletData;
    public float _KeepTime = 8f;
    /// <summary>
    /// Each enemy appears at most once, and players on the bullet's own team are never added.
    /// </summary>
    List<Player> _InPlayerList = new List<Player>();
    private void Start()
    {
        _BulletData = GetComponent<BulletData>();
        // Unity resolves these calls by string, so renaming FirstAOE or SatyAOE without updating
        // the strings silently stops the damage.
        Invoke("FirstAOE", 2);
        InvokeRepeating("SatyAOE", 3f, 1f);
        StartCoroutine(DestorySelfIE());
        SetShootAudio();
    }

    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName))
            return;
        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName, transform);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            // The tagged collider must be a child of the object that carries Player.
            Player player = other.transform.parent.GetComponent<Player>();
            if (player._Team != _BulletData._Team && !_InPlayerList.Contains(player))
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
            // Removing a player who was never listed, such as a teammate, does nothing.
            _InPlayerList.Remove(player);
        }
    }

    void FirstAOE()
    {
        for (int i = 0; i < _InPlayerList.Count; i++)
        {
            BulletManager._Instance.PlayerDamage(_BulletData, _InPlayerList[i], _BulletData._Damage);
        }
        // Range is shown and RedPoint hidden only at the first blast, which marks the switch from
        // warning to active area.
        transform.Find("Range").gameObject.SetActive(true);
        transform.Find("RedPoint").gameObject.SetActive(false);
        transform.Find("Bomb").gameObject.SetActive(true);
        transform.Find("Bomb").GetComponent<ParticleSystem>().Play();
        AudioManager._Instance.BattleSoundEffect("BOOOOOOOM", transform);
       GameObject loopAudio= AudioManager._Instance.BattleSoundEffect("nuclear", transform);
        loopAudio.GetComponent<AudioSource>().loop = true;
    }
    void SatyAOE()
    {
        for (int i = 0; i < _InPlayerList.Count; i++)
        {
            BulletManager._Instance.PlayerDamage(_BulletData, _InPlayerList[i], 1);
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
            // Example: with _KeepTime 8 the loop waits eight times and the panel shows 7 down to
            // 0. With 2.5 it runs three times and ends at -0.5, which is why the panel is reset to
            // 0 after the loop.
            yield return new WaitForSeconds(1f);//效果持续时间
            _KeepTime--;
            if (_SPM != null) _SPM.ReSetKeeptime(_KeepTime);
        }
        if(_SPM!=null) _SPM.ReSetKeeptime(0);
        Destroy(gameObject);//子弹销毁
    }
}
