/*
 * Moves its object straight down at 20 world units per second.
 */
using UnityEngine;

public class CoinDropper : MonoBehaviour
{
    void FixedUpdate()
    {
        transform.Translate(new Vector3(0, -20, 0) * Time.deltaTime, Space.World);
    }
}
