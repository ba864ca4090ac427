// The host's part of the engine: builds the game's scene as the editor would, runs its frames,
// turns the commands typed on standard input into touches and button presses, and prints a line
// of what the screen shows after each.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

public class Scene
{
    /// <summary>
    /// Filled in by Load and used by Run and Screen. The scene wires the same GameController,
    /// spawner and car object into several of these fields, so they share their state.
    /// </summary>
    public GameController game;
    public spawm spawner;
    public Swipe2 swipe;
    public Player player;
    public ParallaxController parallax;
    public LeaderBoards leaderBoards;
    public ButtonScript link;

    /// <summary>
    /// Run returns this line for an empty line, an unknown word, an argument that does not parse,
    /// or a hit with no spawned car.
    /// </summary>
    const string Usage = "commands: press play|retry|leaderboard|link, touch X, drag DX, lift, wait N, hit enemy|cerca";

    static void Main()
    {
        // Float parsing in Run and the number formats in Screen follow the current culture, so
        // this makes "touch 1.5" parse and numbers print with a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene scene = Load();
        Console.WriteLine(scene.Screen());
        string line;
        // ReadLine gives null at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            // When input comes from a file or pipe, the command is echoed so the output reads as a
            // transcript of command and screen line.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Console.WriteLine(scene.Run(line));
        }
    }

    // Loads the scene with every field the scripts read set, then runs Awake.
    public static Scene Load()
    {
        // This must come first: every new GameObject adds itself to Engine.objects, and LoadScene
        // empties that list and resets time and touches.
        Engine.LoadScene();
        Scene s = new Scene();
        // Engine.Awake sends its messages in the order the objects were created, so this behaviour
        // gets Awake and Start before the others.
        Add<LogInGooglePlay>("LogInGooglePlay");
        GameController game = s.game = Add<GameController>("GameController");
        // The menu is left active; the game and game-over panels start hidden.
        game.Main = Make("menu");
        game.BestScoretxt = Add<TextMeshProUGUI>("best", game.Main);
        game.MainGame = Panel("game");
        game.metros = Add<TextMeshProUGUI>("distance", game.MainGame);
        game.MainGameOver = Panel("game over");
        game.ScoreTxt = Add<TextMeshProUGUI>("score", game.MainGameOver);
        game.BestScoretxt2 = Add<TextMeshProUGUI>("best", game.MainGameOver);

        // One spawner object serves as the scene field and as the controller's spawnObj.
        spawm spawner = s.spawner = game.spawnObj = Add<spawm>("Spawner");
        spawner.transform.position = new Vector3(0, 6);
        // Car is called with indices 0 to 4, so the prefabs are named car0 to car4, and their
        // clones car0(Clone) to car4(Clone).
        spawner.cars = Enumerable.Range(0, 5).Select(Car).ToArray();
        spawner.sounds = new[] { Clip("horn1"), Clip("horn2"), Clip("horn3") };
        spawner.gameController = game;
        // The list is created empty here, before Awake, so the scripts and Screen find it set.
        spawner.ObjectsList = new System.Collections.Generic.List<GameObject>();

        Swipe2 swipe = s.swipe = Add<Swipe2>("Swipe");
        swipe.speed = 0.6f;
        // Pause is hidden itself and also sits under the hidden game panel. It can only show once
        // both are active.
        swipe.Pause = Panel("pause", game.MainGame);
        swipe.CountTxt = Add<TextMeshProUGUI>("countdown", swipe.Pause);
        // Tutorial is active itself but shows only while the game panel is active.
        swipe.tutorial = Make("tutorial", game.MainGame);

        ParallaxController parallax = s.parallax = swipe.parallaxController = Add<ParallaxController>("Parallax");
        // Limit is placed at y -10 and Origin at y 10, 20 units apart.
        parallax.transformLimitVector3 = Make("Limit", null, -10).transform;
        parallax.transformOriginVector3 = Make("Origin", null, 10).transform;
        parallax.floatGeneralSpeed = 3;
        parallax.floatParallaxSpeed = new[] { 1f, 0.5f };
        // Each layer gets two children, at y 0 and y 10. There are two layers, matching the two
        // speeds above.
        parallax.ParallaxItems = new[] { Layer("Road"), Layer("Trees") };

        s.leaderBoards = Add<LeaderBoards>("LeaderboardButton");
        s.link = Add<ButtonScript>("LinkButton");
        s.link.URL = "https://example.com/more-games";

        Player player = s.player = Add<Player>("Car");
        // Start position; a test expects a retry to put the car back exactly here.
        player.transform.position = new Vector3(0, -1.17f);
        player.gameController = game;
        player.dead = Clip("crash");
        player.Cerca = Add<AudioSource>("NearMiss");
        player.Cerca.clip = Clip("whoosh");
        // The same object is the controller's player, the swipe's Car and the Player behaviour's
        // object, so a move made through one is seen by all.
        GameObject car = game.player = swipe.Car = player.gameObject;
        game.CarRB = car.AddComponent<Rigidbody2D>();
        car.AddComponent<Collider2D>();
        car.AddComponent<Animator>();
        game.CarAudio = car.AddComponent<AudioSource>();
        game.engineSound = Clip("engine");
        game.CarAudio.clip = game.NormalEngine = Clip("idle");
        game.CarAudio.loop = true;
        // The idle clip is already looping before Awake runs.
        game.CarAudio.Play();

        // Awake and Start run only after every field above is set, so the scripts never find one
        // missing.
        Engine.Awake();
        return s;
    }

    /// <summary>
    /// Position is set after parenting and is a world position. A null parent leaves the object at
    /// the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float y = 0)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.transform.position = new Vector3(0, y);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Panels start inactive and are switched on by the scripts.
    /// </summary>
    static GameObject Panel(string name, GameObject parent = null)
    {
        GameObject panel = Make(name, parent);
        panel.SetActive(false);
        return panel;
    }

    // A car prefab: kept out of the scene, as prefabs are.
    static GameObject Car(int index)
    {
        GameObject car = new GameObject("car" + index) { tag = "enemy" };
        car.AddComponent<Rigidbody2D>();
        car.AddComponent<Collider2D>();
        GameObject near = Make("cerca", car);
        near.tag = "cerca";
        near.AddComponent<Collider2D>();
        near.AddComponent<AudioSource>();
        // Destroy takes the prefab and its "cerca" child out of Engine.objects, so they get no
        // frame messages and don't appear in Screen. The object can still be passed to
        // Instantiate.
        UnityEngine.Object.Destroy(car);
        return car;
    }

    static GameObject Layer(string name)
    {
        GameObject layer = new GameObject(name);
        for (int i = 0; i < 2; i++) Make(name + i, layer, 10 * i);
        return layer;
    }

    // Runs one command and returns the screen line, or the usage line.
    public string Run(string line)
    {
        // An empty line gives no words, so FirstOrDefault is null and the default case returns
        // Usage.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            // When a guard is false the switch falls through to default. An unknown button, or a
            // number that doesn't parse, therefore gives Usage.
            case "press" when Press(arg): break;
            case "touch" when float.TryParse(arg, out float x):
                Hold(new Touch { position = new Vector2(x, 0), phase = TouchPhase.Began });
                break;
            case "drag" when float.TryParse(arg, out float dx):
                // The drag starts at the current finger position, or at (0, 0) if no finger is
                // down, and moves by dx in a single frame.
                Hold(new Touch { position = Input.touches.FirstOrDefault().position, deltaPosition = new Vector2(dx, 0), phase = TouchPhase.Moved });
                break;
            case "lift":
                Input.touches = new Touch[0];
                Engine.Frame();
                break;
            case "wait" when int.TryParse(arg, out int frames):
                // Zero or a negative count runs no frame.
                for (int i = 0; i < frames; i++) Engine.Frame();
                break;
            // The last car spawned is used. "enemy" hits the car's own collider and "cerca" hits
            // its first child's. The trigger is called at once, with no frame run.
            case "hit" when spawner.ObjectsList.Count > 0 && (arg == "enemy" || arg == "cerca"):
                GameObject car = spawner.ObjectsList.Last();
                player.OnTriggerEnter2D((arg == "enemy" ? car.transform : car.transform.GetChild(0)).GetComponent<Collider2D>());
                break;
            default: return Usage;
        }
        return Screen();
    }

    /// <summary>
    /// Returns false for an unknown button so that Run shows Usage.
    /// </summary>
    bool Press(string button)
    {
        switch (button)
        {
            case "play": game.Play(); break;
            case "retry": game.Reset(); break;
            case "leaderboard": leaderBoards.ShowLeaderboards(); leaderBoards.Notification(); break;
            case "link": link.OpenURL(); break;
            default: return false;
        }
        return true;
    }

    // The finger is down for one frame in this phase, then stays still.
    static void Hold(Touch touch)
    {
        Input.touches = new[] { touch };
        Engine.Frame();
        touch.phase = TouchPhase.Stationary;
        touch.deltaPosition = new Vector2();
        Input.touches = new[] { touch };
    }

    public string Screen()
    {
        // Panels are listed in this fixed order, and only those active in the hierarchy.
        var panels = new[] { game.Main, game.MainGame, swipe.Pause, swipe.tutorial, game.MainGameOver }.Where(p => p.activeInHierarchy).Select(p => p.name);
        // Texts are taken from objects in the scene that are active and not empty, in creation
        // order.
        var texts = Engine.objects.Select(o => o.GetComponent<TextMeshProUGUI>()).Where(t => t != null && t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text));
        AudioSource car = game.CarAudio;
        // Spawned cars that share a gravity scale are printed once, for example "gravity 0.2/0.3".
        var gravity = spawner.ObjectsList.Select(o => o.GetComponent<Rigidbody2D>().gravityScale.ToString("0.0##")).Distinct();
        var playing = Engine.objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null && a.isPlaying).Select(a => a.clip.name);
        // The parallax value is the y of the first child of the first layer.
        return $"on: {string.Join(", ", panels)} | {string.Join(", ", texts.Select(t => t.gameObject.name + " " + t.text))}" +
            $" | car x {game.player.transform.position.x:0.00}, {car.clip.name} pitch {car.pitch:0.0000}{(car.isPlaying ? " playing" : "")}" +
            $" | cars {spawner.ObjectsList.Count}{(gravity.Any() ? " gravity " + string.Join("/", gravity) : "")} | parallax y {parallax.ParallaxItems[0].transform.GetChild(0).position.y:0.00}" +
            $" | playing: {string.Join(", ", playing)}";
    }
}
