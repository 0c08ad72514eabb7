/*
 * Spins its first child 10 degrees around the up axis each frame, regardless of frame time.
 */
using UnityEngine;

public class LaserGunBullet : MonoBehaviour
{
    void Update()
    {
        transform.GetChild(0).Rotate(Vector3.up * 10);
    }
}
