/*
 * While this object's trigger overlaps an object named "MapBorder", the parent Player is flagged
 * as at the border and, with _MoveSpeed of 18 or more, as over speed; leaving clears both flags.
 */
using UnityEngine;

public class PlayerSpeedLimit : MonoBehaviour
{
    private Player _Player;
    void Start()
    {
        _Player = GetComponentInParent<Player>();
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.name == "MapBorder")
        {
            _Player._PlayerState._IsMapBorder = true;
            if (_Player._MoveSpeed >= 18)
            {
                _Player._PlayerState._IsOverSpeed = true;
            }

        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.name == "MapBorder")
        {
            _Player._PlayerState._IsMapBorder = false;
            _Player._PlayerState._IsOverSpeed = false;
        }
    }
}
