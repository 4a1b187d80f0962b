using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the level: moves the balloon, spawns hazards on the song's beat, tracks score and lives,
/// and picks the end scene. Its statics are shared with the other scripts in the scene.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public Camera cam;
    public Text countText;
    AudioSource[] audios;
    private AudioSource raindropNoise, songNoise, gooseNoise, crowNoise, planeNoise,
        heliumNoise, balloonNoise;
    Rigidbody2D rb2d;
    Renderer rend;

    public static float count, maxWidth, maxHeight, randNumber;
    public static int lives;
    public Transform raindrop;
    public Transform helium;
    public Transform goose;
    public Transform plane;
    public Transform cloud;

    /// <summary>
    /// Each trigger array holds song-relative times in ascending order; its iterator is the index
    /// of the next spawn still due.
    /// </summary>
    private float[] crowTrigger, heliumTrigger, gooseTrigger, planeTrigger, cloudTrigger;
    private int crowIterator, heliumIterator, planeIterator;
    public int gooseIterator;
    public static int cloudIterator;
    private Vector3 spawnPosition;

    public static bool startCheck, crowLaunch, cannonTarget, fadeCheck, popCheck;
    public static int cloudSequence;

    public float songStart, currentTime;
    private string scene;

    // Start is called before the first frame update
    void Start()
    {
        // Set time scale to 1
        Time.timeScale = 1;

        // Make mouse pointer invisible
        Cursor.visible = false;

        // Set this to false until we load the map
        startCheck = false;
        
        // Initialize the camera for player and cannons
        if (cam == null)
        {
            // Falls back to the main camera when none is set in the inspector.
            cam = Camera.main;
        }

        // Store all crow spawn times for the song
        crowTrigger = new float[] { 6.63f, 7.47f, 8.30f, 9.13f, 9.97f, 
                                    10.77f, 11.60f, 12.43f, 13.23f, 13.87f,
                                    14.90f, 15.73f, 16.57f, 17.20f, 18.23f,
                                    19.07f, 33.13f, 33.53f, 33.97f, 34.37f,
                                    34.80f, 35.20f, 35.60f, 36.03f, 36.43f,
                                    36.87f, 37.27f, 37.67f, 38.10f, 38.43f,
                                    38.93f, 39.33f, 39.73f, 40.17f, 40.57f,
                                    41.00f, 41.40f, 41.80f, 42.23f, 42.63f,
                                    43.07f, 43.47f, 43.90f, 44.30f, 44.70f,
                                    45.13f, 45.53f, 45.93f, 59.56f, 59.96f,
                                    60.40f, 60.79f, 61.22f, 61.66f, 62.00f,
                                    62.46f, 62.86f, 63.23f, 63.70f, 64.13f,
                                    64.56f, 64.96f, 65.36f, 65.80f, 66.20f,
                                    66.60f, 67.06f, 67.43f, 67.83f, 68.26f,
                                    68.73f, 69.10f, 69.50f, 69.90f, 70.37f,
                                    70.73f, 71.17f, 71.57f,72.04f, 72.40f};

        // Store all helium spawn times for the song
        heliumTrigger = new float[] { 16.58f, 29.20f, 38.17f, 53.12f, 62.43f};

        // Store all goose spawn times for the song
        gooseTrigger = new float[] { 13.23f, 13.57f, 13.87f, 16.57f, 16.87f, 17.23f,
                                    19.87f, 20.20f, 20.50f, 21.57f, 21.87f, 22.20f,
                                    23.20f, 23.53f, 23.83f, 24.03f, 24.33f, 24.67f,
                                    24.87f, 25.27f, 25.70f, 25.90f, 26.10f, 26.30f,
                                    26.50f, 60.79f, 62.46f, 64.13f, 65.80f, 67.43f,
                                    69.10f, 70.73f, 72.40f};

        // Store all plane spawn times for the song
        planeTrigger = new float[] { 27.00f, 30.00f, 38.10f, 44.70f, 61.22f, 67.83f };

        // Store all cloud spawn times for the song
        cloudTrigger = new float[] { 46.33f, 46.77f, 47.20f, 47.60f, 48.03f, 48.44f,
                                    48.88f, 49.28f, 49.72f, 50.12f, 50.52f, 50.95f,
                                    51.35f, 51.78f, 52.18f, 52.58f, 53.02f, 53.42f,
                                    53.85f, 54.25f, 54.68f, 55.08f, 55.48f, 55.92f,
                                    56.32f, 56.72f, 57.15f, 57.56f, 58.00f, 58.32f,
                                    58.59f, 58.90f, 59.56f, 59.96f, 60.40f, 60.79f,
                                    61.22f, 61.66f, 62.00f, 62.46f, 62.86f, 63.23f,
                                    63.70f, 64.13f, 64.56f, 64.96f, 65.36f, 65.80f,
                                    66.20f, 66.60f, 67.06f, 67.43f, 67.83f, 68.26f,
                                    68.73f, 69.10f, 69.50f, 69.90f, 70.37f, 70.73f,
                                    71.17f, 71.57f,72.04f, 72.40f };


        // Initialize spawn trigger variables to zero
        crowIterator = 0;
        // Statics keep their values across scene loads, so every counter and flag has to be reset
        // here for a replay.
        heliumIterator = 0;
        gooseIterator = 0;
        planeIterator = 0;

        // Initialize cloud trigger variable to zero
        cloudIterator = 0;

        // Get and store the Rigidbody2D component so that we can access it.
        rb2d = GetComponent<Rigidbody2D>();

        // Get and store the audios array so that we can access it.
        audios = GetComponents<AudioSource>();
        // The order of AudioSource components on this object has to match these indices; fewer
        // than seven throws here.
        raindropNoise = audios[0];
        songNoise = audios[1];
        gooseNoise = audios[2];
        crowNoise = audios[3];
        planeNoise = audios[4];
        heliumNoise = audios[5];
        balloonNoise = audios[6];

        // Get and store the renderer componenet so that ww can access it.
        rend = GetComponent<Renderer>();

        // Make count, lives, crowLaunch, and cannonTarget set up for 1st play through
        count = 0;
        lives = 3;
        crowLaunch = false;
        cannonTarget = true;
        popCheck = false;
        fadeCheck = false;

        // Make cloudSequence set up for 1st play through
        cloudSequence = 0;

        // If no color is chosen, we will but red as the default
        if (menuScript.color != Color.red && menuScript.color != Color.blue &&
            menuScript.color != Color.yellow && menuScript.color != Color.green)
        {
            // The menu colour is a static and is left at its default when nothing was picked, so
            // anything other than the four choices falls back to red.
            rend.material.color = Color.red;
        }
        else // the color the player chose will be made the color of the player
        {
            rend.material.color = menuScript.color;
        }

        // Turn off pointer again...just ot be sure
        Cursor.visible = false;

        // Display inital text
        SetCountText();

        // This is the current screen distance between camera and player
        Vector3 screenBounds = new Vector3(Screen.width, Screen.height, 0);
        // Screen.width and height map to the top-right corner; with the camera centred at the
        // origin this gives the positive world extents.
        Vector3 worldPosition = cam.ScreenToWorldPoint(screenBounds);

        // Half of the player object width and height
        float objectWidth, objectHeight;
        // Half extents, so the clamp keeps the whole balloon on screen and not just its centre.
        objectWidth = rend.bounds.extents.x;
        objectHeight = rend.bounds.extents.y;

        // Find max movement along the x and y axis
        maxWidth = worldPosition.x - objectWidth;
        // Other scripts read maxWidth and maxHeight, so startCheck is set only after both are
        // known.
        maxHeight = worldPosition.y - objectHeight;

        // Turn on "switch" indicating ready to start game
        startCheck = true;

        // Set up goose spawn, make sure it is off the side of the screen
        this.spawnPosition.x = maxWidth + 6;

        // Record the start time of the song, set initial current
        // time to same as start time, and start playing the song
        songStart = Time.time;
        currentTime = songStart;
        songNoise.Play();
    }

    /// <summary>
    /// Moves the player, then fires at most one spawn per list each physics step, so triggers that
    /// fall close together can lag a step behind.
    /// </summary>
    void FixedUpdate()
    {
        // Player movement
        Vector3 position = cam.ScreenToWorldPoint(Input.mousePosition);
        // Player will not be able to leave the confines of the game screen
        Vector3 windowBounds = new Vector3(position.x, position.y, 0);
        // Clamps the pointer to the playable area before moving the body there.
        var x = Mathf.Clamp(windowBounds.x, -maxWidth, maxWidth);
        var y = Mathf.Clamp(windowBounds.y, -maxHeight, maxHeight);
        windowBounds = new Vector3(x, y, windowBounds.z);
        rb2d.MovePosition(windowBounds);

        // Launch a crow if time is correct
        if (this.crowIterator < crowTrigger.Length)
        {
            if (Time.time - this.songStart - crowTrigger[this.crowIterator] >= 0)
            {
                crowSpawn();
            }
        }

        // Spawn the helium if time is correct
        if (this.heliumIterator < heliumTrigger.Length)
        {
            if (Time.time - this.songStart - heliumTrigger[this.heliumIterator] >= 0)
            {
                heliumSpawn();
            }
        }

        if (this.gooseIterator < gooseTrigger.Length)
        {
            if (Time.time - this.songStart - gooseTrigger[this.gooseIterator] >= 0)
            {
                gooseSpawn();
            }
        }

        // Spawn the plane if time is correct
        if (this.planeIterator < planeTrigger.Length)
        {
            if (Time.time - this.songStart - planeTrigger[this.planeIterator] >= 0)
            {
                planeSpawn();
            }
        }

        // Spawn the cloud if time is correct
        if (cloudIterator < cloudTrigger.Length)
        {
            if (Time.time - this.songStart - cloudTrigger[cloudIterator] >= 0)
            {
                cloudSpawn();
            }
        }

        // End the game after the level is over
        if (Time.time - this.songStart >= 83f)
        {
            // After 83 seconds of song the run counts as won.
            this.scene = "winCutScene";
            endGame();
        }

        // Resolve Raindrop Spawning when not using triggers
        if (Time.time - this.currentTime > 1f && Time.time - this.songStart <= 75) 
        {
            // Outside triggered spawns a raindrop drops about once a second until second 75, and
            // each spawned drop adds 100 points whether or not it is caught.
            this.currentTime = Time.time;

            // Instantiate the raindrop with a little offset off the screen
            Instantiate(raindrop, new Vector3(Random.Range(-maxWidth, maxWidth),
                maxHeight + 5.0f, 0), Quaternion.identity);

            // Add 100 to score for each raindrop spawned
            count += 100f;

            // Update the score in the text
            SetCountText();
        }
    }

    /// <summary>
    /// Raindrops add 50 and are consumed, enemies cost a life, and helium adds a life.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        // Check if a raindrop is intersecting
        if (other.gameObject.CompareTag("Raindrop"))
        {
            // Play the Raindrop sound
            raindropNoise.Play();
            Destroy(other.gameObject);
            count += 50;
        }
        else if (other.gameObject.CompareTag("Enemy"))
        {
            // Play the balloon popping sound
            if (fadeCheck == false)
            {
                // fadeCheck stays true while the flash fade runs, so the player takes no further
                // hits until opacityEditor clears it.
                balloonNoise.Play();

                // Start fading and lose a life
                fadeCheck = true;
                lives--;

                // Check if over
                if (lives <= 0)
                {
                    // Reaching zero lives ends the run at once with the lose scene.
                    songNoise.Stop();
                    this.scene = "loseCutScene";
                    endGame();
                }
            }
        }
        else if (other.gameObject.CompareTag("Helium"))
        {
            // Add 1 to the life count
            lives++;

            // Play the helium sound
            heliumNoise.Play();
            Destroy(other.gameObject);
        }
        // Runs for every contact, including ones that change nothing.
        SetCountText();
    }

    void SetCountText()
    {
        // Build the UI Text score string
        countText.text = "LIVES: " + lives.ToString() +
        " | SCORE: " + count.ToString();
    }

    /// <summary>
    /// Freezes time, applies the survival bonus, passes the scores on and loads the scene held in
    /// the scene field, which callers must set first.
    /// </summary>
    private void endGame()
    {
        // Freeze the game
        Time.timeScale = 0;

        // Make mouse pointer visible again
        Cursor.visible = true;

        // Calculate bonus points for surviving
        count += count * 0.15f * lives;

        // Send the score to the cutscene function ...in order to display it...
        winCutScene.score = count;
        // Both cutscenes get the score, since this code does not know which one will load.
        loseCutScene.score = count;

        // Check if they have the friggin high score
        if (count > menuScript.highScore)
        {
            // Send the new highscore to main menu
            menuScript.highScore = count;

            // Update Win and Lose CutScenes as well
            winCutScene.highScore = count;
            // The cutscenes show the high score from their own statics, which change only here, on
            // a new best.
            loseCutScene.highScore = count;
        }
        
        // Make mouse pointer visible again in case the above functions interfered
        Cursor.visible = true;

        // Go to the cutscene
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Raises the one-shot crowLaunch flag, which CannonController clears once it has fired.
    /// </summary>
    private void crowSpawn()
    {
        // Turn crowLaunch "switch" on
        crowLaunch = true;
        // Aiming switches off only after the last crow of each volley: 19.07, 45.93 and 72.40
        // seconds. These comparisons are exact, so they must match the array values.
        cannonTarget = true;

        // Stop targeting after the last crow of each sequence
        if (crowTrigger[this.crowIterator] == 19.07f || crowTrigger[this.crowIterator] == 45.93f
            || crowTrigger[this.crowIterator] == 72.40f)
        {
            cannonTarget = false;
        }

        // Play shooting sound
        crowNoise.Play();

        // Add 1 to iterator
        this.crowIterator++;

        // Instantiate the raindrop with a little offset off the screen
        Instantiate(raindrop, new Vector3(Random.Range(-maxWidth, maxWidth),
            maxHeight + 5.0f, 0), Quaternion.identity);
    }

    /// <summary>
    /// spawnPosition.x is maxWidth + 6, so the negated value places the goose off the left edge.
    /// </summary>
    private void gooseSpawn()
    {
        // Instantiate the goose with a little offset off the screen
        Instantiate(goose, new Vector3(-this.spawnPosition.x, Random.Range(-maxHeight - 3,
            maxHeight - 2), 0), Quaternion.identity);

        // Play goose honking sound
        gooseNoise.Play();

        // Instantiate the raindrop with a little offset off the screen
        Instantiate(raindrop, new Vector3(Random.Range(-maxWidth, maxWidth),
            maxHeight + 5.0f, 0), Quaternion.identity);

        // Add 1 to iterator
        this.gooseIterator++;
    }

    /// <summary>
    /// Planes alternate top and bottom, even indices up, and start 20 units past the right edge.
    /// </summary>
    private void planeSpawn()
    {
        // Check if planeIterator is even
        if (this.planeIterator % 2 == 0)
        {
            // Instantiate the plane at the top of the screen
            Instantiate(plane, new Vector3(maxWidth + 20, maxHeight - 7, 0), Quaternion.identity);
        }
        else
        {
            // Instantiate the plane at the bottom of the screen
            Instantiate(plane, new Vector3(maxWidth + 20, -maxHeight + 7.5f, 0), Quaternion.identity);
        }

        // Play plane sound
        planeNoise.Play();

        // Instantiate the raindrop with a little offset off the screen
        Instantiate(raindrop, new Vector3(Random.Range(-maxWidth, maxWidth),
            maxHeight + 5.0f, 0), Quaternion.identity);

        // Add 1 to iterator
        this.planeIterator++;
    }

    /// <summary>
    /// Creates a new cloud only on the first trigger or when a green cloud has asked for a
    /// duplicate. Every trigger moves all existing clouds up one stage.
    /// </summary>
    private void cloudSpawn()
    {
        if (cloudIterator == 0 || cloudController.dupeCloud == true)
        {
            Instantiate(cloud, new Vector3(Random.Range(-maxWidth + 5, maxWidth - 5),
            Random.Range(-maxHeight + 5, maxHeight - 5), 0), Quaternion.identity);

            cloudController.dupeCloud = false;
        }


        // Update cloudSequence
        cloudSequence++;

        // Add 1 to iterator
        cloudIterator++;

        // Instantiate the raindrop with a little offset off the screen
        Instantiate(raindrop, new Vector3(Random.Range(-maxWidth, maxWidth),
            maxHeight + 5.0f, 0), Quaternion.identity);
    }

    /// <summary>
    /// Helium lands at least 5 units in from every edge, so it is always reachable.
    /// </summary>
    private void heliumSpawn()
    {
        // Instantiate the helium with a little offset off the screen
        Instantiate(helium, new Vector3(Random.Range(-maxWidth + 5, maxWidth - 5),
            Random.Range(-maxHeight + 5, maxHeight - 5), 0), Quaternion.identity);

        // Instantiate the raindrop with a little offset off the screen
        Instantiate(raindrop, new Vector3(Random.Range(-maxWidth, maxWidth),
            maxHeight + 5.0f, 0), Quaternion.identity);

        // Add 1 to iterator
        this.heliumIterator++;
    }
}
