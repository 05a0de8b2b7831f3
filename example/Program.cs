// The start: does Unity's part for the scripts in src/ and no more. It builds the scenes in build
// order (0 MainMenu, 1 GamePlay, 2 Menu), runs frames through the engine stand-in, and takes one
// command a line: tap METHOD [ARG], slide VALUE, scroll Y, key Escape, shoot NAME [head],
// wait SECONDS, show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    const string store = "https://example.com/store/more-games";
    /// <summary>
    /// Keys that show prints when set, in this order; Sensitivity is read with GetFloat and the
    /// rest with GetInt, so a key stored with the other type prints 0.
    /// </summary>
    static readonly string[] prefs = { "Once", "Level", "CurrentLevel", "Cash", "Sound", "Sensitivity", "Mode", "VisionMode", "CurrentWeapon", "WeaponOne", "WeaponTwo", "WeaponThree", "WeaponFour" };

    /// <summary>
    /// Registers the builders in build order, so a scene's index in Engine.scenes is the build
    /// index that LoadScene(int) takes.
    /// </summary>
    static Example()
    {
        Engine.scenes.Add(("MainMenu", MainMenu));
        Engine.scenes.Add(("GamePlay", GamePlay));
        Engine.scenes.Add(("Menu", Menu));
    }

    public static void Main(string[] args)
    {
        Open(args.Length > 0 ? args[0] : "MainMenu");
        string line;
        while (!Application.ended && (line = Console.ReadLine()) != null)
        {
            // Reflection wraps what a tapped method throws in TargetInvocationException, so the
            // inner message is printed; either way the loop goes on.
            try { Do(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    public static void Open(string scene)
    {
        // Load builds the scene and wakes its scripts; the frame after it gives them Start and a
        // first Update before any command runs.
        Engine.Load(Engine.scenes.FindIndex(s => s.name == scene));
        Engine.Frame();
    }

    public static void Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture keeps "0.6" readable on any machine; a missing or unreadable
        // number is 0, so a bare "wait" runs no frames.
        float number = w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        switch (w.FirstOrDefault())
        {
            case "tap":
                Tap(w[1], w.Length > 2 ? w[2] : null);
                break;
            case "slide":
                // Setting value calls onValueChanged, which Sensitivity wired to the scene
                // script's handler; the first live Slider is taken, active or not.
                Scene<Slider>().value = number;
                break;
            case "scroll":
                Scene<SelectModel>().transform.position = new Vector3(0, number, 0);
                break;
            case "key":
                // The key counts as released only for the frame that Do runs below, because Frame
                // clears the set after scripts and jobs have run.
                Input.released.Add(Enum.Parse<KeyCode>(w[1]));
                break;
            case "shoot":
                // With a third word, damage goes to the Head child under that animal instead;
                // SendMessage calls it on every script of the chosen object.
                var animal = GameObject.Find(w[1]);
                (w.Length > 2 ? Engine.objects.First(o => o.name == "Head" && o.transform.parent == animal.transform) : animal).SendMessage("damage");
                Scene<AmmoText>().ammoGui--;
                break;
            case "wait":
                // Run already steps round(seconds / step) frames, e.g. wait 2 gives 60, so no
                // extra frame follows.
                Engine.Run(number);
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("commands: tap METHOD [ARG], slide VALUE, scroll Y, key Escape, shoot NAME [head], wait SECONDS, show");
                return;
        }
        // Every acting command gets one frame, so its effects, due jobs and any pending scene load
        // land before the next line is read.
        Engine.Frame();
    }

    // A button: the public method of that name on the scene's scripts, with an int or a button.
    static void Tap(string method, string arg)
    {
        // Scripts are tried in object creation order; inactive objects count, destroyed ones and
        // their children do not, and DeclaredOnly skips inherited methods.
        foreach (var script in Engine.objects.Where(o => o.alive).SelectMany(o => o.components.OfType<MonoBehaviour>()))
        {
            var m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (m == null)
                continue;
            var p = m.GetParameters();
            // A GameObject parameter gets the first object named arg, active or not, e.g. "tap
            // quitGame Yes" passes the Yes button; any other parameter is read as an int.
            m.Invoke(script, p.Length == 0 ? null : new object[] { p[0].ParameterType == typeof(GameObject) ? Engine.objects.First(o => o.name == arg) : int.Parse(arg) });
            return;
        }
        Console.WriteLine("no button calls " + method);
    }

    /// <summary>
    /// The first T in creation order on any live object, active or not; First throws when none
    /// exists, and Main prints that error.
    /// </summary>
    static T Scene<T>() => Engine.objects.Where(o => o.alive).Select(o => o.GetComponent<T>()).First(c => c != null);

    static void Show()
    {
        var live = Engine.objects.Where(o => o.alive && o.activeInHierarchy).ToList();
        Console.WriteLine("scene " + Engine.scene + ", timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        Console.WriteLine("active: " + string.Join(", ", live.Select(o => o.name)));
        foreach (var o in live)
        {
            if (o.GetComponent<Text>() is Text t)
                Console.WriteLine("text " + o.name + ": " + t.text);
            if (o.GetComponent<AnimalAI>() is AnimalAI a)
                Console.WriteLine("animal " + o.name + ": health " + a.health + ", " + o.GetComponent<Animation>().playing);
        }
        Console.WriteLine("prefs: " + string.Join(", ", prefs.Where(PlayerPrefs.HasKey).Select(k => k + " " + (k == "Sensitivity" ? PlayerPrefs.GetFloat(k) : PlayerPrefs.GetInt(k)).ToString(CultureInfo.InvariantCulture))));
    }

    /// <summary>
    /// The parent is linked before SetActive so activeInHierarchy sees it; objects start active and
    /// SetActive wakes only on turning active, so Load's Wake(null) wakes them.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// One object per number from first to last inclusive, with the number appended: Many("Lock",
    /// 1, 20, p) gives Lock1 to Lock20 at indexes 0 to 19.
    /// </summary>
    static GameObject[] Many(string name, int first, int last, GameObject parent, bool active = true) =>
        Enumerable.Range(first, last - first + 1).Select(i => Obj(name + i, parent, active)).ToArray();

    /// <summary>
    /// onValueChanged is a plain delegate that the scene must fill; the handler takes no value, so
    /// the lambda drops it.
    /// </summary>
    static Slider Sensitivity(GameObject parent, Action changed)
    {
        var s = Add<Slider>("Sensitivity", parent);
        s.onValueChanged += _ => changed();
        return s;
    }

    static GameObject QuitPanel()
    {
        var panel = Obj("QuitPanel", null, false);
        Obj("Yes", panel);
        Obj("No", panel);
        return panel;
    }

    static void MainMenu()
    {
        var m = Obj("MenuSelection").AddComponent<MenuSelection>();
        m.gameObject.AddComponent<AudioSource>();
        m.menu = Obj("Menu");
        // Each label shares its object with a Localization whose key is the word in its name, e.g.
        // playLabel with key play.
        foreach (var key in new[] { "play", "settings", "quit" })
            Add<Text>(key + "Label", m.menu).gameObject.AddComponent<Localization>().key = key;
        m.levelSelection = Obj("LevelSelection", null, false);
        m.locks = Many("Lock", 1, 20, m.levelSelection);
        m.weaponSelection = Obj("WeaponSelection", null, false);
        // Select0 to Select4 follow weapons 0 to 4, but Buy1 to Buy4 only weapons 1 to 4, so
        // buyBtns[w - 1] is weapon w's.
        m.selectBtns = Many("Select", 0, 4, m.weaponSelection);
        m.buyBtns = Many("Buy", 1, 4, m.weaponSelection);
        m.modeSelection = Obj("ModeSelection", null, false);
        m.envrSelection = Obj("EnvironmentSelection", null, false);
        m.settingPanel = Obj("SettingPanel", null, false);
        m.sensitivity = Sensitivity(m.settingPanel, m.setSensitivity);
        m.loading = Obj("Loading", null, false);
        m.quitPanel = QuitPanel();
        m.videoAdPopUp = Obj("VideoAdPopUp", null, false);
        m.lessCash = Obj("LessCash", null, false);
        m.exitBtn = Obj("ExitBtn");
        m.backBtn = Obj("BackBtn", null, false);
        m.soundOn = Obj("SoundOn");
        m.soundOff = Obj("SoundOff");
        m.cashText = Add<Text>("Cash");
        m.models = Obj("Models", null, false);
        var list = Add<SelectModel>("WeaponList", m.weaponSelection);
        list.models = Many("Weapon", 0, 4, m.models);
        list.transform.position = new Vector3(0, -300, 0);
        foreach (var model in list.models)
        {
            var r = model.AddComponent<Rotate>();
            r.rotation = Rotate.direction.up;
            r.speed = 1;
        }
        m.more = store;
    }

    static void GamePlay()
    {
        var g = Obj("GameController").AddComponent<GameController>();
        var camera = Obj("Main Camera");
        camera.AddComponent<Camera>();
        g.listner = camera.AddComponent<AudioListener>();
        camera.AddComponent<DeferredNightVisionEffect>();
        g.direcLight = Obj("Directional Light");
        g.day = new Material { name = "Day" };
        g.night = new Material { name = "Night" };
        g.player = Obj("Player");
        g.smoothMouseLook = g.player.AddComponent<SmoothMouseLook>();
        g.ammoInstance = g.player.AddComponent<AmmoText>();
        g.ammoInstance.showMags = true;
        g.ammoInstance.ammoGui = g.ammoInstance.ammoGui2 = 30;
        g.healthInstance = g.player.AddComponent<HealthText>();
        g.playerPositions = Many("Position", 1, 20, null);
        g.levels = Many("Level", 1, 20, null, false);
        // Level n's position is x = 10n, e.g. level 3 at 30; the animal count is n + 1 capped at
        // 20, except 19 for level 19, so 18 and 19 both have 19.
        for (int n = 1; n <= 20; n++)
        {
            g.playerPositions[n - 1].transform.position = new Vector3(10 * n, 0, 0);
            // As many animals as GameController's target for the level.
            for (int k = 1; k <= (n == 19 ? 19 : Math.Min(n + 1, 20)); k++)
                Animal(g.levels[n - 1], k);
        }
        var hud = g.gamePlayPanel = Obj("GamePlayPanel");
        g.enemyText = Add<Text>("Enemies", hud);
        g.levelText = Add<Text>("Level", hud);
        g.levelText.text = "Level";
        g.scoreText = Add<Text>("Score", hud);
        g.countDownText = Add<Text>("CountDown", hud);
        g.ammo = Add<Text>("Ammo", hud);
        g.ammoImage = Add<Image>("AmmoBar", hud);
        g.healthImage = Add<Image>("HealthBar", hud);
        g.sensitivity = Sensitivity(hud, g.setSensitivity);
        g.dayTick = Obj("DayTick", hud);
        g.nightTick = Obj("NightTick", hud);
        g.pausePanel = Obj("PausePanel", null, false);
        g.gameOverPanel = Obj("GameOverPanel", null, false);
        g.levelCompletePanel = Obj("LevelCompletePanel", null, false);
        g.controlsSprites = new[] { Obj("FireButton"), Obj("ZoomButton"), Obj("ReloadButton") };
    }

    // Even animals run along a spline, odd ones idle; every third from the second takes two hits.
    static void Animal(GameObject level, int k)
    {
        var a = Add<Animation>("Animal" + k, level).gameObject;
        a.AddComponent<AudioSource>();
        var ai = a.AddComponent<AnimalAI>();
        ai.ai = k % 2 == 0 ? AnimalAI.AI.run : AnimalAI.AI.idle;
        if (ai.ai == AnimalAI.AI.run)
            a.AddComponent<SWS.splineMove>();
        ai.health = k % 3 == 2 ? 200 : 100;
        ai.deadSound = new AudioClip { name = "dead" };
        // The Head child keeps its animal in parent_; "shoot NAME head" sends damage to this
        // child.
        Add<HeadShot>("Head", a).parent_ = a;
    }

    static void Menu()
    {
        var m = Obj("MenuMain").AddComponent<MenuMain>();
        m.gameObject.AddComponent<AudioSource>();
        m.menu = Obj("Menu");
        m.quitPanel = QuitPanel();
        m.soundOn = Obj("SoundOn");
        m.soundOff = Obj("SoundOff");
        m.more = store;
    }
}
