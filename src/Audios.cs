/*
 * Tags an AudioSource with a volume category that AudioManager.SetVolume reads, plus a lifetime
 * policy. Sources marked Destory delete their GameObject one second after playback stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public enum AudioSourceType
{
    None,
    Effect,
    BGM
}
public enum AudioPrefabsType
{
    None,
    Destory,

}
public class Audios : MonoBehaviour
{
    public AudioSourceType _AudioSourceType = AudioSourceType.None;
    public AudioPrefabsType _AudioPrefabsType = AudioPrefabsType.None;
    AudioSource _AudioSource;

    // Use this for initialization
    void Start()
    {
        _AudioSource = GetComponent<AudioSource>();
        if (_AudioPrefabsType == AudioPrefabsType.Destory)
        {
            StartCoroutine(DestorySelfIE());
        }
    }

    /// <summary>
    /// Waits until playback has ended, not for a fixed clip length.
    /// </summary>
    IEnumerator DestorySelfIE()
    {
        yield return new WaitUntil(() => _AudioSource.isPlaying == false);
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }



}
