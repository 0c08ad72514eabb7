/*
 * Keeps the ShowHidePlayer component off except during a three-second window opened by IsShow,
 * after which Show(true) is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IsShowHidePlayer : MonoBehaviour
{
    void Start()
    {
        GetComponent<ShowHidePlayer>().enabled = false;
    }

    public void IsShow()
    {
        StartCoroutine(ShowHide());
    }

    /// <summary>
    /// A second call within the window starts its own timer.
    /// </summary>
    IEnumerator ShowHide()
    {
        GetComponent<ShowHidePlayer>().enabled = true;
        yield return new WaitForSeconds(3f);
        GetComponent<ShowHidePlayer>().enabled = false;
        GetComponent<ShowHidePlayer>().Show(true);
    }
}
