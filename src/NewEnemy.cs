/*
 * Fires a bullet prefab at most once a second while _IsShoot is set; while _IsCan is true each
 * shot soon pauses the game to show a panel, and while it is false DeHp counts down hit points to
 * a game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewEnemy : MonoBehaviour
{
    public BulletLevel _BulletLevel1;

    float _ShootTime;

    public int _Team;

    public bool _IsShoot;

    public bool _IsCan = true;

    public float _Hp = 5f;

    private GameObject _UIObj;

    private void Awake()
    {
        int _childrencount = transform.childCount;
        for (int i = 0; i < _childrencount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        _UIObj = GameObject.Find("GameMainPanel");
    }

    public void DeHp()
    {
        if (_IsCan == false)
        {
            _Hp--;
            if(_Hp <= 0)
            {
                // Tilts the enemy 90 degrees about x before the game-over panel is shown.
                transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                GameObject.Find("GameMainPanel").GetComponent<NewGameMainPanel>().ShowGameOVE();
            }
        }
    }

    void Start () {
		
	}
	
	void Update () {
        if (_IsShoot)
        {
            Shooting();
        }
    }

    public void Shooting()
    {
        // _ShootTime starts at 0, so the first shot waits until more than one second of game time
        // has passed.
        if (Time.time - _ShootTime > 1f)
        {
            GameObject _NewobjBullet = Instantiate(_BulletLevel1._BulletPre, transform.position, transform.rotation);

            _NewobjBullet.GetComponent<BulletData>()._Team = _Team;
            _NewobjBullet.name = "Enemy";

            _ShootTime = Time.time;
            if (_IsCan == true)
            {
                StartCoroutine(StopTime());
            }
        }
    }

    IEnumerator StopTime()
    {
        yield return new WaitForSeconds(0.3f);
        // WaitForSeconds uses scaled time; a scale of 0 freezes Time.time, so Shooting fires no
        // more until the scale is raised.
        Time.timeScale = 0.0f;
        _UIObj.GetComponent<NewGameMainPanel>().OnShowElude();
    }
}
