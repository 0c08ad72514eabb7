using UnityEngine;

public class NewPlayerBox : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        //进入小地图后进入战区，跳到围住的人群中
        if (other.gameObject.name == "MiniMapSprite")
        {
            GameObject.Find("GameMainPanel").GetComponent<NewGameMainPanel>().OnShowEnemy();
            Vector3 vector = new Vector3(0f, 0f, 0.64f);
            // A t value of 0 returns the start point, so the position is left unchanged and only
            // the enemy panel is shown.
            transform.position = Vector3.Lerp(transform.position, vector, 0f);
        }
    }
}
