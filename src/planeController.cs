/*
 * Moves its object leftward at 30 units per second, from its right-edge spawn.
 */
using UnityEngine;

public class planeController : MonoBehaviour
{
    public Transform plane;

    void FixedUpdate()
    {
        transform.Translate(new Vector3(-30, 0, 0) * Time.deltaTime, Space.World);
    }
}
