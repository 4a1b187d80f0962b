using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the final and high scores after a loss, and lets the player replay or go back to the menu.
/// </summary>
public class loseCutScene : MonoBehaviour
{
    public static float score, highScore;
    public Text scoreText, highScoreText;
    public Canvas LoseCutScene;

    // Start is called before the first frame update
    void Start()
    {
        // Store the cut scene canvas
        LoseCutScene = LoseCutScene.GetComponent<Canvas>();

        // Enable the cvanvas....and everything on it
        LoseCutScene.enabled = true;

        // Set the score display to the score
        scoreText.text = "SCORE: " + score.ToString();

        // Display the highscore
        highScoreText.text = "HIGH SCORE: " + highScore.ToString();
    }

    // Play Again
    public void playAgainPress()
    { 
        // Scene names must match entries in the build settings.
        SceneManager.LoadScene("Gameplay");
    }

    // Exit to main menu
    public void mainMenuPress()
    {
        SceneManager.LoadScene("Menu");
    }
}
