/*
 * Moves its object rightward at 20 units per second, across from the left-edge goose spawn.
 */
using UnityEngine;

public class GooseController : MonoBehaviour
{
    public Transform goose;

    void FixedUpdate()
    {
        transform.Translate(new Vector3(20, 0, 0) * Time.deltaTime, Space.World);
    }
}
