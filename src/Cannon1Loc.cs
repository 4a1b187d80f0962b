using UnityEngine;

/// <summary>
/// Slides a cannon back and forth along the top edge once the player scene has worked out the
/// screen bounds.
/// </summary>
public class Cannon1Loc : MonoBehaviour
{
    public float cannonX, dir;
    private float cannonY;
    Rigidbody2D rb2d;
    bool initCheck;

    // Start is called before the first frame update
    void Start()
    {
        // Get and store a reference to the Rigidbody2D component so that we can access it.
        rb2d = GetComponent<Rigidbody2D>();

        dir = 10.0f;

        initCheck = false;
    }

    void FixedUpdate()
    {
        // Start position: -maxWidth + 3f (on x), maxHeight - 0.18f (on y)

        if (PlayerController.cannonTarget && PlayerController.startCheck)
        {
            // The first pass only places the cannon; sweeping starts on the next physics step,
            // because maxWidth and maxHeight are set in PlayerController.Start.
            if (initCheck == true)
            {
                transform.Translate(new Vector3(dir, 0, 0) * Time.deltaTime, Space.World);

                // The transform is read rather than the body, which only catches up with Translate
                // on the next physics step, so one flip turns the cannon back inside the edge.
                Vector2 pos = transform.position;
                if (pos.x < (-cannonX) || pos.x > cannonX)
                {
                    dir = (dir * -1);
                }
            }
            else
            {
                // Half a unit inside the player's horizontal limit, so the sweep runs over roughly
                // the same span the player can reach.
                cannonX = PlayerController.maxWidth - 0.5f;
                cannonY = PlayerController.maxHeight - 0.18f;
                // Starts three units in from the left end of the sweep, just under the top limit.
                Vector3 origin = new Vector3(-cannonX + 3f, cannonY, 0);
                rb2d.MovePosition(origin);

                initCheck = true;
            }
        }
    }
}
