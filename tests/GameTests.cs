/*
 * Plays the game through Host's text commands as a player would, and checks menus, cutscenes,
 * spawns, scoring and the end of a run against the printed screen and the scripts' static fields.
 * Each test starts with Host.Open, which reloads the menu; before that, the constructor clears the
 * static high scores and colour, which outlive scenes. Engine, Time and the scripts keep static
 * state, so the tests run one at a time. Song time is Time.time less the balloon's songStart,
 * because Time.time is never reset between tests. RunTo steps 0.02 s at a time and records each
 * clone the first time it appears, and Spawned then filters those records by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's jobs, played through the host's scenes as a player plays them.</summary>
public class GameTests
{
    /// <summary>
    /// These objects are already recorded; HashSet.Add gives false for them, so each clone goes
    /// into spawns only once.
    /// </summary>
    readonly HashSet<GameObject> seen = new HashSet<GameObject>();
    /// <summary>
    /// The song time, the object and its position at the end of the step in which the clone was
    /// first seen.
    /// </summary>
    readonly List<(float song, GameObject thing, Vector2 at)> spawns = new List<(float, GameObject, Vector2)>();

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test.
    /// </summary>
    public GameTests()
    {
        // A new session: no high score and no colour chosen yet.
        menuScript.highScore = winCutScene.highScore = loseCutScene.highScore = 0;
        menuScript.color = default;
    }

    /// <summary>
    /// Gives back the screen after the last command, or the menu screen if there are no commands.
    /// </summary>
    static string Play(params string[] commands)
    {
        string screen = Host.Open();
        foreach (string command in commands)
        {
            screen = Host.Command(command);
        }
        return screen;
    }

    static readonly string[] ToGameplay = { "click playText", "click next1", "click next2", "click play" };

    static GameObject Find(string name) => Engine.sceneObjects.FirstOrDefault(o => o.name == name);

    /// <summary>
    /// Find takes the first object named balloon. Only in Gameplay is that the body with a
    /// PlayerController; the menu and win screens also have a balloon image, and there this gives
    /// null.
    /// </summary>
    static PlayerController Player => Find("balloon").GetComponent<PlayerController>();

    /// <summary>
    /// Time.time keeps running across tests and scenes, so song time is measured from the balloon's
    /// songStart.
    /// </summary>
    static float Song => Time.time - Player.songStart;

    static string Hud => Player.countText.text;

    /// <summary>The mouse command that puts the pointer over a point of the world.</summary>
    static string Pointer(Vector2 world)
    {
        // This is the reverse of ScreenToWorldPoint with the camera over the origin: for the point
        // (3, -2), a half-width of 17.78 gives x = (3 / 17.78 + 1) × 400 = 467.5 and y = (-2 / 10
        // + 1) × 225 = 180.
        float halfHeight = Camera.main.orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
        return FormattableString.Invariant(
            $"mouse {(world.x / halfWidth + 1) * Screen.width / 2} {(world.y / halfHeight + 1) * Screen.height / 2}");
    }

    /// <summary>
    /// Plays until the song reaches the time or the run ends, noting each object spawned. A chasing
    /// player keeps the balloon on the cannon, where no crow can hit it; otherwise it stays put.
    /// </summary>
    string RunTo(float song, bool chase)
    {
        string screen = null;
        // The scene is checked first because after a run ends no balloon has a PlayerController,
        // and Song would throw. The method gives null if no step is taken.
        while (Engine.scene == "Gameplay" && Song < song)
        {
            if (chase)
            {
                // Pointing at the cannon's position moves the balloon under it in the next step.
                Host.Command(Pointer(Find("cannon").transform.position));
            }
            screen = Host.Command("wait 0.02");
            // seen.Add is only true the first time, so each clone is recorded once, with the song
            // time and position after the step it appeared in.
            foreach (GameObject thing in Engine.sceneObjects.Where(o => o.name.EndsWith("(Clone)") && seen.Add(o)))
            {
                spawns.Add((Song, thing, thing.transform.position));
            }
        }
        return screen;
    }

    IEnumerable<(float song, GameObject thing, Vector2 at)> Spawned(string name) =>
        spawns.Where(spawn => spawn.thing.name == name + "(Clone)");

    [Fact]
    public void MainMenuPagesQuitBoxAndPlay()
    {
        const string start = "== Menu\nstartMenu: highScoreText \"HIGH SCORE: 0\" | [playText] | [instructionText] | [colorSelectionText] | [quitText]";
        Assert.Equal(start, Host.Open());
        Assert.Equal("== Menu\ninstructionScreen: [backText]", Host.Command("click instructionText"));
        // playText's page is hidden, so the click finds no button and no step runs.
        Assert.Equal("nothing was clicked\n== Menu\ninstructionScreen: [backText]", Host.Command("click playText"));
        Assert.Equal(start, Host.Command("click backText"));
        Assert.StartsWith("nothing was clicked", Host.Command("click okayText"));

        // The quit box leaves startMenu enabled but switches its buttons off, so only the high
        // score text shows and playText can't be clicked behind it.
        const string quitBox = "== Menu\nstartMenu: highScoreText \"HIGH SCORE: 0\"\nquitMenu: [yes] | [no]";
        Assert.Equal(quitBox, Host.Command("click quitText"));
        Assert.Equal("nothing was clicked\n" + quitBox, Host.Command("click playText"));
        Assert.Equal(start, Host.Command("click no"));
        Assert.Equal("== openingCutScene\none: balloon1 red | [next1]", Host.Command("click playText"));

        // Quitting only sets Application.quitRequested, and nothing in the stub sets it back; only
        // Host.Main reads it.
        Play("click quitText", "click yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ColourChoiceTintsThePreviewTheOpeningAndTheBalloon()
    {
        // No colour has been chosen since the constructor's reset, and the balloon plays red.
        Assert.Contains("balloon (0.00, 0.00) red", Play(ToGameplay));

        Assert.Contains("colorSelectScreen: balloon green |", Play("click colorSelectionText", "click green"));
        Assert.Contains("colorSelectScreen: balloon blue |", Host.Command("click blue"));
        Assert.StartsWith("== Menu\nstartMenu:", Host.Command("click okayText"));
        Assert.Equal("== openingCutScene\none: balloon1 blue | [next1]", Host.Command("click playText"));
        Assert.Equal("== openingCutScene\ntwo: balloon2 blue | [next2]", Host.Command("click next1"));
        Assert.Equal("== openingCutScene\nthree: balloon3 blue | [play]", Host.Command("click next2"));
        Assert.Contains("balloon (0.00, 0.00) blue alpha 1.00", Host.Command("click play"));

        // Back at the menu, the preview shows the colour still in force.
        Assert.Contains("colorSelectScreen: balloon blue |", Play("click colorSelectionText"));
    }

    [Fact]
    public void OpeningCutScenePagesToGameplay()
    {
        Play("click playText");
        // On page one the buttons of the later pages can't be reached, and next1 is gone once page
        // two shows.
        Assert.StartsWith("nothing was clicked", Host.Command("click next2"));
        Assert.StartsWith("nothing was clicked", Host.Command("click play"));
        Host.Command("click next1");
        Assert.StartsWith("nothing was clicked", Host.Command("click next1"));
        Host.Command("click next2");
        Assert.StartsWith("== Gameplay\nHUD: countText \"LIVES: 3 | SCORE: 0\"", Host.Command("click play"));
    }

    [Fact]
    public void BalloonFollowsThePointerInsideTheScreen()
    {
        Play(ToGameplay);
        Host.Command(Pointer(new Vector2(3, -2)));
        Assert.Contains("balloon (3.00, -2.00)", Host.Command("wait 0.02"));
        // Both of these points are off screen: 900 maps to x 1.25 × 17.78 ≈ 22.22 and -40 to y ≈
        // -11.78, which are clamped to 16.78 and -9. The last point is clamped the same way at the
        // other corner.
        Host.Command("mouse 900 -40");
        Assert.Contains("balloon (16.78, -9.00)", Host.Command("wait 0.02"));
        Host.Command("mouse -5 460");
        Assert.Contains("balloon (-16.78, 9.00)", Host.Command("wait 0.02"));
    }

    [Fact]
    public void CrowsAreFiredFromTheCannonAtTheBalloonOnTheBeat()
    {
        Play(ToGameplay);
        Vector2 balloon = new Vector2(0, -9);
        Host.Command(Pointer(balloon));
        // The balloon waits at the bottom edge; the first crow must appear between song 6.62 s and
        // 6.66 s.
        RunTo(6.62f, chase: false);
        Assert.Empty(Spawned("crow"));
        RunTo(6.66f, chase: false);
        GameObject crow = Assert.Single(Spawned("crow")).thing;
        Vector3 cannon = Find("cannon").transform.position;
        Vector2 toBalloon = (Vector3)balloon - cannon, velocity = crow.GetComponent<Rigidbody2D>().velocity;
        float length = (float)Math.Sqrt(toBalloon.x * toBalloon.x + toBalloon.y * toBalloon.y);
        // The speed is 30 along the line from the cannon to the balloon, taking the cannon's
        // position now and allowing 0.3 either way.
        Assert.Equal(30 * toBalloon.x / length, velocity.x, 0.3);
        Assert.Equal(30 * toBalloon.y / length, velocity.y, 0.3);

        // The first volley: 16 crows up to 19.07 s; then the cannon aims no more.
        RunTo(19.12f, chase: true);
        Assert.Equal(16, Spawned("crow").Count());
        Assert.InRange(Spawned("crow").Last().song, 19.07f, 19.12f);
        Transform barrel = Find("cannon").transform;
        float angle = barrel.rotation.eulerAngles.z;
        // Once the volley is over, moving the balloon away from the cannon must leave the barrel's
        // angle unchanged.
        Host.Command(Pointer(balloon));
        RunTo(20, chase: false);
        Assert.Equal(angle, barrel.rotation.eulerAngles.z);
    }

    [Fact]
    public void GeesePlanesHeliumAndRaindropsComeOnTheSong()
    {
        Play(ToGameplay);
        RunTo(1.1f, chase: true);
        var drop = Spawned("raindrop").First();
        // Raindrops appear at y 14, just inside the top gutter, which starts at y 15.
        Assert.Equal(14, drop.at.y, 0.01);
        Vector3 falling = drop.thing.transform.position;
        // Pixel (400, 0) puts the balloon at the bottom centre; the 25 steps of "wait 0.5" then
        // move the raindrop 10 units down, 20 per second, with x unchanged.
        Host.Command("mouse 400 0");
        Host.Command("wait 0.5");
        Assert.Equal(falling.x, drop.thing.transform.position.x);
        Assert.Equal(falling.y - 10, drop.thing.transform.position.y, 0.01);

        RunTo(13.6f, chase: true);
        var goose = Spawned("goose").First();
        Assert.InRange(goose.song, 13.23f, 13.26f);
        // Geese start at x -22.78 and move right.
        Assert.Equal(-22.78, goose.at.x, 0.01);
        Assert.True(goose.thing.transform.position.x > goose.at.x);

        RunTo(17, chase: true);
        var helium = Spawned("helium").Single();
        Assert.InRange(helium.song, 16.58f, 16.61f);
        Assert.InRange(helium.at.x, -11.78, 11.78);
        Assert.InRange(helium.at.y, -4, 4);
        RunTo(helium.song + 2, chase: true);
        // Two seconds after it appears the helium has turned to 40°, and six seconds after to
        // -40°, which eulerAngles reports as 320.
        Assert.Equal(40, helium.thing.transform.rotation.eulerAngles.z, 1.0);
        Assert.DoesNotContain(goose.thing, Engine.sceneObjects);
        RunTo(helium.song + 6, chase: true);
        Assert.Equal(360 - 40, helium.thing.transform.rotation.eulerAngles.z, 1.0);

        RunTo(30.1f, chase: true);
        var planes = Spawned("plane").ToList();
        Assert.Equal(2, planes.Count);
        // Planes start at x 36.78, rounded to two places, at y 2 and -1.5, and fly left.
        Assert.Equal((36.78, 2), (Math.Round(planes[0].at.x, 2), planes[0].at.y));
        Assert.Equal((36.78, -1.5), (Math.Round(planes[1].at.x, 2), planes[1].at.y));
        Assert.True(planes[0].thing.transform.position.x < planes[0].at.x);
        Assert.InRange(planes[0].song, 27, 27.03f);
    }

    [Fact]
    public void CannonSlidesAlongTheTopAndTurnsBack()
    {
        Play(ToGameplay);
        var xs = new List<float>();
        while (Song < 6.5f)
        {
            Host.Command("wait 0.02");
            // The cannon stays at y 8.82 while x sweeps right to 16.28–16.5, back left to -16.5 to
            // -16.28, then right again.
            Assert.Equal(8.82, Find("cannon").transform.position.y, 0.001);
            xs.Add(Find("cannon").transform.position.x);
        }
        Assert.Equal(-13.28, xs[0], 0.01);
        // right is the first maximum and left the lowest point after it. Each Zip pairs an x with
        // the next one, to check a strict rise up to right and a strict fall from right to left.
        int right = xs.IndexOf(xs.Max()), left = xs.IndexOf(xs.Skip(right).Min());
        Assert.InRange(xs[right], 16.28, 16.5);
        Assert.InRange(xs[left], -16.5, -16.28);
        Assert.True(xs.Take(right).Zip(xs.Skip(1)).All(step => step.Second > step.First));
        Assert.True(xs.Skip(right).Take(left - right).Zip(xs.Skip(right + 1)).All(step => step.Second < step.First));
        Assert.True(xs.Last() > xs[left]);
    }

    [Fact]
    public void CloudsGrowTurnGreenAndHarmfulShrinkThenPop()
    {
        Play(ToGameplay);
        RunTo(46.4f, chase: true);
        GameObject cloud = Find("cloud(Clone)");
        cloudController stages = cloud.GetComponent<cloudController>();
        float before = cloud.transform.localScale.x;
        RunTo(46.5f, chase: true);
        // Between song 46.4 s and 46.5 s the first cloud reaches stage 1: growing, and still
        // untagged.
        Assert.Equal(1, stages.stage);
        Assert.True(cloud.transform.localScale.x > before && cloud.CompareTag("Untagged"));

        RunTo(46.82f, chase: true);
        before = cloud.transform.localScale.x;
        RunTo(46.9f, chase: true);
        Assert.Equal(2, stages.stage);
        // At stage 2 the cloud shrinks, turns green and takes the Enemy tag; touching it starts
        // the balloon's flash, which fadeCheck shows.
        Assert.True(cloud.transform.localScale.x < before && cloud.CompareTag("Enemy"));
        Assert.True(cloud.GetComponent<SpriteRenderer>().color == Color.green);
        Assert.False(PlayerController.fadeCheck);
        Host.Command(Pointer(cloud.transform.position));
        Host.Command("wait 0.02");
        Assert.True(PlayerController.fadeCheck);

        RunTo(47.26f, chase: true);
        // By 47.26 s that cloud has been destroyed, and the first object now named cloud(Clone) is
        // a new one at stage 1.
        Assert.DoesNotContain(cloud, Engine.sceneObjects);
        Assert.Equal(1, Find("cloud(Clone)").GetComponent<cloudController>().stage);
    }

    [Fact]
    public void RaindropsScoreAndAnEnemyCostsALifeOncePerFlash()
    {
        Play(ToGameplay);
        // Pixel (0, 0) parks the balloon in the bottom-left corner, clamped to (-16.78, -9); the
        // score must still reach 100 by song 1.04 s.
        Host.Command("mouse 0 0");
        RunTo(1.04f, chase: false);
        Assert.Equal("LIVES: 3 | SCORE: 100", Hud);
        GameObject drop = Find("raindrop(Clone)");
        // Moving under the drop at y 5 collects it: it leaves the scene and the score goes up by
        // 50.
        Host.Command(Pointer(new Vector2(drop.transform.position.x, 5)));
        RunTo(1.6f, chase: false);
        Assert.DoesNotContain(drop, Engine.sceneObjects);
        Assert.Equal("LIVES: 3 | SCORE: 150", Hud);

        // The first crow hits the balloon where it stands, and the next ones reach it while it flashes.
        Host.Command(Pointer(new Vector2(0, 0)));
        while (PlayerController.lives == 3)
        {
            RunTo(Song + 0.02f, chase: false);
        }
        Assert.Contains("LIVES: 2", Hud);
        var alphas = new List<float>();
        while (PlayerController.fadeCheck)
        {
            RunTo(Song + 0.02f, chase: false);
            alphas.Add(Player.GetComponent<SpriteRenderer>().color.a);
        }
        // The alpha dips below 0.5 during the flash and is back to 1 when fadeCheck ends. At least
        // three crows have come by then, yet only one life is gone; within the next 1.5 s a second
        // life goes.
        Assert.True(alphas.Min() < 0.5f && alphas.Last() == 1);
        Assert.Equal(2, PlayerController.lives);
        Assert.True(Spawned("crow").Count() >= 3);
        RunTo(Song + 1.5f, chase: false);
        Assert.Equal(1, PlayerController.lives);
    }

    [Fact]
    public void HeliumGivesALife()
    {
        Play(ToGameplay);
        while (!Spawned("helium").Any())
        {
            RunTo(Song + 0.02f, chase: true);
        }
        // The balloon moves to where the helium appeared; after one step the helium is gone and
        // lives go from 3 to 4.
        Host.Command(Pointer(Spawned("helium").Single().at));
        Host.Command("wait 0.02");
        Assert.DoesNotContain(Spawned("helium").Single().thing, Engine.sceneObjects);
        Assert.StartsWith("LIVES: 4 |", Hud);
    }

    [Fact]
    public void EndOfRunLoadsTheLoseOrWinScreenAndKeepsTheBestScore()
    {
        Play(ToGameplay);
        Host.Command(Pointer(new Vector2(0, 0)));
        // Standing still at the centre, the run ends in a loss before song 83 s; RunTo returns the
        // lose screen, where the score and high score are equal, and timeScale stays 0.
        string screen = RunTo(83, chase: false);
        float lost = PlayerController.count;
        Assert.Equal($"== loseCutScene\nLoseCutScene: scoreText \"SCORE: {lost}\" | highScoreText \"HIGH SCORE: {lost}\" | [playAgain] | [mainMenu]", screen);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains($"HIGH SCORE: {lost}", Host.Command("click mainMenu"));

        Host.Command("click colorSelectionText");
        Host.Command("click yellow");
        Host.Command("click okayText");
        foreach (string command in ToGameplay)
        {
            Host.Command(command);
        }
        RunTo(82.9f, chase: true);
        Assert.StartsWith("LIVES: 3 |", Hud);
        // The win score adds 15 % per life left: 1000 points with 3 lives gives 1000 + 1000 × 0.15
        // × 3 = 1450.
        float won = PlayerController.count + PlayerController.count * 0.15f * PlayerController.lives;
        screen = RunTo(83, chase: true);
        Assert.True(won > lost);
        Assert.Equal($"== winCutScene\nWinCutScene: scoreText \"SCORE: {won}\" | highScoreText \"HIGH SCORE: {won}\" | balloon yellow | [playAgain] | [mainMenu]", screen);
        Assert.Contains($"HIGH SCORE: {won}", Host.Command("click mainMenu"));

        foreach (string command in ToGameplay)
        {
            Host.Command(command);
        }
        screen = RunTo(83, chase: false);
        // A worse third run leaves the high score at the winning score.
        Assert.True(PlayerController.count < won);
        Assert.StartsWith($"== loseCutScene\nLoseCutScene: scoreText \"SCORE: {PlayerController.count}\" | highScoreText \"HIGH SCORE: {won}\"", screen);
        Assert.Contains($"HIGH SCORE: {won}", Host.Command("click mainMenu"));
    }

    [Fact]
    public void WinAndLoseScreensPlayAgainAfresh()
    {
        Play(ToGameplay);
        Host.Command(Pointer(new Vector2(0, 0)));
        Assert.StartsWith("== loseCutScene", RunTo(83, chase: false));
        Assert.StartsWith("== Gameplay\nHUD: countText \"LIVES: 3 | SCORE: 0\"", Host.Command("click playAgain"));
        Assert.StartsWith("== winCutScene", RunTo(83, chase: true));
        // The constructor reset the colour, so the win screen's balloon is red.
        Assert.Contains("balloon red", Host.Show());
        Assert.StartsWith("== Gameplay\nHUD: countText \"LIVES: 3 | SCORE: 0\"", Host.Command("click playAgain"));
        // Playing again brings timeScale back to 1, so game time runs again.
        Assert.Equal(1, Time.timeScale);
        RunTo(1.1f, chase: true);
        Assert.Equal("LIVES: 3 | SCORE: 100", Hud);
    }
}
