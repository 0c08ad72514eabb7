/*
 * A singleton audio service. It plays looping background music parented under itself, switches
 * between menu and battle music as the active scene changes, and spawns one-shot effect sources
 * from PrefableManager prefabs. Every volume is its category level times _MainVolume. SetVolume
 * reapplies that product to all Audios components in the scene.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 音频管理
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// 菜单背景音乐
    /// </summary>
    GameObject _MenuBgmAS;
    /// <summary>
    /// 战斗背景
    /// </summary>
    GameObject _BattlebgmAS;

    /// <summary>
    /// One reused source for movement sounds. It is created on first use and replays only when
    /// idle.
    /// </summary>
    AudioSource _MoveSource;
    /// <summary>
    /// 主音量
    /// </summary>
    public float _MainVolume = 1;
    /// <summary>
    /// BGM
    /// </summary>
    public float _BGMVolume = 1;
    /// <summary>
    /// 音效
    /// </summary>
    public float _EffectVolume = 1;

    /// <summary>
    /// Set in Awake, so other scripts can use it from their Start onward.
    /// </summary>
    public static AudioManager _Instance;

    private void Awake()
    {
        _Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(StartMenuBGM());
    }

    IEnumerator StartMenuBGM()
    {
        // Menu music starts only once the login scene is active.
        yield return new WaitUntil(() => SceneManager.GetActiveScene().name == GameMag._SceneLogin);
        _MenuBgmAS = BackGroundSound("Menu");
    }

    // Update is called once per frame
    void Update()
    {
        //场景转换时切换背景
        if (_MenuBgmAS != null)
        {
            // Menu music is hidden and shown again across scenes, while battle music is destroyed
            // and recreated.
            if (IsBattleScene())
            {
                _MenuBgmAS.SetActive(false);
            }
            else
            {
                if (_MenuBgmAS.activeSelf == false)
                {
                    _MenuBgmAS.SetActive(true);
                }
            }
        }

        if (IsBattleScene() && _BattlebgmAS == null)
        {
            _BattlebgmAS = BackGroundSound("Battle");
        }
        // After Destroy the field compares equal to null, so the next battle scene creates fresh
        // music.
        if (_BattlebgmAS != null && IsBattleScene() == false)
        {
            GameObject.Destroy(_BattlebgmAS);
        }

    }

    /// <summary>
    /// 音量设置
    /// </summary>
    /// <param name="index">哪个音量0,1,2</param>
    /// <param name="v">音量值0~1</param>
    public void SetVolume(int index, float v)
    {
        // Index 0 sets main, 1 sets BGM and 2 sets effect volume. Any other index just reapplies
        // the current values. Example: main 0.5 and effect 0.8 give effect sources 0.4.
        switch (index)
        {
            case 0:
                _MainVolume = v;
                break;
            case 1:
                _BGMVolume = v;
                break;
            case 2:
                _EffectVolume = v;
                break;
        }
        // Sources whose type is None keep their volume.
        Audios[] az = GameObject.FindObjectsOfType<Audios>();
        for (int i = 0; i < az.Length; i++)
        {
            if (az[i] != null)
            {
                if (az[i]._AudioSourceType == AudioSourceType.Effect)
                    az[i].GetComponent<AudioSource>().volume = _EffectVolume * _MainVolume;
                else if (az[i]._AudioSourceType == AudioSourceType.BGM)
                    az[i].GetComponent<AudioSource>().volume = _BGMVolume * _MainVolume;
            }
        }
    }


    /// <summary>
    /// 创建背景声音
    /// </summary>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public GameObject BackGroundSound(string clipName)
    {
        // Loads from Resources/Audio/BackGroundBGM/<clipName>.
        AudioClip clip = Resources.Load("Audio/BackGroundBGM/" + clipName, typeof(AudioClip)) as AudioClip;

        AudioSource audioSource = PrefableManager._Instance.LoadPrefabsAudioSource("BGM");

        audioSource.clip = clip;
        audioSource.volume = _BGMVolume * _MainVolume;
        audioSource.Play();
        audioSource.loop = true;
        audioSource.gameObject.transform.SetParent(this.transform);
        return audioSource.gameObject;
    }
    /// <summary>
    ///移动真实音效
    /// </summary>
    /// <param name="clipname"></param>
    /// <param name="parent"></param>
    public void MoveAudio(string clipname, Transform parent)
    {
        // In these two scenes movement sounds are silent.
        if (GameMag.SelectScene() == GameMag._SampleScene || GameMag.SelectScene() == GameMag._OneAndOneScene)
        { }
        else
        {
            // The first call only creates the source; clips start playing from the next call.
            if (_MoveSource == null)
            {
                _MoveSource = PrefableManager._Instance.LoadPrefabsAudioSource("AudioSource");
                // None keeps this shared source from destroying itself after playing.
                _MoveSource.GetComponent<Audios>()._AudioPrefabsType = AudioPrefabsType.None;
            }
            else
            {
                // A clip still playing blocks new ones, so step sounds never overlap.
                if (_MoveSource.isPlaying == false)
                {
                    if (clipname != null)
                    {
                        AudioClip ac = PrefableManager._Instance.LoadPrefabsAudioClip(clipname);
                        _MoveSource.volume = _EffectVolume * _MainVolume;
                        _MoveSource.PlayOneShot(ac);
                        _MoveSource.gameObject.transform.SetParent(parent);
                        if (ac == null)
                        {
                            Debug.LogError(clipname + "==Null");
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// 战斗音效
    /// </summary>
    /// <param name="clipName"></param>
    /// <param name="pos"></param>
    public GameObject BattleSoundEffect(string clipName, Vector3 pos)
    {
        AudioClip ac = PrefableManager._Instance.LoadPrefabsAudioClip(clipName);
        AudioSource audio = PrefableManager._Instance.LoadPrefabsAudioSource("AudioSource");
        // Placed at pos so the effect is heard from that world position.
        audio.transform.position = pos;
        audio.volume = _EffectVolume * _MainVolume;
        audio.PlayOneShot(ac);
        if (ac == null)
        {
            Debug.LogError(clipName + "==Null,clipName");
        }
        if (audio == null)
        {
            Debug.LogError(audio + "==Null，audio");
        }
        return audio.gameObject;
    }
    /// <summary>
    /// Same as the position overload, but the source follows parent.
    /// </summary>
    public GameObject BattleSoundEffect(string clipName, Transform parent)
    {
        AudioClip ac = PrefableManager._Instance.LoadPrefabsAudioClip(clipName);
        AudioSource audio = PrefableManager._Instance.LoadPrefabsAudioSource("AudioSource");
        audio.transform.SetParent(parent);
        audio.transform.localPosition = Vector3.zero;
        audio.volume = _EffectVolume * _MainVolume;
        audio.PlayOneShot(ac);
        if (ac == null)
        {
            Debug.LogError(clipName + "==Null,clipName");
        }
        if (audio == null)
        {
            Debug.LogError(audio + "==Null，audio");
        }
        return audio.gameObject;
    }

    public GameObject OnClickSoundEffect(string clipName)
    {
        AudioClip ac = PrefableManager._Instance.LoadPrefabsAudioClip(clipName);
        // Click sounds use a separate 2D source prefab.
        AudioSource audio = PrefableManager._Instance.LoadPrefabsAudioSource("AudioSource2D");
        audio.volume = _EffectVolume * _MainVolume;
        audio.PlayOneShot(ac);
        if (ac == null)
        {
            Debug.LogError(clipName + "==Null");
        }
        if (audio == null)
        {
            Debug.LogError(audio + "==Null");
        }
        return audio.gameObject;
    }

    /// <summary>
    /// Only these five scene names count as battle; every other scene gets menu music.
    /// </summary>
    bool IsBattleScene()
    {
        if (SceneManager.GetActiveScene().name == "SampleScene"
          || SceneManager.GetActiveScene().name == "OneSampleScene"
          || SceneManager.GetActiveScene().name == "NewPlayerScene"
          || SceneManager.GetActiveScene().name == "OneAndOneScene"
          || SceneManager.GetActiveScene().name == "SoloOneSampleScene")
        {
            return true;
        }
        return false;
    }
}
