/*
 * Rocks its object about the z axis at 20 degrees per second, reversing every 200 physics steps.
 */
using UnityEngine;

public class HeliumRotator : MonoBehaviour
{
    public float rotationVal;
    public float count;

    void Start()
    {
        rotationVal = 20.0f;
        // Starting at 100 halves the first swing, which centres the rocking on the start angle.
        count = 100.0f;
    }

    void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 0, rotationVal) * Time.deltaTime, Space.World);

        count++;

        if (count >= 200.0)
        {
            rotationVal = (rotationVal * -1);
            count = 0.0f;
        }
    }
}
