/*
 * Holds one flag that NewBuildingAction sets and reads on arrow objects.
 */
using UnityEngine;

public class NewCount : MonoBehaviour
{
    public bool _IsCount;

    void Start () {
		
	}
	
	void Update () {
		
	}
}
