// The start: plays the engine's part for the game's scripts. It builds the scene list (menu, lv1 to
// lv30) and one ServicesManager, loads "menu", then runs a command from each line of standard input
// and prints the screen after it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Start must come first: it fills the scene list and loads the menu, and Run looks only in the
    /// active scene. Input ends at end of stream or at a line that trims to "quit".
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Console.WriteLine(Run(line));
    }

    /// <summary>
    /// Fills the scene list and makes the ServicesManager once, then loads the menu.
    /// </summary>
    public static void Start()
    {
        // On a second call this adds no scenes and no second ServicesManager; the menu is only
        // reloaded.
        if (SceneManager.scenes.Count == 0)
        {
            SceneManager.scenes.Add(("menu", Menu));
            for (int n = 1; n <= 30; n++)
            {
                // A copy per pass: without it the closures would share the one loop variable and
                // all build Level(31).
                int level = n;
                SceneManager.scenes.Add(("lv" + n, () => Level(level)));
            }
            // No scene is being built, so Awake runs at once and marks it kept; Engine.Build kills
            // only root objects that are not kept.
            new GameObject("services").AddComponent<ServicesManager>();
        }
        SceneManager.LoadScene("menu");
        // Step ends with SceneManager.Swap; the second step gives the active scripts then present
        // their Start and first Update.
        Frames(2);
    }

    /// <summary>
    /// Runs one command, then at least one frame, and returns the screen.
    /// </summary>
    public static string Run(string line)
    {
        // arg is set only for exactly two words, so "load lv1 x" fails its guard; an empty line
        // gives a null command, which reaches default.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault(), arg = words.Length == 2 ? words[1] : "";
        // Shared by wait, scroll, music and sound; music and sound accept only "0" or "1", so
        // their casts store 0 or 1.
        bool number = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
        // Any of these may be null; the guards use Object's bool conversion, where a destroyed
        // object counts as missing, and Find sees active objects only.
        Cat cat = Object.FindObjectOfType<Cat>();
        // Level names them "figure 1" to "figure 3" and "star 1" to "star 3", so "land 2" takes
        // the second figure.
        GameObject figure = GameObject.Find("figure " + arg), star = GameObject.Find("star " + arg);
        ScrollFix scrollFix = Object.FindObjectOfType<ScrollFix>();
        SoundPlayer soundPlayer = Object.FindObjectOfType<SoundPlayer>();
        int frames = 1;
        switch (command)
        {
            case "load" when arg != "":
                // A level's button in the menu also plays its sound.
                GameObject.Find(arg)?.GetComponent<LevelIco>()?.PlaySound();
                Object.FindObjectOfType<LevelLoader>().LoadLevel(arg);
                frames = 2;
                break;
            case "tap":
                // Step clears both flags at the end of the frame, so a tap lasts exactly one
                // frame.
                Input.mouseButton = Input.mouseButtonDown = true;
                break;
            case "left":
                Input.keyDown = KeyCode.LeftArrow;
                break;
            case "right":
                Input.keyDown = KeyCode.RightArrow;
                break;
            case "land" when cat && figure:
                // Put on top and stopped; both get the contact.
                cat.transform.position = figure.transform.position + Vector3.up;
                // Drops the speed Simulate has built up.
                cat.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                cat.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(figure, Vector2.up));
                figure.SendMessage("OnCollisionEnter2D", new Collision2D(cat.gameObject, Vector2.up * -1));
                break;
            case "star" when cat && star:
                star.SendMessage("OnTriggerEnter2D", cat.GetComponent<Collider2D>());
                break;
            case "fall" when cat:
                // Physics here detects no contacts, so a fall is reported by this message.
                Object.FindObjectOfType<DeathZone>().gameObject.SendMessage("OnTriggerEnter2D", cat.GetComponent<Collider2D>());
                break;
            case "wait" when number && value > 0:
                // A frame is 1/60 s, so seconds become frames rounded up: 0.5 gives 30 and 0.01
                // gives 1.
                frames = (int)Math.Ceiling(value * 60);
                break;
            case "ad" when GameManager.instance:
                GameManager.instance.WatchAd();
                break;
            case "scroll" when scrollFix && number:
                scrollFix.ScrollWithFinger();
                scrollFix.slider.normalizedValue = value;
                break;
            case "music" when soundPlayer && arg is "0" or "1":
                PlayerPrefs.SetInt("music", (int)value);
                soundPlayer.PlaySound("music");
                break;
            case "sound" when arg is "0" or "1":
                PlayerPrefs.SetInt("sound", (int)value);
                break;
            default:
                // No frame is stepped, so nothing in the game moves.
                return "can't do \"" + line.Trim() + "\" here";
        }
        Frames(frames);
        return Screen();
    }

    static void Frames(int count)
    {
        while (count-- > 0)
            Engine.Step();
    }

    /// <summary>
    /// What shows: labels, the level list, panels, score and progress, the cat and the camera.
    /// </summary>
    public static string Screen()
    {
        // Everything below reads active objects only, so hidden panels, unlit stars and inactive
        // locks leave no line.
        var screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + "\n");
        foreach (Text label in Object.FindObjectsOfType<Text>())
            screen.AppendLine(label.gameObject.name + ": " + label.text);
        ScrollRect list = Object.FindObjectOfType<ScrollRect>();
        if (list)
        {
            screen.AppendLine("list scrolled to " + list.verticalNormalizedPosition);
            screen.AppendLine(string.Join(", ", Enumerable.Range(1, 30).Select(n => "lv" + n + ": " + Stars("lv" + n))));
        }
        GameManager manager = GameManager.instance;
        Cat cat = Object.FindObjectOfType<Cat>();
        // In this program only Level makes a Cat, so the menu's screen ends with the level list.
        if (manager && cat)
        {
            // The panels are built inactive, so only those a script has switched on appear.
            screen.AppendLine("panels: " + string.Join(", ", Object.FindObjectsOfType<GameObject>().Where(g => g.name.EndsWith("panel")).Select(g => g.name)));
            screen.AppendLine("won stars: " + Stars("won"));
            screen.AppendLine("score " + manager.score + " of " + manager.maxScore + ", progress " + manager.progress.normalizedValue.ToString("0.00") + ", stars " + manager.stars);
            screen.AppendLine("cat at " + cat.transform.position + " in " + cat.GetComponent<SpriteRenderer>().color);
            screen.AppendLine("camera size " + Camera.main.orthographicSize.ToString("0.0"));
        }
        return screen.ToString();
    }

    /// <summary>
    /// An active lock reads as locked; otherwise the lit stars, built inactive, are counted: with
    /// "lv2 lock" hidden and "lv2 star 1" and "lv2 star 2" shown, lv2 gives "2 stars". Dark stars
    /// never match.
    /// </summary>
    static string Stars(string prefix) =>
        GameObject.Find(prefix + " lock") ? "locked" : Enumerable.Range(1, 3).Count(k => GameObject.Find(prefix + " star " + k)) + " stars";

    static void Menu()
    {
        Sounds();
        GameObject menu = Make("menu");
        var data = menu.AddComponent<DataDisplay>();
        data.totalScore = Label("total score", menu);
        data.currentLevel = Label("current level", menu);
        menu.AddComponent<LevelLoader>();
        var scrollFix = menu.AddComponent<ScrollFix>();
        scrollFix.content = menu.AddComponent<ScrollRect>();
        scrollFix.slider = menu.AddComponent<Slider>();
        for (int n = 1; n <= 30; n++)
        {
            // Named after its level, so Run's load finds this icon by the same word and plays its
            // sound.
            GameObject icon = Make("lv" + n, menu), info = Make("lv" + n + " info", icon);
            var levelIco = icon.AddComponent<LevelIco>();
            // Private fields, written by reflection; a name the type lacks makes GetField return
            // null and SetValue throw.
            Set(levelIco, "levelName", "lv" + n);
            Set(levelIco, "infoObj", info);
            Set(levelIco, "lockObj", Make("lv" + n + " lock", icon));
            // The stars are children of info, so while info is inactive Find misses them and Stars
            // counts none.
            StarObjects(levelIco, "lv" + n, info);
        }
    }

    static void Level(int n)
    {
        Sounds();
        Label("Tap Screen", null).text = "TAP SCREEN";
        GameObject cat = Make("cat");
        cat.tag = "Player";
        // Ten units above figure 1 at (-8, 0).
        cat.transform.position = new Vector3(-8, 10);
        cat.AddComponent<Rigidbody2D>();
        cat.AddComponent<Collider2D>();
        Make("cat sprite", cat).AddComponent<Animator>();
        var catScript = cat.AddComponent<Cat>();
        catScript.jumpForce = 1500;
        catScript.sideForce = 500;
        Set(catScript, "mySprite", cat.AddComponent<SpriteRenderer>());
        Set(catScript, "tail", cat.AddComponent<TrailRenderer>());
        Set(catScript, "jumpParticles", cat.AddComponent<ParticleSystem>());

        GameObject camera = Make("camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 16;
        var follow = camera.AddComponent<CameraFollow>();
        // Step updates only enabled scripts, so CameraFollow does nothing until something enables
        // it.
        follow.enabled = false;
        Set(follow, "target", cat.transform);
        Set(follow, "offset", new Vector3(0, 0, -10));
        camera.AddComponent<CameraResize>().bg = Make("background", camera).transform;

        Color[] colours = { new Color(1, 0.4f, 0.4f), new Color(0.4f, 1, 0.4f), new Color(0.4f, 0.6f, 1) };
        for (int i = 1; i <= 3; i++)
        {
            GameObject figure = Make("figure " + i);
            figure.tag = "Figure";
            // This gives (-8, 0), (0, -6) and (8, -12): each figure sits 8 right of and 6 below
            // the last.
            figure.transform.position = new Vector3(i * 8 - 16, 6 - i * 6);
            // Gravity scale 0 keeps Simulate from moving a figure whose velocity is zero.
            figure.AddComponent<Rigidbody2D>().gravityScale = 0;
            figure.AddComponent<Collider2D>();
            figure.AddComponent<SpriteRenderer>();
            var figureScript = figure.AddComponent<Figure>();
            Set(figureScript, "figureColor", colours[i - 1]);
            Set(figureScript, "activeSprite", new Sprite { name = "active figure" });
            Set(figureScript, "particles", Make("figure " + i + " particles", figure, false));
            if (i == 3)
                figureScript.type = Figure.Type.Moving;
        }

        GameObject explosion = Make("explosion");
        explosion.AddComponent<ParticleSystem>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject star = Make("star " + i);
            // This gives (-6, -3), (2, -9) and (10, -15): each star sits 2 right of and 3 below
            // its figure.
            star.transform.position = new Vector3(i * 8 - 14, 3 - i * 6);
            star.AddComponent<Collider2D>().isTrigger = true;
            Set(star.AddComponent<Star>(), "explosion", explosion);
        }
        GameObject deathZone = Make("death zone");
        deathZone.transform.position = new Vector3(0, -40);
        deathZone.AddComponent<Collider2D>().isTrigger = true;
        deathZone.AddComponent<DeathZone>();

        GameObject ui = Make("game manager");
        var manager = ui.AddComponent<GameManager>();
        ui.AddComponent<GameData>();
        ui.AddComponent<LevelLoader>();
        manager.thisLevel = "lv" + n;
        manager.nextLevel = "lv" + (n + 1);
        manager.gamePanel = Make("game panel", ui);
        manager.progress = manager.gamePanel.AddComponent<Slider>();
        // As built, the game panel is the only active panel.
        manager.loseAdsPanel = Make("ad offer panel", ui, false);
        Label("offer", manager.loseAdsPanel).text = "WATCH AN AD FOR A SECOND CHANCE?";
        manager.losePanel = Make("lose panel", ui, false);
        manager.scoreText2 = Label("lose score", manager.losePanel);
        manager.bestScoreText2 = Label("lose best", manager.losePanel);
        manager.wonPanel = Make("won panel", ui, false);
        manager.scoreText1 = Label("won score", manager.wonPanel);
        manager.bestScoreText1 = Label("won best", manager.wonPanel);
        manager.levelCompleteText = Label("won level", manager.wonPanel);
        manager.starBar = manager.wonPanel.AddComponent<StarDisplay>();
        // The won stars hang under the won panel, so Stars("won") counts none while it is hidden.
        StarObjects(manager.starBar, "won", manager.wonPanel);
    }

    static void Sounds()
    {
        GameObject speaker = Make("sound player");
        speaker.AddComponent<AudioSource>().clip = Clip("music");
        var player = speaker.AddComponent<SoundPlayer>();
        player.jump = Clip("jump");
        player.button = Clip("button");
        player.star = Clip("star");
        player.death = Clip("death");
        player.win = Clip("win");
        player.activation = new[] { Clip("figure 1"), Clip("figure 2") };
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // A lit and a dark object for each of three stars; the lit ones start hidden.
    static void StarObjects(Component display, string prefix, GameObject parent)
    {
        // The display's type must declare private fields star1Light to star3Dark, or Set fails.
        for (int k = 1; k <= 3; k++)
        {
            Set(display, "star" + k + "Light", Make(prefix + " star " + k, parent, false));
            Set(display, "star" + k + "Dark", Make(prefix + " dark " + k, parent));
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        // A null parent leaves a root object; since the object is still at the origin, SetParent
        // keeping the world position changes nothing.
        made.transform.SetParent(parent?.transform);
        // Inactive objects and their children are skipped by every Find and by Engine.Step.
        made.SetActive(active);
        return made;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    // Sets a private [SerializeField] field, as a scene does.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
