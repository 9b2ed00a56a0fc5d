/*
 * Runs the game through its text commands and checks what comes back: the screen text from
 * Program.Run, everything written to the console (the "[speaker]" and "[ads]" lines), and live
 * objects found by type or name. The constructor gives each test a cleared PlayerPrefs and a
 * freshly started program. Later tests reach into single components, saves and collision messages
 * directly. Commands run in order against shared engine time, so a test's command list acts as its
 * timeline.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs, on the example's scenes, driven by its commands; then the branches they rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects all console output for the whole test, so Said and its DoesNotContain checks cover
    /// every earlier command, not just the last one.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance per test, so this runs before each one. SetOut comes first so
    /// Start's output is captured. DeleteAll comes before Start so the first menu reads no saved
    /// data (total score 0, LEVEL 1).
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Program.Start();
    }

    private string Said => output.ToString();

    /// <summary>
    /// Keeps only the screen after the last command and drops the earlier ones, so a test that
    /// checks a middle state splits its commands over several Play calls. With no commands it
    /// returns an empty screen.
    /// </summary>
    private static string Play(params string[] commands)
    {
        string screen = "";
        foreach (string command in commands)
            screen = Program.Run(command);
        return screen;
    }

    /// <summary>
    /// Looks the cat up again on every use, so after a scene load it refers to the new scene's cat.
    /// </summary>
    private static Transform Cat => Object.FindObjectOfType<Cat>().transform;

    private static GameManager Manager => GameManager.instance;

    private static Collider2D Collider(string name) => GameObject.Find(name).GetComponent<Collider2D>();

    private static AudioSource Music => Object.FindObjectOfType<SoundPlayer>().GetComponent<AudioSource>();

    [Fact]
    public void MenuLabelsShowTheSavedScoreAndLevel()
    {
        string screen = Program.Screen();
        Assert.Contains("total score: 0\ncurrent level: LEVEL 1\n", screen);
        // Set after Start, so only "load menu" rebuilding the menu makes the labels pick these up.
        PlayerPrefs.SetInt("totalScore", 45);
        PlayerPrefs.SetString("last", "lv31");
        screen = Play("load menu");
        Assert.Contains("total score: 45\ncurrent level: NO MORE LEVELS =(\n", screen);
    }

    [Fact]
    public void LevelListShowsLocksAndStarsAndScrolls()
    {
        // A stored value shows one star fewer: 4 shows 3 stars, 2 shows 1, 1 shows 0. lv4 has
        // nothing stored and shows locked.
        PlayerPrefs.SetInt("lv1", 4);
        PlayerPrefs.SetInt("lv2", 2);
        PlayerPrefs.SetInt("lv3", 1);
        string screen = Play("load menu", "scroll 0.25");
        Assert.Contains("lv1: 3 stars, lv2: 1 stars, lv3: 0 stars, lv4: locked", screen);
        Assert.Contains("list scrolled to 0.25", screen);
        Assert.Contains("Scrolling", Said);
        Play("load lv2");
        Assert.Contains("[speaker] button", Said);
    }

    [Fact]
    public void LoaderTakesANameOrLastThisNext()
    {
        // With nothing saved, "last" loads lv1 and "next" goes from lv1 to lv2. "load this"
        // reloads the current level, bringing back the prompt that the tap removed.
        Assert.Contains("== lv1", Play("load last"));
        Assert.Contains("== lv2", Play("load next"));
        Assert.Contains("Tap Screen", Play("tap", "load this"));
        PlayerPrefs.SetString("last", "lv7");
        Assert.Contains("== lv7", Play("load menu", "load last"));
    }

    [Fact]
    public void FirstTapDropsTheCatAndTheCameraFollowsAndZoomsOut()
    {
        // Before the tap the cat holds at y 10 with camera following off.
        Play("load lv1", "wait 0.5");
        Assert.Equal(10, Cat.position.y);
        Assert.False(Object.FindObjectOfType<CameraFollow>().enabled);
        string screen = Play("tap", "wait 0.5");
        Assert.DoesNotContain("Tap Screen", screen);
        Assert.True(Cat.position.y < 8);
        Transform camera = Camera.main.transform;
        Assert.InRange(camera.position.x, -7.9f, -0.1f);
        // The zoom is checked as still growing between two reads 0.1 s apart. The background's x
        // scale tracks it at size/8: size 20 gives 2.5.
        Play("wait 3.6");
        float size = Camera.main.orthographicSize;
        Play("wait 0.1");
        Assert.InRange(size, 16.1f, Camera.main.orthographicSize - 0.1f);
        Assert.InRange(Camera.main.orthographicSize, size, 24.9f);
        Assert.Equal(Camera.main.orthographicSize / 8, Object.FindObjectOfType<CameraResize>().bg.localScale.x, 4);
    }

    [Fact]
    public void JumpsFlipTheCatAndLeaveTheFigurePassableForAMoment()
    {
        // A jump before landing is ignored and makes no sound.
        Play("load lv1", "tap", "left");
        Assert.DoesNotContain("[speaker] jump", Said);
        Play("land 1", "left");
        Assert.Contains("[speaker] jump", Said);
        Assert.Equal(-1, Cat.localScale.x);
        Assert.True(Cat.position.x < -8 && Cat.position.y > 1);
        Assert.True(Cat.GetComponentInChildren<Animator>().values["startJump"]);
        Assert.True(Cat.GetComponent<ParticleSystem>().isPlaying);
        // The figure just left is a trigger for a moment, then solid again after 0.2 s.
        Assert.True(Collider("figure 1").isTrigger);
        Play("wait 0.2");
        Assert.False(Collider("figure 1").isTrigger);
        Play("right");
        Assert.Equal(1, Cat.localScale.x);
    }

    [Fact]
    public void LandingActivatesTheFigureOnceAndTheCatRidesIt()
    {
        // One landing on lv1 scores 15 of 45, so progress is 15/45 = 0.33. A second landing on the
        // same figure adds nothing.
        string screen = Play("load lv1", "tap", "land 1");
        GameObject figure = GameObject.Find("figure 1");
        Assert.Equal(figure.GetComponent<Figure>().FigureColor, Cat.GetComponent<SpriteRenderer>().color);
        Assert.Equal("active figure", figure.GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotNull(GameObject.Find("figure 1 particles"));
        Assert.Contains("score 15 of 45, progress 0.33", screen);
        Assert.Contains("score 15 of 45", Play("land 1"));
        Assert.Equal(2, Manager.figures);
        Assert.Matches(@"\[speaker\] figure [12]", Said);
        // Figure 3 moves, and the cat's x matches it to three decimals, so the cat is carried
        // along.
        Play("land 3", "wait 0.5");
        Transform moving = GameObject.Find("figure 3").transform;
        Assert.InRange(moving.position.x, 14, 16);
        Assert.Equal(moving.position.x, Cat.position.x, 3);
    }

    [Fact]
    public void ATouchedStarHomesInAndIsCollected()
    {
        // The star is counted and destroyed, and an explosion is spawned, within 0.3 s of the
        // touch.
        Play("load lv1", "tap", "land 1", "star 1", "wait 0.3");
        Assert.Equal(1, Manager.stars);
        Assert.Null(GameObject.Find("star 1"));
        Assert.NotNull(GameObject.Find("explosion(Clone)"));
        Assert.Contains("[speaker] star", Said);
    }

    [Fact]
    public void WinningSavesAndShowsTheWonPanelAfterASecond()
    {
        // The won panel is still hidden 0.5 s after the last landing but shows after another 0.6
        // s. The saves then give total 45, LEVEL 2 as current, lv1 with one star and lv2 unlocked.
        string screen = Play("load last", "tap", "land 1", "star 1", "wait 0.3", "right", "land 2", "left", "land 3", "wait 0.5");
        Assert.DoesNotContain("won panel", screen);
        screen = Play("wait 0.6");
        Assert.Contains("won score: 45\nwon best: 45\nwon level: LEVEL 1 COMPLETED!\npanels: won panel\nwon stars: 1 stars", screen);
        Assert.Contains("[ads] AdMob interstitial shows", Said);
        screen = Play("load menu");
        Assert.Contains("total score: 45\ncurrent level: LEVEL 2\n", screen);
        Assert.Contains("lv1: 1 stars, lv2: 0 stars, lv3: locked", screen);
    }

    [Fact]
    public void FallingOffersTheAdThenLoses()
    {
        // The ad offer appears next to the game panel, and the lose panel replaces both 3.5 s
        // later.
        string screen = Play("load lv2", "tap", "fall");
        Assert.Contains("panels: game panel, ad offer panel", screen);
        Assert.Contains("[speaker] death", Said);
        screen = Play("wait 3.5");
        Assert.Contains("lose score: 0\nlose best: 0\npanels: lose panel\n", screen);
        Assert.Contains("[ads] AdMob interstitial shows", Said);
    }

    [Fact]
    public void MusicFollowsItsSetting()
    {
        Play("load lv1");
        Assert.True(Music.isPlaying);
        Play("music 0");
        Assert.False(Music.isPlaying);
        // The music setting carries over a scene load.
        Play("load lv2");
        Assert.False(Music.isPlaying);
        Play("music 1");
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void NoThirdJumpAndNoJumpOnceWon()
    {
        // After landing, left and right use up the two jumps, so the third left leaves the facing
        // unchanged.
        Play("load lv1", "tap", "land 1", "left", "right", "left");
        Assert.Equal(1, Cat.localScale.x);
        Play("land 2", "land 3", "wait 0.1", "left");
        Assert.True(Manager.playerWon);
        Assert.Equal(1, Cat.localScale.x);
    }

    [Fact]
    public void AFigureHitByAnotherFigureScores20AndRaisesMaxScore()
    {
        Play("load lv1");
        // Calls the collision handler directly with figure 3 as the other body. The hit scores 20
        // and lifts maxScore from lv1's 45 to 50.
        GameObject.Find("figure 2").SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.Find("figure 3"), Vector2.up));
        Assert.Equal(20, Manager.score);
        Assert.Equal(50, Manager.maxScore);
        Assert.Equal(2, Manager.figures);
    }

    [Fact]
    public void SaveOnlyRaisesAndZeroStarsMarksLast()
    {
        Play("load lv1");
        GameData data = Object.FindObjectOfType<GameData>();
        // Lv5 is stored as 3 + 1 = 4, and the later save of 1 star does not lower it. Only a save
        // with 0 stars writes "last".
        data.Save("lv5", 3);
        data.Save("lv5", 1);
        Assert.Equal(4, PlayerPrefs.GetInt("lv5"));
        Assert.Equal("", PlayerPrefs.GetString("last"));
        data.Save("lv6", 0);
        Assert.Equal("lv6", PlayerPrefs.GetString("last"));
    }

    [Fact]
    public void ASceneNotInTheBuildIsRefused()
    {
        // lv31 is not in the scene list, so lv1 stays loaded and an error is logged.
        Assert.Contains("== lv1", Play("load lv1", "load lv31"));
        Assert.Contains("not in the build", Said);
    }

    [Fact]
    public void NoAdsWhenNoAdsIsSet()
    {
        PlayerPrefs.SetInt("noAds", 1);
        // The level can be won without the opening tap, and with noAds set no ad line is ever
        // printed.
        Assert.Contains("won panel", Play("load lv1", "land 1", "land 2", "land 3", "wait 1.1"));
        Assert.DoesNotContain("[ads]", Said);
    }

    [Fact]
    public void SoundZeroSilencesAllButMusic()
    {
        // With sound at 0, the figure, jump and death sounds are silent, but switching music back
        // on still plays it.
        Play("load lv1", "sound 0", "tap", "land 1", "star 1", "left", "fall", "music 0", "music 1");
        Assert.DoesNotContain("[speaker] figure", Said);
        Assert.DoesNotContain("[speaker] jump", Said);
        Assert.DoesNotContain("[speaker] death", Said);
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void TheSecondChanceStopsTheLoseCountdown()
    {
        // The "ad" second chance clears the offer and returns the cat near y 10, and the lose
        // countdown never fires afterwards.
        string screen = Play("load lv2", "tap", "wait 0.5", "fall", "ad");
        Assert.Contains("panels: game panel\n", screen);
        Assert.InRange(Cat.position.y, 9.9f, 10);
        Assert.Contains("panels: game panel\n", Play("wait 3.5"));
    }

    [Fact]
    public void TheFigureLeftBehindStaysPassableWhileTheCatIsInside()
    {
        Play("load lv1", "tap", "land 1", "left");
        GameObject cat = Cat.gameObject, figure = GameObject.Find("figure 1");
        // While the cat reports still being inside, the figure stays a trigger past 0.2 s. It
        // turns solid only after both sides have been sent the exit message.
        cat.SendMessage("OnTriggerStay2D", Collider("figure 1"));
        Play("wait 0.2");
        Assert.True(Collider("figure 1").isTrigger);
        cat.SendMessage("OnTriggerExit2D", Collider("figure 1"));
        figure.SendMessage("OnTriggerExit2D", cat.GetComponent<Collider2D>());
        Play("wait 0.2");
        Assert.False(Collider("figure 1").isTrigger);
    }
}
