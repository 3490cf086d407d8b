// The host's part: builds the scenes in code, turns typed lines into clicks, keys and frames, and
// prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Names that Command treats as clicks: each is looked up as a public method on the first
    /// active MonoBehaviour that has one, so they must match the scripts' method names exactly.
    /// </summary>
    static readonly string[] Buttons = { "PlayGame", "Shop", "ShowExitGamePanel", "BackButton", "ExitGame", "RestartGame", "NextLevel" };

    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        // Stops at the end of input, or as soon as a command has set Application.hasQuit, as
        // ExitGame does in the tests; the screen is printed after every command.
        for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
        {
            Command(line.Trim());
            Console.WriteLine(Screen());
        }
    }

    public static void Start()
    {
        // Clearing first lets Start run again in the same process, as each test run does, without
        // appending a second set of builders.
        SceneManager.Builders.Clear();
        // Build index 0 is the menu, 1 a level with two obstacles and no boss, and 2 a level whose
        // boss has power 3.
        SceneManager.Builders.AddRange(new Action[] { Menu, () => Level(0), () => Level(3) });
        SceneManager.LoadScene(0);
        // Run turns the span back into a frame count, so this is exactly two frames at any frame
        // rate.
        Engine.Run(2 * Time.deltaTime);     // it loads at the end of the first frame
    }

    // A button's name clicks it; "wait S" runs S seconds; any other line is a key.
    public static void Command(string line)
    {
        if (line.StartsWith("wait "))
        {
            // Parsed with the invariant culture so "wait 0.5" reads the same on any machine; at 60
            // frames a second it runs 30 frames.
            Engine.Run(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
            return;
        }
        if (Buttons.Contains(line))
        {
            // The search follows the engine's object list, so a name found on two active scripts
            // goes to the one created first; GetMethod here sees only public methods.
            var target = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).FirstOrDefault(b => b.GetType().GetMethod(line) != null);
            // When no active script has the method, the click does nothing, yet a frame still runs
            // below.
            target?.GetType().GetMethod(line).Invoke(target, null);
        }
        else
        {
            // Frame clears the flag at its end, so a key lasts exactly one frame.
            Input.anyKeyDown = true;
        }
        // Every command except wait advances exactly one frame, which lets the click or key take
        // effect and any requested scene load apply.
        Engine.Frame();
    }

    public static string Screen()
    {
        var shown = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        // Names of the shown objects that end in the given suffix: "Panel" lists the open panels
        // and "(Clone)" the live instantiated effects and shots.
        string Names(string end) => string.Join(" ", shown.Where(o => o.name.EndsWith(end)).Select(o => o.name));
        var line = $"scene {SceneManager.GetActiveScene().buildIndex} | " + string.Join(" ", shown.SelectMany(o => o.GetComponents<Text>()).Select(text => $"\"{text.text}\"")) + " | open: " + Names("Panel");
        var gun = GameObject.Find("Gun");
        if (gun != null)
        {
            // One mark per active Bullet image: ○ when its colour is exactly black, ● otherwise;
            // one black icon out of three gives ●●○.
            line += " | bullets " + string.Concat(shown.Where(o => o.name == "Bullet").Select(o => o.GetComponent<Image>().color.Equals(Color.black) ? "○" : "●"));
            // Angles are reduced modulo 360 and rounded to whole degrees; tags ending in Obstacle
            // include the boss's BossObstacle.
            line += $" | gun {gun.transform.rotation.eulerAngles.z % 360:0}° | obstacles" + string.Concat(shown.Where(o => o.tag.EndsWith("Obstacle")).Select(o => $" {o.transform.rotation.eulerAngles.z % 360:0}°"));
        }
        // Find skips inactive objects, so the boss part appears only while the slider is active.
        var boss = GameObject.Find("BossPowerSlider")?.GetComponent<Slider>();
        if (boss != null)
        {
            line += $" | boss {boss.value}/{boss.maxValue}";
        }
        // The AudioManager instance and the Background object are read without a null check, so
        // this needs the menu to have been built at least once.
        var music = AudioManager.Instance.BackgroundMusic;
        return line + " | effects: " + Names("(Clone)") + $" | music {music.volume:0.00} {(music.isPlaying ? "playing" : "stopped")} {music.time:0.0}s | background " + GameObject.Find("Background").GetComponent<SpriteRenderer>().color;
    }

    /// <summary>
    /// Creates a fresh active object holding just one component of type T and returns that
    /// component.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    // A closed panel, or a prefab.
    static GameObject Hidden(string name)
    {
        // Being inactive, it gets no Awake, Start or Update, and Find and Screen ignore it until
        // SetActive(true).
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    static void Menu()
    {
        var audioManager = Add<AudioManager>("AudioManager");
        // Both sources sit on one object: FireSond is added first and BackgroundMusic second, so
        // GetComponent<AudioSource> would find FireSond.
        audioManager.FireSond = audioManager.gameObject.AddComponent<AudioSource>();
        audioManager.BackgroundMusic = audioManager.gameObject.AddComponent<AudioSource>();
        audioManager.BackgroundMusic.Play();    // Play On Awake
        var background = Add<SpriteRenderer>("Background").gameObject.AddComponent<BackgroundColor>();
        background.Colors = new[] { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.5f, 0.9f), new Color(0.3f, 0.8f, 0.4f) };
        var menu = Add<MainMenuManager>("MainMenu");
        menu.BestLevelText = Add<Text>("BestLevelText");
        menu.exitWarningPanel = Hidden("exitWarningPanel");
        menu.ShopPanel = Hidden("ShopPanel");
    }

    // The gun in the middle, two obstacles orbiting 3 units out or the boss there, and a border.
    static void Level(int bossPower)
    {
        var gameManager = Add<GameManager>("GameManager");
        gameManager.ExplosionEffect = Effect("Explosion", 0.5f);
        gameManager.SmokeEffect = Effect("Smoke", 0.3f);
        var gun = Add<GunMovement>("Gun");
        gun.RotationSpeed = 90;
        gun.ShootRotationSpeed = 720;
        // The fire position is the gun's own transform, so shots start from the gun's centre.
        gun.FirePostion = gun.transform;
        gun.Fire = Hidden("Fire");
        gun.Fire.AddComponent<Fire>().FireSpeed = 10;
        gun.Fire.AddComponent<Collider2D>().radius = 0.1f;
        // Barrel is a child, so the gun's GetComponentInChildren<Animator> finds this one, as the
        // tests rely on.
        Add<Animator>("Barrel").transform.parent = gun.transform;
        Add<Animator>("circle");
        var obstacles = new GameObject("Obstacles");
        if (bossPower > 0)
        {
            var boss = Add<Rotator>("Boss");
            boss.RotateSpeed = 45;
            boss.gameObject.tag = "BossObstacle";
            boss.transform.position = new Vector3(0, 3);
            boss.gameObject.AddComponent<Collider2D>().radius = 0.8f;
            gameManager.BossPower = bossPower;
        }
        // The boss level gets no orbiting obstacles; otherwise two start at y 3 and -3, and
        // NumOfFire gains one per obstacle, giving 2 on level 1.
        foreach (var y in bossPower > 0 ? new float[0] : new[] { 3f, -3f })
        {
            var obstacle = Add<ObstacleMovement>("Obstacle");
            obstacle.MovementSpeed = 20;
            obstacle.gameObject.tag = "Obstacle";
            obstacle.transform.position = new Vector3(0, y);
            obstacle.transform.parent = obstacles.transform;
            obstacle.gameObject.AddComponent<Collider2D>().radius = 0.5f;
            gameManager.NumOfFire++;
        }
        // On the boss level a bullet can't reach the border: a miss meets nothing.
        var border = Add<Collider2D>("Border");
        border.gameObject.tag = "Boarder";
        // A ring touches any non-ring collider whose centre distance plus radius reaches this
        // radius, so on level 1 a shot of radius 0.1 touches it at 4.9 units out.
        border.radius = bossPower > 0 ? 12 : 5;
        border.ring = true;
        var uiManager = Add<UIManager>("UIManager");
        uiManager.GameoverPanel = Hidden("GameoverPanel");
        uiManager.GameCompletePanel = Hidden("GameCompletePanel");
        uiManager.GunHolder = new GameObject("GunHolder");
        // Three bullet icons, the ones Screen shows as ● or ○.
        for (int i = 0; i < 3; i++)
        {
            Add<Image>("Bullet").transform.parent = uiManager.GunHolder.transform;
        }
        uiManager.BossPowerSlider = Add<Slider>("BossPowerSlider");
        uiManager.LevelText = Add<Text>("LevelText");
    }

    /// <summary>
    /// Builds an inactive prefab whose clones, once started, send the event named below to all
    /// their own components length seconds later.
    /// </summary>
    static GameObject Effect(string name, float length)
    {
        var effect = Hidden(name);
        effect.AddComponent<Destroy>();
        var animator = effect.AddComponent<Animator>();
        // The Animator stub sends this name verbatim, so it must match a method name on the object
        // exactly to have any effect.
        animator.eventName = "DestoryExlosion";
        animator.eventTime = length;
        return effect;
    }
}
