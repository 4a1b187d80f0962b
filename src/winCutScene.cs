using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Win screen. Same as the lose screen, but it also tints the balloon in the chosen colour.
/// </summary>
public class winCutScene : MonoBehaviour
{
    public static float score, highScore;
    public Image balloon;
    public Text scoreText, highScoreText;
    public Canvas WinCutScene;

    // Start is called before the first frame update
    void Start()
    {
        // Store the cut scene canvas
        WinCutScene = WinCutScene.GetComponent<Canvas>();

        // Enable the cvanvas....and everything on it
        WinCutScene.enabled = true;

        // Set the score display to the score
        scoreText.text = "SCORE: " + score.ToString();

        // Display the highscore
        highScoreText.text = "HIGH SCORE: " + highScore.ToString();

        // Check if a color is not chosen, if so it defaults to red
        if (menuScript.color != Color.red && menuScript.color != Color.blue &&
            menuScript.color != Color.yellow && menuScript.color != Color.green)
        {
            // make the color red for the balloon
            balloon.GetComponent<Image>().color = Color.red;
        }
        else // make the color of the balloon the chosen from the Menu
        {
            balloon.GetComponent<Image>().color = menuScript.color;
        }
    }

    // Play Again
    public void playAgainPress()
    {
        SceneManager.LoadScene("Gameplay");
    }

    // Exit to main menu
    public void mainMenuPress()
    {
        SceneManager.LoadScene("Menu");
    }
}
