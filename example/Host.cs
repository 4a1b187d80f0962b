// Stand-in for the Unity engine's part of loading and running scenes: builds each scene the
// scripts load in code (blank placeholders for art and sound), wires the scripts' public fields,
// and plays it on the console: it reads commands, runs the engine's steps and shows the screen
// as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code through the Register builders and keeps the page list that Command
/// searches and Show prints; because Register clears that list before each build, it only ever
/// holds the scene built last.
/// </summary>
public static class Host
{
    /// <summary>The enabled canvases of the running scene are its pages, each with its elements.</summary>
    static readonly List<(Canvas canvas, List<Behaviour> items)> pages = new List<(Canvas, List<Behaviour>)>();

    /// <summary>
    /// Prints the menu, then one result per input line; it stops at the end of input or once a quit
    /// button has called Application.Quit, which is checked before each read.
    /// </summary>
    public static void Main()
    {
        Console.WriteLine(Open());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>Opens the game on its menu and returns the screen.</summary>
    public static string Open()
    {
        // A 16:9 screen and a camera 20 units tall: the balloon (2 units) can reach 16.78 units
        // left and right of the centre and 9 up and down.
        Screen.width = 800;
        // Camera.ScreenToWorldPoint gives a half-width of 10 × 800 / 450 ≈ 17.78; taking away the
        // balloon's half-width of 1 gives the 16.78 limit.
        Screen.height = 450;
        // Opening again replaces each builder under the same name, so tests can call Open over and
        // over; loading Menu then throws away whatever scene ran before.
        Register("Menu", Menu);
        Register("openingCutScene", OpeningCutScene);
        Register("Gameplay", Gameplay);
        Register("winCutScene", WinCutScene);
        Register("loseCutScene", LoseCutScene);
        Engine.Load("Menu");
        return Show();
    }

    /// <summary>Carries out one command and returns what it says and the screen.</summary>
    public static string Command(string line)
    {
        // Splitting drops repeated spaces, so "click  yes" still works; an object whose name has a
        // space can't be clicked, because its name would make more than two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string said = "";
        if (words.Length == 2 && words[0] == "click")
        {
            // Only enabled buttons on enabled pages count, so a button that is switched off or
            // hidden by its page gives "nothing was clicked"; if two buttons match, the one built
            // first wins.
            Button button = pages.Where(page => page.canvas.enabled)
                .SelectMany(page => page.items.OfType<Button>())
                .FirstOrDefault(item => item.enabled && item.gameObject.name == words[1]);
            if (button == null)
            {
                said = "nothing was clicked\n";
            }
            else
            {
                button.onClick.Invoke();
                // The step lets a scene the handler asked for load at its end, and lets new
                // scripts run Start before the screen is shown; game time also moves on 0.02 s,
                // but only while timeScale is above 0.
                Engine.Step();
            }
        }
        else if (words.Length == 3 && words[0] == "mouse" && float.TryParse(words[1], NumberStyles.Float,
            CultureInfo.InvariantCulture, out float x) && float.TryParse(words[2], NumberStyles.Float,
            CultureInfo.InvariantCulture, out float y))
        {
            // The numbers are pixels from the bottom-left corner, as ScreenToWorldPoint reads
            // them. No step runs here, so scripts only see the pointer at the next click or wait.
            // Parsing with the invariant culture keeps "3.5" a number in any locale.
            Input.mousePosition = new Vector3(x, y, 0);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float,
            CultureInfo.InvariantCulture, out float seconds))
        {
            // The time is rounded to whole 0.02 s steps: "wait 0.5" runs 25 steps. A negative time
            // runs none, and so does 0.01, because 0.5 rounds to the even number 0.
            for (int i = 0; i < Math.Round(seconds / Engine.step); i++)
            {
                Engine.Step();
            }
        }
        else
        {
            // Unknown words, the wrong number of words and numbers that don't parse all end up
            // here, and the help line comes back without the screen.
            return "commands: click NAME | mouse X Y | wait SECONDS";
        }
        return said + Show();
    }

