/*
 * Swaps this object's UI Image override sprite for a sprite loaded from Resources under
 * Textures/Joy; the two-argument overload does so only when id equals GameMag._Instant._Id.
 */
using UnityEngine;
using UnityEngine.UI;

public class BulletLevelImage : MonoBehaviour {

	public void ChangeImage(string id,string path)
    {
      if (id == GameMag._Instant._Id)
          GetComponent<Image>().overrideSprite = Resources.Load("Textures/Joy/" + path, typeof(Sprite)) as Sprite;
    }

    public void ChangeImage(string path)
    {
        GetComponent<Image>().overrideSprite = Resources.Load("Textures/Joy/" + path, typeof(Sprite)) as Sprite;
    }

}
