/*
 * Makes the character wave on a timer. Update starts WaveHandIE after 8 seconds; the coroutine
 * holds the "Wave Hand" animator flag for 2 seconds, then resets the timer, so waves begin at 8,
 * 18 and 28 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeAni : MonoBehaviour
{
    //挥手动作
    private PlayerOptions _PlayerOp;
    private Animator _PlayerAni;
    private float _Timer;

    void Start()
    {
        _PlayerOp = GetComponent<PlayerOptions>();
        // The Animator is read from PlayerOptions once, so PlayerOptions must sit on the same
        // object and have it set by now.
        _PlayerAni = _PlayerOp._PlayerAni;
        _Timer = Time.time;
    }


    void Update()
    {
        if (Time.time - _Timer >= 8)
        {
            WaveHand();
            _Timer = Time.time;
        }
    }

    public void ChangeIdle()
    {
    }
    public void WaveHand()
    {
        StartCoroutine(WaveHandIE());
    }

    IEnumerator WaveHandIE()
    {
        _PlayerAni.SetBool("Wave Hand", true);
        yield return new WaitForSeconds(2);
        _PlayerAni.SetBool("Wave Hand", false);
        ChangeIdle();
        _Timer = Time.time;
    }
}
