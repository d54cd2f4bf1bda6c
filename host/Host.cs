// The start: does the engine's part for the scripts in src/. It builds the "MainMenu" and "Scene"
// scenes in code, wires the scripts' fields by name as a scene file would, runs frames and turns
// typed commands into the player's taps and keys, printing a digest after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    // What the last command wrote to the player log.
    public string log = "";
    /// <summary>
    /// Names of the current scene's objects and components, rebuilt by each scene builder; Wire
    /// hands them to the scripts' fields, and Command and Digest look things up by them. A name
    /// registered twice keeps the last value, so Add leaves the component, not its object, under
    /// the name.
    /// </summary>
    Dictionary<string, object> refs;
    /// <summary>
    /// Objects whose own active flag the digest lists, in the order added; in the menu this
    /// includes the two pages of level tiles.
    /// </summary>
    List<GameObject> panels;
    /// <summary>
    /// Only the scene's first group of ad slots, three in the menu and six in a level, which the
    /// digest reports by index.
    /// </summary>
    GameObject[] banners;

    /// <summary>
    /// The constructor's log and the starting digest print before any input is read; the loop stops
    /// at end of input or once a script has called Application.Quit. Player log goes to stderr,
    /// replies to stdout.
    /// </summary>
    public static void Main()
    {
        var host = new Host();
        Console.Error.Write(host.log);
        Console.Write(host.Digest());
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            var said = host.Do(line);
            Console.Error.Write(host.log);
            Console.Write(said);
        }
    }

    // A new run: nothing saved, the menu loaded and its first frame run.
    public Host()
    {
        // Invariant culture makes parsed numbers and printed floats use a dot, such as "0.5",
        // whatever the machine's settings.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        GameManager.instance = new GameManager();
        // Cleared so the first script that reads RCC_Settings.Instance gets fresh settings; the
        // digest prints the controls line only after that.
        RCC_Settings.instance = null;
        Engine.scenes["MainMenu"] = BuildMenu;
        Engine.scenes["Scene"] = BuildLevel;
        Engine.LoadScene("MainMenu");
        // LoadScene has already run Awake; Start and the first Update come only from a frame.
        Do("wait 0.02");
    }

    public string Do(string line)
    {
        // Scripts' console output, such as the lines OpenURL prints, is caught in said, and
        // Debug.Log output in logged; the finally block restores both writers even when a command
        // throws.
        TextWriter stdout = Console.Out, stderr = Console.Error, said = new StringWriter(), logged = new StringWriter();
        Console.SetOut(said);
        Console.SetError(logged);
        string refused;
        try { refused = Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
        finally
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
        log = logged.ToString();
        // A refusal stands in place of the digest; caught output always comes first, so a link's
        // "opens" line is the reply's first line.
        return said + (refused ?? Digest());
    }

    // Runs the command and its frames; says why when it refuses one.
    string Command(string[] w)
    {
        // Empty entries are dropped, so "wait  1" is the same as "wait 1" and a blank line is
        // refused here.
        if (w.Length == 0 || w.Length > 2) return "say one command and at most one number\n";
        string arg = w.Length > 1 ? w[1] : null, bad = "bad or missing number: " + arg + "\n";
        // Both parses are tried up front; with no argument both fail. n serves level and taps, f
        // serves wait, music, sound and drive.
        bool isFloat = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var f), isInt = int.TryParse(arg, out var n);
        int frames = 1;
        // Read before the command runs, so drive and enter act on the car followed at that moment;
        // it is null in the menu, which has no camera.
        var car = MonoBehaviour.FindObjectOfType<RCC_Camera>()?.playerCar;
        switch (w[0])
        {
            case "level":
                // Only BuildMenu registers LevelSelection, so this refuses inside a level.
                if (refs.GetValueOrDefault("LevelSelection") is not LevelSelection levels) return "no level tiles here\n";
                if (!isInt || n < 1 || n > 10) return bad;
                var tile = levels.levelButtons[n - 1];
                // Tiles 6 to 10 hang under the second page, which stays inactive until it is
                // shown.
                if (!tile.gameObject.activeInHierarchy) return "level " + n + " is not shown\n";
                // The lock covers its tile, so an interactable lock takes the tap; otherwise an
                // interactable tile loads its level, and with neither the tap does nothing, though
                // a frame still runs.
                Engine.Call(() =>
                {
                    if (levels.Lock[n - 1].interactable) levels.func_LockButtonClick();
                    else if (tile.interactable) levels.Func_LoadLevel(n);
                });
                break;
            case "escape":
                if (arg != null) return "escape takes no number\n";
                // The key counts as pressed only during this command's frame and is cleared at the
                // end.
                Input.down.Add(KeyCode.Escape);
                break;
            case "wait":
                if (!isFloat || f < 0) return bad;
                // Whole frames of 0.02 s: "wait 1" runs 50 and "wait 61" runs 3050, while "wait
                // 0.01" gives 0.5, which Math.Round takes to the even 0, so it runs none but still
                // prints a digest.
                frames = (int)Math.Round(f / 0.02f);
                break;
            case "music":
            case "sound":
                if (!isFloat) return bad;
                ((Slider)refs[w[0] == "music" ? "Slider_Music" : "Slider_Sound"]).value = f;
                // The new slider value is set first, then the script method of that name is tapped
                // as a command, which runs the one frame.
                return Command(new[] { w[0] == "music" ? "Music_SLider" : "Sound_SLider" });
            case "drive":
                if (!isFloat) return bad;
                if (car == null) return "no car in play\n";
                car.GetComponent<RCC_CarControllerV3>().speed = f;
                break;
            case "enter":
                if (arg == null) return "enter needs a tag\n";
                // The touching object is tagged with its own name and stays in the scene until the
                // next load.
                var touching = new GameObject(arg) { tag = arg }.AddComponent<Collider>();
                // Each object's active scripts are listed before any of them gets the message, so
                // a script that an earlier handler on that object turns off still receives it. A
                // missing car or Character gives an empty list.
                foreach (var g in new[] { car?.gameObject, refs.GetValueOrDefault("Character") as GameObject })
                    foreach (var b in g?.components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList() ?? new List<MonoBehaviour>())
                        Engine.Send(b, "OnTriggerEnter", touching);
                break;
            default:
                // A tap on the button wired to that public method of a script in the scene.
                var tap = Engine.Behaviours()
                    .Select(b => (b, m: b.GetType().GetMethod(w[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
                    .FirstOrDefault(t => t.m != null);
                // The first script in scene order that declares the method wins; DeclaredOnly
                // keeps inherited public methods, such as Invoke, from passing as commands.
                if (tap.m == null) return "unknown command: " + w[0] + "\n";
                var takes = tap.m.GetParameters();
                // The method must take no parameter when no number is given and exactly one int
                // when one is.
                if (takes.Length != (arg == null ? 0 : 1) || arg != null && (takes[0].ParameterType != typeof(int) || !isInt)) return bad;
                Engine.Call(() => tap.m.Invoke(tap.b, arg == null ? null : new object[] { n }));
                break;
        }
        // Frames run after the command, so a tap's effects and a pending scene load land within
        // this same command.
        for (int i = 0; i < frames; i++) Engine.Frame();
        Input.down.Clear();
        return null;
    }

    public string Digest()
    {
        var s = new StringBuilder();
        s.AppendLine("scene " + Engine.sceneName + (Application.quit ? ", run ended" : ""));
        // The object's own flag is used, so the menu always lists one tile page, as in "panels
        // panel_MainMenu ButtonLevelDown", and a level with no panel open prints "panels " with
        // nothing after it.
        s.AppendLine("panels " + string.Join(" ", panels.Where(p => p.activeSelf).Select(p => p.name)));
        // click is the volume of the scene's button-sound source.
        s.AppendLine($"timeScale {Time.timeScale} volume {AudioListener.volume} click {((AudioSource)refs["buttonSound"]).volume}");
        // Texts appear in the order their objects were built; hidden and empty ones are left out.
        s.AppendLine("texts " + string.Join(" | ", GameObject.all.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.isActiveAndEnabled && t.text != "").Select(t => t.gameObject.name + ": " + t.text)));
        if (refs.GetValueOrDefault("LevelSelection") is LevelSelection levels)
            s.AppendLine("levels open " + string.Join(" ", Enumerable.Range(1, 10).Where(i => levels.levelButtons[i - 1].interactable)));
        // Indices of shown slots in the first group, taken by each object's own flag, so a slot
        // under a closed panel still counts.
        s.AppendLine("banners " + string.Join(" ", Enumerable.Range(0, banners.Length).Where(i => banners[i].activeSelf)));
        if (MonoBehaviour.FindObjectOfType<RCC_Camera>() is RCC_Camera cam)
        {
            if (cam.playerCar is Transform car)
            {
                var controller = car.GetComponent<RCC_CarControllerV3>();
                // The child built by BuildLevel; while its Animator is disabled the line says
                // "off" in place of a state.
                var wheel = car.Find("Wheel Camera").GetComponent<Animator>();
                s.AppendLine($"car {car.gameObject.name} at {car.position} speed {controller.speed} engine {controller.maxEngineSoundVolume} constraints {car.GetComponent<Rigidbody>().constraints} wheel camera {(wheel.enabled ? wheel.state : "off")}");
            }
            // The camera and Destination exist only in the level scene, so this lookup runs only
            // there.
            s.AppendLine($"camera follows {cam.playerCar?.gameObject.name ?? "none"} mode {cam.cameraMode}, destination at {((GameObject)refs["Destination"]).transform.position}");
        }
        if (RCC_Settings.instance is RCC_Settings rcc)
            s.AppendLine($"controls {rcc.controllerType} accelerometer {rcc.useAccelerometerForSteering} wheel {rcc.useSteeringWheelForSteering}");
        if (refs.GetValueOrDefault("Character") is GameObject walker)
            s.AppendLine($"character at {walker.transform.position} plays {walker.GetComponent<Animation>().clip}");
        // Keys come out in SortedDictionary order under the default string comparer, for example
        // "Cash=200 level=1 LevelPassed=1".
        s.AppendLine("prefs " + string.Join(" ", PlayerPrefs.ints.Select(p => p.Key + "=" + p.Value)));
        return s.ToString();
    }

    /// <summary>
    /// Every registered name matches a script field that Wire fills, so renaming an object breaks
    /// its wiring without any error.
    /// </summary>
    void BuildMenu()
    {
        Begin();
        var menu = Obj("MainMenu");
        menu.AddComponent<MainMenu>();
        refs["LevelSelection"] = menu.AddComponent<LevelSelection>();
        // One source under both names, since scripts spell the field either way.
        refs["buttonSound"] = refs["ButtonSound"] = menu.AddComponent<AudioSource>();
        Panel("panel_MainMenu", true);
        foreach (var name in new[] { "panel_LevelSelection", "panel_VehicleSelection", "panel_Quit", "panel_Settings", "Panel_loading" }) Panel(name);
        banners = Slots("AdsLevelSelection", "panel_LevelSelection", 3);
        Slots("AdsVehicleSelection", "panel_VehicleSelection", 3);
        Slots("AdsSetting", "panel_Settings", 3);
        Slots("AdsSettingBanner", "panel_Settings", 3);
        Slots("AdsQuite", "panel_Quit", 3);
        Sliders("panel_Settings");
        // Two pages of five level tiles; each tile's Lock lies on top of it.
        panels.Add(Obj("ButtonLevelDown", "panel_LevelSelection"));
        // The second page starts inactive; both pages go into panels so the digest shows which one
        // is up.
        panels.Add(Obj("ButtonLevelUp", "panel_LevelSelection", false));
        var tiles = new Button[10];
        var locks = new Button[10];
        for (int i = 0; i < 10; i++)
        {
            tiles[i] = Add<Button>("Level" + (i + 1), i < 5 ? "ButtonLevelDown" : "ButtonLevelUp");
            // Every tile starts closed; the menu scripts decide which to open.
            tiles[i].interactable = false;
            locks[i] = Add<Button>("Lock" + (i + 1), "Level" + (i + 1));
            locks[i].gameObject.AddComponent<Image>();
        }
        refs["levelButtons"] = tiles;
        refs["Lock"] = locks;
        Add<Button>("btn_Up", "panel_LevelSelection").gameObject.AddComponent<Image>();
        var down = Add<Button>("btn_Down", "panel_LevelSelection");
        // Both the button and its image start off in a single assignment.
        down.interactable = down.gameObject.AddComponent<Image>().enabled = false;
        var locked = Add<Text>("LevelLocked", "panel_LevelSelection");
        locked.text = "Level Locked";
        // Hidden until a script enables it, so the digest shows the text only then.
        locked.enabled = false;
        Add<Text>("totalCash", "panel_LevelSelection");
        // Wire runs last so every name exists, and before the scene's Awake calls, which LoadScene
        // makes after this returns.
        Wire();
    }

    void BuildLevel()
    {
        // A level tile's load runs this at the end of that frame, replacing the menu's names.
        Begin();
        var canvas = Obj("RCCCanvas");
        canvas.AddComponent<GameStates>();
        canvas.AddComponent<RCC_DashboardInputs>();
        refs["buttonSound"] = canvas.AddComponent<AudioSource>();
        Obj("RCCCamera").AddComponent<RCC_Camera>();
        Obj("GamePlay").AddComponent<GamePlay>();
        foreach (var name in new[] { "panel_LevelFail", "panel_LevelComplete", "panel_Pause", "panel_Settings", "panel_Loading", "Cam_Sparkles" }) Panel(name);
        banners = Slots("AdsPause", "panel_Pause", 6);
        Slots("AdsComplete", "panel_LevelComplete", 6);
        Slots("AdsFail", "panel_LevelFail", 6);
        Slots("AdsSetting", "panel_Settings", 6);
        Sliders("panel_Settings");
        foreach (var (parent, names) in new[] { ("RCCCanvas", "timer TimeGP GPcurrentLevel coinText cashText"), ("panel_Pause", "totalCoinsPause Pause_Distance"),
            ("panel_LevelComplete", "totalCoinsComp LevelComplete_Distance TimeLC LCcurrentLevel"), ("panel_LevelFail", "totalCoinsFail Failed_Distance TimeLF LFcurrentLevel") })
            foreach (var name in names.Split(' ')) Add<Text>(name, parent);
        // Level n starts at the n-th start point and ends at the n-th destination point.
        refs["PlayerPos"] = refs["startPosition"] = Points("StartPoint", i => new Vector3(0, 0, 100 * i));
        // Points are numbered from 1: level 1 starts at (0, 0, 100) and ends at (100, 0, 500), and
        // level 2 starts at (0, 0, 200).
        refs["DestinationPoint"] = Points("DestinationPoint", i => new Vector3(100 * i, 0, 500));
        Obj("Destination");
        Add<AudioSource>("coin");
        var cars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Cars start inactive.
            cars[i] = Obj("Car" + (i + 1), null, false);
            cars[i].AddComponent<RCC_CarControllerV3>();
            cars[i].AddComponent<Rigidbody>();
            cars[i].AddComponent<PlayerScript>();
            // Disabled, so the digest reports the wheel camera "off" until it is turned on.
            Add<Animator>("Wheel Camera", cars[i].name).enabled = false;
        }
        // The same array under both field names the scripts use.
        refs["playerVehicle"] = refs["Player"] = cars;
        var walker = Obj("Character");
        walker.transform.position = new Vector3(-10, 0, 0);
        walker.AddComponent<Animation>();
        // Its walking speed.
        walker.AddComponent<CharacterScript>().speed = 0.05f;
        Obj("TargetOut").transform.position = new Vector3(-10, 0, 20);
        Wire();
    }

    void Begin()
    {
        refs = new Dictionary<string, object>();
        panels = new List<GameObject>();
    }

    GameObject Obj(string name, string parent = null, bool active = true)
    {
        // A parent may be registered as a component by Add, so its object is taken; a name not yet
        // registered throws.
        var g = new GameObject(name, parent == null ? null : refs[parent] as GameObject ?? ((Component)refs[parent]).gameObject);
        // Inside a scene builder this wakes nothing, because AwakeAll returns while a scene loads.
        g.SetActive(active);
        refs[name] = g;
        return g;
    }

    T Add<T>(string name, string parent = null) where T : Component, new()
    {
        var c = Obj(name, parent).AddComponent<T>();
        refs[name] = c;
        return c;
    }

    void Panel(string name, bool active = false) => panels.Add(Obj(name, null, active));

    /// <summary>
    /// Slots are named from 0, for example AdsPause0 to AdsPause5, and the array is stored under
    /// the bare name.
    /// </summary>
    GameObject[] Slots(string name, string parent, int count) => (GameObject[])(refs[name] = Enumerable.Range(0, count).Select(i => Obj(name + i, parent)).ToArray());

    void Sliders(string parent)
    {
        Add<Slider>("Slider_Music", parent).value = 1;
        Add<Slider>("Slider_Sound", parent).value = 1;
    }

    /// <summary>
    /// Ten points named name1 to name10, one for each level.
    /// </summary>
    GameObject[] Points(string name, Func<int, Vector3> at) => Enumerable.Range(1, 10).Select(i =>
    {
        var point = Obj(name + i);
        point.transform.position = at(i);
        return point;
    }).ToArray();

    // As a scene file does: each public field of a script gets the scene's object of that name.
    void Wire()
    {
        // A field is set only if the registered value fits its type; a GameObject field named
        // after something built with Add finds a component there and is left as it was.
        foreach (var script in Engine.Behaviours())
            foreach (var field in script.GetType().GetFields())
                if (refs.TryGetValue(field.Name, out var value) && field.FieldType.IsInstanceOfType(value)) field.SetValue(script, value);
    }
}