    /// <summary>The screen as text.</summary>
    public static string Show()
    {
        // The first line names the scene; then comes one line for each enabled page, in building
        // order.
        var lines = new List<string> { "== " + Engine.scene };
        foreach (var (canvas, items) in pages.Where(page => page.canvas.enabled))
        {
            lines.Add(canvas.gameObject.name + ": " + string.Join(" | ", items.Select(Describe).Where(s => s != null)));
        }
        // Only Gameplay's balloon has a PlayerController; prefabs were taken out of sceneObjects,
        // so the templates that clones are copied from are never found here.
        PlayerController player = Engine.sceneObjects.Select(o => o.GetComponent<PlayerController>())
            .FirstOrDefault(script => script != null);
        if (player != null)
        {
            GameObject balloon = player.gameObject;
            // First would throw if nothing were named cannon, but this line is only reached when a
            // PlayerController exists, which among these builders happens only in Gameplay, where
            // the cannon is built.
            Transform cannon = Engine.sceneObjects.First(o => o.name == "cannon").transform;
            lines.Add(Invariant($"song {Time.time - player.songStart:F2} s"));
            // The colour comes from the renderer's material and the alpha from the
            // SpriteRenderer's own color; in the stub these are two separate fields.
            lines.Add(Invariant($"balloon {(Vector2)balloon.transform.position} {Name(balloon.GetComponent<Renderer>().material.color)} alpha {balloon.GetComponent<SpriteRenderer>().color.a:F2}"));
            lines.Add(Invariant($"cannon {(Vector2)cannon.position} angle {cannon.rotation.eulerAngles.z:F0}"));
            // Instantiate names each copy with a "(Clone)" suffix, so this lists every spawned
            // object still in the scene; clouds also show their stage.
            foreach (GameObject thing in Engine.sceneObjects.Where(o => o.name.EndsWith("(Clone)")))
            {
                cloudController cloud = thing.GetComponent<cloudController>();
                lines.Add(thing.name + " " + (Vector2)thing.transform.position + (cloud != null ? " stage " + cloud.stage : ""));
            }
        }
        return string.Join("\n", lines);
    }

    /// <summary>
    /// Text and Image elements are shown even when disabled. Any other behaviour, in practice a
    /// button, shows as [name] only when enabled and otherwise gives null, which Show drops. So
    /// startMenu behind the quit box lists only its text.
    /// </summary>
    static string Describe(Behaviour item)
    {
        switch (item)
        {
            case Text text: return item.gameObject.name + " \"" + text.text + "\"";
            case Image image: return item.gameObject.name + " " + Name(image.color);
            default: return item.enabled ? "[" + item.gameObject.name + "]" : null;
        }
    }

    /// <summary>
    /// The five stock colours are named only when every channel matches exactly; anything else
    /// prints its channels, so red at half alpha becomes RGBA(1.00, 0.00, 0.00, 0.50).
    /// </summary>
    static string Name(Color color)
    {
        return color == Color.red ? "red" : color == Color.green ? "green" : color == Color.blue ? "blue"
            : color == Color.yellow ? "yellow" : color == Color.white ? "white"
            : Invariant($"RGBA({color.r:F2}, {color.g:F2}, {color.b:F2}, {color.a:F2})");
    }

    /// <summary>
    /// The invariant culture keeps "." as the decimal sign, so tests can compare exact strings
    /// whatever the machine's locale.
    /// </summary>
    static string Invariant(FormattableString text) => FormattableString.Invariant(text);

    static void Register(string scene, Action build)
    {
        // The wrapper runs inside Engine.Load after it has emptied the scene, so the old pages go
        // at the same moment as their objects.
        Engine.Register(scene, () =>
        {
            pages.Clear();
            build();
        });
    }

