using UnityEngine;

/// <summary>
/// Each trigger moves a cloud up a stage: 1 grows, 2 turns harmful and shrinks, 3 removes it.
/// </summary>
public class cloudController : MonoBehaviour
{
    public Transform cloud;
    public SpriteRenderer rend;
    public int stage;
    public int lastCloudSequence;
    private bool dupeCheck;
    public static bool dupeCloud;

    // Start is called before the first frame update
    void Start()
    {
        // lastCloudSequence is left at zero, so a cloud spawned after a trigger advances a stage
        // on its first step.
        this.stage = 0;
        this.dupeCheck = false;
        cloudController.dupeCloud = false;
    }

    void FixedUpdate()
    {
        // Check if the cloud spawn trigger has fired, if so increment stage to next
        if (this.lastCloudSequence < PlayerController.cloudSequence)
        {
            // Catches up to the latest trigger but advances only one stage per step.
            this.lastCloudSequence = PlayerController.cloudSequence;
            this.stage++;
        }

        // Resolve the determined stage
        if (this.stage == 1)
        { 
            // Get bigger
            transform.localScale += new Vector3(0.2f, 0.2f, 0);
        }
        else if (this.stage == 2)
        {
            // Change the tag to Enemy so that it damages the player
            gameObject.tag = "Enemy";

            // Change color to green
            rend.color = Color.green;

            // Get smaller
            transform.localScale -= new Vector3(0.1f, 0.1f, 0);

            // Duplicate clouds throughout level
            if (this.dupeCheck == false)
            {
                // Near the end of the list no new duplicates are requested. Each cloud asks at
                // most once.
                if (PlayerController.cloudIterator <= 60)
                {
                    cloudController.dupeCloud = true;
                    this.dupeCheck = true;
                }
            }
        }
        else if (this.stage == 3)
        { 
            // Get Popped
            Destroy(gameObject);
        }
    }
}
