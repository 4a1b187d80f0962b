using UnityEngine;

/// <summary>
/// Aims at the target every physics step while targeting is on, and fires one crow each time
/// PlayerController raises crowLaunch.
/// </summary>
public class CannonController : MonoBehaviour
{
    public Transform target;
    public Transform crow;
    public float count;

    void FixedUpdate()
    {
        // Check if the cannon is targeting the player, or has the last crow of a volley to fire
        if (PlayerController.cannonTarget || PlayerController.crowLaunch)
        {
            // Atan2 gives the angle measured from the +x axis, so the cannon's local right side
            // has to face the target.
            Vector3 dir = target.transform.position - transform.position;

            //calculate angle in degrees
            float angleDeg = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            //rotate object to look at target
            transform.rotation = Quaternion.Euler(0, 0, angleDeg);

            // Check if a crow should be launched
            if (PlayerController.crowLaunch == true)
            {
                // set offset amount
                Vector3 forwardOffset = new Vector3(2, 0, 0);

                // Two units along the aimed direction, so the crow spawns in front of the barrel
                // instead of inside it.
                Vector3 posOffset = transform.position + transform.rotation * forwardOffset;

                // Instantiate the crow
                Instantiate(crow, new Vector3(posOffset.x, posOffset.y, 0),
                    Quaternion.Euler(0, 0, angleDeg + 90));

                // Turn off "switch"
                PlayerController.crowLaunch = false;
            }
        }
    }
}
