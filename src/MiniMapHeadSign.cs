/*
 * Each frame, picks the FairyGUI controller page for this object's minimap icon from
 * _IsShowOnMiniMap. While the icon is shown, it is turned toward this object as seen from the
 * local player.
 */
using FairyGUI;
using UnityEngine;

public class MiniMapHeadSign : MonoBehaviour
{
    public GObject _ThisPlayer;

    public Controller _ShowContro;

    public bool _IsShowOnMiniMap;

    private void Start()
    {
        //默认在小地图上显示
        _IsShowOnMiniMap = true;
    }

    void Update()
    {
        if (_ShowContro != null && _ThisPlayer != null)
        {
 
            //判断是否显示
            if (_IsShowOnMiniMap == true)
            {
                //显示头像
                _ShowContro.selectedIndex = 1;
                //角度
                _ThisPlayer.rotation = VectorAngle();
            }
            else
            {
                //隐藏头像
                _ShowContro.selectedIndex = 0;
            }
        }
    }

    private float VectorAngle()
    {
        Vector3 direction = this.transform.position - GameMag._Instant._RoleObj.transform.position;

        // Vector3.Angle is unsigned (0 to 180), so the sign comes from z: with this object at
        // (0,0,10) and the player at the origin, the angle is 90 and becomes -90.
        float angle = Vector3.Angle(direction, Vector3.right);

        if (GameMag._Instant._RoleObj.transform.position.z < this.transform.position.z)
            angle = -angle;
        return angle;
    }
}