    static Camera Camera()
    {
        // Camera.main looks for the MainCamera tag; a size of 10 makes the view 20 units tall
        // around the origin.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.orthographicSize = 10;
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    static Canvas Page(string name)
    {
        // Later Item calls fill this page, so each page's elements must be built straight after
        // it.
        Canvas canvas = new GameObject(name).AddComponent<Canvas>();
        pages.Add((canvas, new List<Behaviour>()));
        return canvas;
    }

    /// <summary>An element of the last page.</summary>
    static T Item<T>(string name) where T : Behaviour, new()
    {
        T item = new GameObject(name).AddComponent<T>();
        // If no Page has been made yet the list is empty, and the index -1 throws.
        pages[pages.Count - 1].items.Add(item);
        return item;
    }

    static Button Button(string name, UnityAction handler)
    {
        Button button = Item<Button>(name);
        button.onClick.AddListener(handler);
        return button;
    }

    static void Menu()
    {
        // Each menuScript field gets its object and each button gets its handler; yes and no are
        // only wired as buttons. Page leaves every canvas enabled, but the tests' first menu
        // screen shows only startMenu, so hiding the other pages falls to the script.
        Camera();
        menuScript menu = new GameObject("menu").AddComponent<menuScript>();
        menu.startMenu = Page("startMenu");
        menu.highScoreText = Item<Text>("highScoreText");
        menu.playText = Button("playText", menu.playPress);
        menu.instructionText = Button("instructionText", menu.instructionsPress);
        menu.colorSelectionText = Button("colorSelectionText", menu.colorPress);
        menu.quitText = Button("quitText", menu.quitPress);
        menu.quitMenu = Page("quitMenu");
        Button("yes", menu.yesPress);
        Button("no", menu.noPress);
        menu.instructionScreen = Page("instructionScreen");
        menu.backText = Button("backText", menu.backPress);
        menu.colorSelectScreen = Page("colorSelectScreen");
        menu.balloon = Item<Image>("balloon");
        menu.red = Button("red", menu.redPress);
        menu.green = Button("green", menu.greenPress);
        menu.blue = Button("blue", menu.bluePress);
        menu.yellow = Button("yellow", menu.yellowPress);
        menu.okayText = Button("okayText", menu.okayPress);
    }

    static void OpeningCutScene()
    {
        // There are three pages, each with its own balloon image and one button, which leads to
        // the next page or to play.
        Camera();
        openingCutScene cutScene = new GameObject("cutScene").AddComponent<openingCutScene>();
        cutScene.one = Page("one");
        cutScene.balloon1 = Item<Image>("balloon1");
        Button("next1", cutScene.next1Press);
        cutScene.two = Page("two");
        cutScene.balloon2 = Item<Image>("balloon2");
        Button("next2", cutScene.next2Press);
        cutScene.three = Page("three");
        cutScene.balloon3 = Item<Image>("balloon3");
        Button("play", cutScene.playPress);
    }

    static void WinCutScene()
    {
        Camera();
        winCutScene cutScene = new GameObject("cutScene").AddComponent<winCutScene>();
        cutScene.WinCutScene = Page("WinCutScene");
        cutScene.scoreText = Item<Text>("scoreText");
        cutScene.highScoreText = Item<Text>("highScoreText");
        cutScene.balloon = Item<Image>("balloon");
        Button("playAgain", cutScene.playAgainPress);
        Button("mainMenu", cutScene.mainMenuPress);
    }

    static void LoseCutScene()
    {
        // Built like the win screen, except that this page has no balloon image.
        Camera();
        loseCutScene cutScene = new GameObject("cutScene").AddComponent<loseCutScene>();
        cutScene.LoseCutScene = Page("LoseCutScene");
        cutScene.scoreText = Item<Text>("scoreText");
        cutScene.highScoreText = Item<Text>("highScoreText");
        Button("playAgain", cutScene.playAgainPress);
        Button("mainMenu", cutScene.mainMenuPress);
    }

    static void Gameplay()
    {
        Camera camera = Camera();
        // The balloon is 2 × 2 units; this size is behind the 16.78 and 9 limits named in Open.
        GameObject balloon = Body("balloon", 2, 2);
        SpriteRenderer sprite = balloon.AddComponent<SpriteRenderer>();
        // raindrop, song, goose, crow, plane, helium and balloon sounds, in that order
        for (int i = 0; i < 7; i++)
        {
            balloon.AddComponent<AudioSource>();
        }
        PlayerController player = balloon.AddComponent<PlayerController>();
        // opacityEditor gets the same SpriteRenderer that Show reads the alpha from.
        balloon.AddComponent<opacityEditor>().sprite = sprite;
        player.cam = camera;
        Page("HUD");
        player.countText = Item<Text>("countText");
        // Each prefab is a template kept out of the scene; PlayerController clones it, and each
        // clone gets its own copies of the components.
        player.raindrop = Prefab("raindrop", "Raindrop", 0.5f, 0.5f).AddComponent<CoinDropper>().transform;
        player.helium = Prefab("helium", "Helium", 1, 1).AddComponent<HeliumRotator>().transform;
        player.goose = Prefab("goose", "Enemy", 1.5f, 1).AddComponent<GooseController>().transform;
        player.plane = Prefab("plane", "Enemy", 3, 1).AddComponent<planeController>().transform;
        GameObject cloud = Prefab("cloud", "Untagged", 1, 1);
        // rend points at the template's own renderer; Instantiate repoints it at the clone's
        // renderer.
        cloud.AddComponent<cloudController>().rend = cloud.AddComponent<SpriteRenderer>();
        player.cloud = cloud.transform;

        var cannon = new GameObject("cannon");
        // The cannon has a body but no collider, so it never takes part in triggers; its crow
        // prefab does have one.
        cannon.AddComponent<Rigidbody2D>();
        cannon.AddComponent<Cannon1Loc>();
        CannonController aim = cannon.AddComponent<CannonController>();
        aim.target = balloon.transform;
        aim.crow = Prefab("crow", "Enemy", 1, 1).AddComponent<BulletLauncher>().transform;

        // Beyond every spawn: raindrops at y 14, geese from x -22.78 at y down to -12, planes
        // from x 36.78. The boxes meet at their edges without overlapping.
        Gutter(-29, 0.5f, 10, 29);
        Gutter(45, 0.5f, 10, 29);
        // The top box is centred on x 8 and is 84 wide, so it spans x -34 to 50 and y 15 to 25.
        // The left box (x -34 to -24, y -14 to 15) and the right one (x 40 to 50) meet it at y 15;
        // Overlaps uses a strict comparison, so edges that touch are not an overlap.
        Gutter(8, 20, 84, 10);
        Gutter(8, -19, 84, 10);
    }

    /// <summary>An object with a collider and a Rigidbody2D, scaled to the given size.</summary>
    static GameObject Body(string name, float width, float height)
    {
        var body = new GameObject(name);
        // The scale sets the size of the 1 × 1 collider and of Renderer.bounds, since both are
        // multiplied by localScale.
        body.transform.localScale = new Vector3(width, height, 1);
        // With a body, the engine moves the object by its velocity on each step.
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Collider2D>();
        return body;
    }

    static GameObject Prefab(string name, string tag, float width, float height)
    {
        // The GameObject constructor put the body in the scene; Engine.Prefab takes it out again,
        // so it never steps, starts or takes part in triggers.
        GameObject prefab = Engine.Prefab(Body(name, width, height));
        prefab.tag = tag;
        return prefab;
    }

    static void Gutter(float x, float y, float width, float height)
    {
        var gutter = new GameObject("gutter");
        gutter.transform.position = new Vector3(x, y, 0);
        // The scale stays 1, so the box size goes on the collider itself; gutters have no body, so
        // they never move.
        gutter.AddComponent<Collider2D>().size = new Vector2(width, height);
        gutter.AddComponent<GutterController>();
    }
}
