/*
 * Attaches a single public ItemType string to a GameObject.
 */
using UnityEngine;

public class ItemData : MonoBehaviour {

    public string ItemType;
}
