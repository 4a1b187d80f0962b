using UnityEngine;

/// <summary>
/// Fires straight along the object's own down axis at a fixed speed, which Start overwrites
/// whatever value the inspector holds.
/// </summary>
public class BulletLauncher : MonoBehaviour
{
    Rigidbody2D rb2d;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        // Get and store the Rigidbody2D component so that we can access it.
        rb2d = GetComponent<Rigidbody2D>();

        // Set speed
        speed = 1500f;
    }

    private void FixedUpdate()
    {
        // Down is local, so the shot follows whatever rotation it was spawned with.
        Vector3 direction = -transform.up;

        //  Move the rigid body along its downward direction.
        rb2d.velocity = (direction * Time.deltaTime * speed);
    }
}
