/*
 * Drives the player Animator through named parameters. Start waits for an Animator and seeds the
 * Idles and Runs floats once. Each public method then sets a bool, float or trigger for running,
 * dashing, attacking, dying or reviving.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class AnimatorManager : MonoBehaviour
{
    public Animator _PlayerAni;

    public float _IdleFloat;

    public float _RunFloat;

    public CtrlTypeWeap _TypeWeap = CtrlTypeWeap.PlayerRo;//玩家的类型

    void Start()
    {
        StartCoroutine(AnimatorIE());
    }

    IEnumerator AnimatorIE()
    {

        // Waits across frames until _PlayerAni is assigned, so the two floats are never written to
        // a null reference.
        yield return new WaitUntil(() => _PlayerAni != null);
        _PlayerAni.SetFloat("Idles", _IdleFloat);
        _PlayerAni.SetFloat("Runs", _RunFloat);
    }

    /// <summary>
    /// 走路动画
    /// </summary>
    /// <param name="isTrue"></param>
    public void RunAni(bool isTrue)
    {
        _PlayerAni.SetBool("Run", isTrue);
    }

    /// <summary>
    /// 冲刺动画
    /// </summary>
    /// <param name="istrue"></param>
    public void DashAni(bool istrue)
    {
        _PlayerAni.SetBool("Dash", istrue);
    }

    public void ShootAni(float attackFloat, float speed)
    {
        _PlayerAni.SetFloat("Attacks", attackFloat);
        _PlayerAni.SetFloat("AttackSpeed", speed);
        _PlayerAni.SetTrigger("Attack");
        if(_TypeWeap == CtrlTypeWeap.PlayerRo)
        {
            // Only the PlayerRo type moves the DOTween tweens with id "DoAnim" to time 0 and plays
            // them; ShootAniNoAnim sets the same attack parameters without this step.
            DOTween.Goto("DoAnim",0,true);
        }
        
    }

    /// <summary>
    /// 攻击动画
    /// </summary>
    /// <param name="attackFloat"></param>
    /// <param name="speed"></param>
    public void ShootAniNoAnim(float attackFloat, float speed)
    {
        _PlayerAni.SetFloat("Attacks", attackFloat);
        _PlayerAni.SetFloat("AttackSpeed", speed);
        _PlayerAni.SetTrigger("Attack");

    }

    public void DieAni()
    {
        _PlayerAni.SetBool("IsDie", true);
    }

    public void ReviveAni()
    {
        _PlayerAni.SetBool("IsDie", false);
    }
}
