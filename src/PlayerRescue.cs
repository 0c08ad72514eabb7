/*
 * Turns the player's capsule into a trigger of radius 5, shows the DieRange child and a rescue
 * slider that follows the player. While a living teammate stays inside with no living enemy
 * listed, the controlling instance counts up and broadcasts the count as "SheduleRevive".
 * ReceiveRescueCount writes the count to the slider, and Update revives the player once it passes
 * 600. BackRevive restores the collider, destroys the slider and removes this component.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
public class PlayerRescue : MonoBehaviour
{
    private CapsuleCollider _InitCapCder;
    private Player _Player;
    /// <summary>
    /// Rises by one on each OnTriggerStay call from a valid teammate collider, so several teammate
    /// colliders raise it faster.
    /// </summary>
    public int _RescueCount = 0;
    private GameObject _DieRange;
    /// <summary>
    /// Living opponents inside the trigger; while any is listed, rescue is paused.
    /// </summary>
    public List<Player> _EnemyList = new List<Player>();
    private GameObject _RescueSlider;
    private GComponent _This;
    public GSlider _RescueS;
    private GameObject _Audio;
    /// <summary>
    /// False until the slider passes 600; after that Revive is no longer polled.
    /// </summary>
    public bool _IsAlive;
    void Awake()
    {
        _RescueCount = 0;
        _Player = GetComponent<Player>();
        _InitCapCder = GetComponent<CapsuleCollider>();
        _InitCapCder.radius = 5;
        _InitCapCder.isTrigger = true;
        _RescueSlider = Instantiate(PrefableManager._Instance.LoadPrefabsUI("PlayerRescueSlider"));
        _This = _RescueSlider.GetComponent<UIPanel>().ui;
        _RescueS = _This.GetChild("Player_S").asSlider;
        _DieRange = transform.Find("DieRange").gameObject;
        _DieRange.SetActive(true);
        _Player.ChangeMiniMapHead(true);
    }
    void Update()
    {
        _RescueSlider.transform.position = _Player.transform.position + new Vector3(-2.5f, 0.2f, 0);
        if (!_IsAlive)
        {
            Revive();
        }
    }
    private void OnTriggerStay(Collider other) //救援倒计时计算
    {
        if (other.tag == "PlayerModelTag")
        {
            Player otherPlayer = other.GetComponentInParent<Player>();
            // The heartbeat runs on every instance, before the ownership check, and is stopped
            // when a rescue is not possible.
            if (otherPlayer._Team == _Player._Team && _EnemyList.Count <= 0 && !otherPlayer._PlayerState._IsDie)
            {
                if (_Audio == null)
                {
                    _Audio = AudioManager._Instance.BattleSoundEffect("heartbeat", transform);
                    _Audio.transform.SetParent(transform);
                    _Audio.transform.localPosition = Vector3.zero;
                }
                else if (!_Audio.GetComponent<AudioSource>().isPlaying)
                {
                    _Audio.GetComponent<AudioSource>().Play();
                }
            }
            else if (_Audio != null)
            {
                _Audio.GetComponent<AudioSource>().Stop();
            }
            // A playerRo that is not the local player returns here, so only the controlling
            // instance counts and sends.
            if (_Player._CtrlType == Player.CtrlType.playerRo && _Player._Id != GameMag._Instant._Id)
            {
                return;
            }
            else
            {
                if (otherPlayer._Team == _Player._Team)
                {
                    for (int i = 0; i < _EnemyList.Count; i++)
                    {
                        if (_EnemyList[i]._PlayerState._IsDie)
                        {
                            _EnemyList.Remove(_EnemyList[i]);
                        }
                    }
                    if (_EnemyList.Count <= 0 && !otherPlayer._PlayerState._IsDie)
                    {
                        // Each increment is broadcast; the slider changes only through
                        // ReceiveRescueCount.
                        _RescueCount++;
                        SendRescueCount(_RescueCount);
                    }
                }
                else if (!_EnemyList.Contains(otherPlayer) && !otherPlayer._PlayerState._IsDie)
                {
                    _EnemyList.Add(otherPlayer);
                }

            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "PlayerModelTag") //对手靠近判断
        {
            _EnemyList.Remove(other.GetComponentInParent<Player>());
        }
    }
    public void Revive()
    {
        // Strictly above 600; PlayerRevive runs once because _IsAlive stops further polling.
        if (_RescueS.value > 600)
        {
            _IsAlive = true;

            _Player.PlayerRevive();
        }
    }
    public void BackRevive()
    {
        _DieRange.SetActive(false);
        _InitCapCder.radius = 0.5f;
        _InitCapCder.isTrigger = false;
        Destroy(_RescueSlider);
        // Removes this component at the end of the frame, after the collider is set back to a
        // solid 0.5 radius.
        Destroy(this);
    }
    #region 复活倒计时s
    public void SendRescueCount(int count)
    {
        NetEvent._Instant.SendData(new object[] { "SheduleRevive", count, _Player._Id });
    }
    public void ReceiveRescueCount(int count)
    {
        _RescueS.value = count;
    }
    #endregion
}
