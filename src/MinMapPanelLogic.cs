/*
 * Fills the minimap with the map texture, a weapon-type icon for each player, and each player's
 * link to its UI marker. Lists and arrays are matched by index, so entry i of a player list uses
 * slot i of the given arrays, which must be at least as long. A death swaps a marker to a death
 * picture, and revival restores the weapon icon.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class MinMapPanelLogic : MonoBehaviour
{
    //加载小地图
    public void LoaderMinMap(GLoader minMapLoder)
    {
        // Fixed 317 by 317 size. The texture comes from Resources and is wrapped in an NTexture
        // for the loader.
        minMapLoder.SetSize(317, 317);
        var texture = Resources.Load("Textures/MinMap/MinMapTexture", typeof(Texture)) as Texture;
        minMapLoder.texture = new NTexture(texture);
    }

    //设置友方小地图头像
    public void SetFriendMiniMapHead(GLoader[] friend, List<GameObject> friendList)
    {
        if (friendList.Count > 0)
        {
            for (var i = 0; i < friendList.Count; i++)
            {
                var url = friendList[i].GetComponent<Player>()._Weapon._WeaponData._WeaponType;
                friend[i].url = string.Format("Textures/WeaponIcon/{0}", url);
            }
        }
    }

    //设置敌方方小地图头像
    public void SetEnemyMiniMapHead(GLoader[] enemy, List<GameObject> enemyList)
    {
        if (enemyList.Count > 0)
        {
            for (var i = 0; i < enemyList.Count; i++)
            {
                var url = enemyList[i].GetComponent<Player>()._Weapon._WeaponData._WeaponType;
                enemy[i].url = string.Format("Textures/WeaponIcon/{0}", url);
            }
        }
    }

    //设置队友头像跟随玩家角色
    public void SetFriendFollowPlayer(GObject[] friend, Controller[] showFriendContro, List<GameObject> friendList)
    {
        if (friendList.Count > 0)
        {
            for (var i = 0; i < friendList.Count; i++)
            {
                // Each friend object must carry a MiniMapHeadSign, which receives its marker and
                // show controller.
                friendList[i].GetComponent<MiniMapHeadSign>()._ThisPlayer = friend[i];
                friendList[i].GetComponent<MiniMapHeadSign>()._ShowContro = showFriendContro[i];
            }
        }
    }

    //设置敌方再线玩家头像标识
    public void SetEnemyFollowPlayer(GObject[] enemy, Controller[] showenemyContro,List<GameObject> enemyList)
    {
        if (enemyList.Count > 0)
        {
            for (var i = 0; i < enemyList.Count; i++)
            {
                enemyList[i].GetComponent<MiniMapHeadSign>()._ThisPlayer = enemy[i];
                enemyList[i].GetComponent<MiniMapHeadSign>()._ShowContro = showenemyContro[i];
            }
        }
    }

    //设置小地图界面玩家标识死亡
    public void PlayerFriendDeath(int i, bool isdeath, GLoader[] friend, List<GameObject> friendList)
    {
        if (isdeath)
        {
            // Friends and enemies use different death pictures: Death_Friend here and Death for
            // enemies.
            friend[i].url = string.Format("Textures/WeaponIcon/Death_Friend");
        }
        else
        {
            // Revival reads the weapon type again to restore the normal icon.
            var url = friendList[i].GetComponent<Player>()._Weapon._WeaponData._WeaponType;
            friend[i].url = string.Format("Textures/WeaponIcon/{0}", url);
        }
    }

    public void PlayerEnemyDeath(int i, bool isdeath, GLoader[] enemy, List<GameObject> enemyList)
    {
        if (isdeath)
        {
            enemy[i].url = string.Format("Textures/WeaponIcon/Death");
        }
        else
        {
            var url = enemyList[i].GetComponent<Player>()._Weapon._WeaponData._WeaponType;
            enemy[i].url = string.Format("Textures/WeaponIcon/{0}", url);
        }
    }
}
