using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu. Holds the high score and the chosen balloon colour in statics that persist across
/// scenes for the rest of the session.
/// </summary>
public class menuScript : MonoBehaviour
{
    public Image balloon;
    public static float highScore;
    public Text highScoreText;

    /// <summary>
    /// The four canvases act as pages; only one is meant to be enabled at a time.
    /// </summary>
    public Canvas startMenu, quitMenu, instructionScreen, colorSelectScreen;
    public Button playText, instructionText, colorSelectionText, quitText,
        backText, okayText, green, blue, yellow, red;
    public static Color color;

    // Start is called before the first frame update
    void Start()
    {
        // Set the timeScale to one just in case it got messed up from another scene
        Time.timeScale = 1;

        // Store all of the canvi
        this.startMenu = this.startMenu.GetComponent<Canvas>();
        // GetComponent on a Canvas returns that same canvas, so these lines leave the fields
        // unchanged.
        this.quitMenu = this.quitMenu.GetComponent<Canvas>();
        this.instructionScreen = this.instructionScreen.GetComponent<Canvas>();
        this.colorSelectScreen = this.colorSelectScreen.GetComponent<Canvas>();

        // Store the canvas text items
        this.playText = this.playText.GetComponent<Button>();
        this.instructionText = this.instructionText.GetComponent<Button>();
        this.quitText = this.quitText.GetComponent<Button>();
        this.colorSelectionText = this.colorSelectionText.GetComponent<Button>();

        // The balloon is default red, or the colour chosen earlier in the session
        balloon.GetComponent<Image>().color =
            menuScript.color == default(Color) ? Color.red : menuScript.color;

        // Display the score
        highScoreText.text = "HIGH SCORE: " + menuScript.highScore.ToString();

        // Load the start menu when the game opens
        startMenu.enabled = true;
        // The quit box starts hidden.
        quitMenu.enabled = false;
        instructionScreen.enabled = false;
        colorSelectScreen.enabled = false;
    }

    // The bottom 2 options occur after clicking "Quit" to leave the game
    public void quitPress()
    {
        // Enable the quit box
        quitMenu.enabled = true;

        // Turn off the text buttons
        playText.enabled = false;
        // quitPress and noPress only flip the buttons' enabled flags; the canvases stay as they
        // are.
        instructionText.enabled = false;
        colorSelectionText.enabled = false;
        quitText.enabled = false;
    }

    public void noPress()
    {
        // Disable the quit box
        quitMenu.enabled = false;

        // Turn on the text buttons again
        playText.enabled = true;
        instructionText.enabled = true;
        colorSelectionText.enabled = true;
        quitText.enabled = true;
    }

    public void yesPress()
    {
        // Exit the game
        Application.Quit();
    }

    // The 2 instructions buttons will disable certain canvas elements in the start menu as well
    public void instructionsPress()
    {
        startMenu.enabled = false;
        instructionScreen.enabled = true;
        colorSelectScreen.enabled = false;
    }

    public void colorPress()
    {
        startMenu.enabled = false;
        instructionScreen.enabled = false;
        colorSelectScreen.enabled = true;
    }

    public void backPress()
    {
        startMenu.enabled = true;
        instructionScreen.enabled = false;
        colorSelectScreen.enabled = false;
    }


    // Pressing play will allow us to skip to the game
    public void playPress()
    {
        // Make current screen canvas disabled
        startMenu.enabled = false;

        // Start the gameplay
        SceneManager.LoadScene("openingCutScene");
    }

    // These Color* methods set global variable color to pick the player color
    public void bluePress()
    {
        // The preview image and the static colour are kept in step, and the gameplay and cutscene
        // scenes read the static.
        this.balloon.GetComponent<Image>().color = Color.blue;
        menuScript.color = balloon.GetComponent<Image>().color;
    }

    public void greenPress()
    {
        this.balloon.GetComponent<Image>().color = Color.green;
        menuScript.color = balloon.GetComponent<Image>().color;
    }

    public void yellowPress()
    {
        this.balloon.GetComponent<Image>().color = Color.yellow;
        menuScript.color = balloon.GetComponent<Image>().color;
    }

    public void redPress()
    {
        this.balloon.GetComponent<Image>().color = Color.red;
        menuScript.color = balloon.GetComponent<Image>().color;
    }

    // PressOkay renders the start menu visible and
    // deletes the color selection box from the screen
    public void okayPress()
    {
        startMenu.enabled = true;
        instructionScreen.enabled = false;
        colorSelectScreen.enabled = false;
    }
}
