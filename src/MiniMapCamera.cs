/*
 * Hides the minimap head icon of each Player-tagged collider while it stays inside this trigger,
 * and shows it again when the collider leaves.
 */
using UnityEngine;

public class MiniMapCamera : MonoBehaviour
{
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {

            Player _Player = other.GetComponent<Player>();

            // Needs a MiniMapHeadSign on the collider's object.
            other.GetComponent<MiniMapHeadSign>()._IsShowOnMiniMap = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {

            Player _Player = other.GetComponent<Player>();
            other.GetComponent<MiniMapHeadSign>()._IsShowOnMiniMap = true;
        }
    }
}
