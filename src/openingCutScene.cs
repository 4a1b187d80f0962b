using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Three-page intro that is paged through with buttons before gameplay loads.
/// </summary>
public class openingCutScene : MonoBehaviour
{
    public Canvas one, two, three;
    public Image balloon1, balloon2, balloon3;

    // Start is called before the first frame update
    void Start()
    {
        // Store the canvi
        this.one = one.GetComponent<Canvas>();
        this.two = two.GetComponent<Canvas>();
        this.three = three.GetComponent<Canvas>();

        // Enable only the first canvas
        this.one.enabled = true;
        this.two.enabled = false;
        this.three.enabled = false;

        // Check if a color is not chosen, if so it defaults to red
        if (menuScript.color != Color.red && menuScript.color != Color.blue &&
            menuScript.color != Color.yellow && menuScript.color != Color.green)
        {
            // Make the color red for the balloon
            balloon1.GetComponent<Image>().color = Color.red;
            // All three pages show the same balloon colour, with the same red fallback gameplay
            // uses.
            balloon2.GetComponent<Image>().color = Color.red;
            balloon3.GetComponent<Image>().color = Color.red;
        }
        else // make the color of the balloon the chosen from the Menu
        {
            balloon1.GetComponent<Image>().color = menuScript.color;
            balloon2.GetComponent<Image>().color = menuScript.color;
            balloon3.GetComponent<Image>().color = menuScript.color;
        }
    }

    // Enable the second canvas and disable the first
    public void next1Press()
    {
        this.one.enabled = false;
        this.two.enabled = true;

    }

    // Enable the third canvas and disable the second
    public void next2Press()
    {
        this.two.enabled = false;
        this.three.enabled = true;
    }

    // Play the game !!!
    public void playPress()
    {
        // LoadScene completes at the end of the frame, so the canvas changes after it still run.
        SceneManager.LoadScene("Gameplay");
        this.three.enabled = false;
        this.one.enabled = false;
    }
}
