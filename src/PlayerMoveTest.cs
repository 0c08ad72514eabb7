/*
 * Keyboard test mover: W/S and A/D translate the object along its own forward and right axes at
 * _Speed units per second each physics step; opposite keys cancel.
 */
using UnityEngine;

public class PlayerMoveTest : MonoBehaviour
{
    public float _Speed = 7.0f;    // 角色的移动速度

    void Start()
    {

    }
    void FixedUpdate()
    {
        if (Input.GetKey("w"))
        {
            transform.Translate(Vector3.forward * Time.deltaTime * _Speed);
        }
        if (Input.GetKey("s"))
        {
            transform.Translate(-Vector3.forward * Time.deltaTime * _Speed);
        }
        if (Input.GetKey("a"))
        {
            transform.Translate(-Vector3.right * Time.deltaTime * _Speed);
        }
        if (Input.GetKey("d"))
        {
            transform.Translate(Vector3.right * Time.deltaTime * _Speed);
        }
    }
}
