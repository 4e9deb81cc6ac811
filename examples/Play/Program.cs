// The host's part of the Unity player for the scripts of src/: builds GameScene or Demo in code, with the objects
// that the scripts look up and their inspector values, runs the frame loop of the engine stand-in and turns typed
// lines into the player's input. The art is blank: sprites are names in one collection, clips are names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Play
{
    /// <summary>
    /// Maps an object name to the control method that a click on that object calls before OnMouseUp
    /// is sent. It is cleared on each Load, so no entry outlives its scene.
    /// </summary>
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();
    /// <summary>
    /// Built once and shared by every sprite, so a spriteId names the same picture in every object
    /// of every scene.
    /// </summary>
    static readonly string[] collection = Collection();
    static GameObject background;
    static EasySDK sdk;

    /// <summary>
    /// The first argument picks the scene, GameScene by default. An unknown name exits with 1;
    /// otherwise lines are read until input ends or a line quits, and then the exit code is 0.
    /// </summary>
    public static int Main(string[] args)
    {
        if (!Load(args.Length > 0 ? args[0] : "GameScene")) return 1;
        string line;
        while ((line = Console.ReadLine()) != null && Do(line)) { }
        return 0;
    }

    /// <summary>
    /// For each level n from 1 to 11 the order is the whole picture levelN, then its pieces levelN
    /// (1) to levelN (25), then Up and Down for levels 1 to 6 only. So level1 is id 0, level1 (25)
    /// is 25, level1Down is 27 and level2 is 28, 298 names in all.
    /// </summary>
    static string[] Collection()
    {
        var names = new List<string>();
        for (int n = 1; n <= 11; n++)
        {
            names.Add("level" + n);
            for (int i = 1; i <= 25; i++) names.Add(string.Format("level{0} ({1})", n, i));
            if (n <= 6) names.AddRange(new[] { "level" + n + "Up", "level" + n + "Down" });
        }
        return names.ToArray();
    }

    // Loads a scene and runs its first frame.
    public static bool Load(string scene)
    {
        // Checked before Engine.Load, so a bad name leaves the running scene as it was.
        if (scene != "GameScene" && scene != "Demo")
        {
            Console.WriteLine("no scene " + scene + ": GameScene or Demo");
            return false;
        }
        Engine.Load(scene);
        buttons.Clear();
        background = null;
        // AddComponent runs Awake at once, so any Awake of EasySDK runs before shareimg is set and
        // before any scene component exists.
        sdk = new GameObject("EasySDK").AddComponent<EasySDK>();
        sdk.shareimg = new Texture2D(64, 64);
        if (scene == "Demo") sdk.gameObject.AddComponent<Demo>();
        else GameScene();
        // The first frame runs Start, Update and OnGUI, so GUI.drawn already lists the drawn
        // buttons before the first typed line.
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// A name that is unknown or null gives IndexOf -1, which is clamped to 0, so such a sprite
    /// starts on level1.
    /// </summary>
    static GameObject Sprite(string name, Transform parent, string shows)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        var sprite = go.AddComponent<tk2dSprite>();
        sprite.collection = collection;
        sprite.spriteId = Math.Max(0, sprite.GetSpriteIdByName(shows));
        return go;
    }

    static void GameScene()
    {
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<tk2dCamera>().resolutionOverride = new[] { new tk2dCameraResolutionOverride() };
        cam.AddComponent<CameraController>();

        // One empty object is the sprite field of both controls. Click and Show read its
        // activeSelf to tell the carousel from the puzzle.
        background = new GameObject("background");
        var select = new GameObject("LevelSelect");
        var control = select.AddComponent<LevelSelectControl>();
        control.bgMusic = new AudioClip { name = "bgMusic" };
        control.ClickMusic = new AudioClip { name = "ClickMusic" };
        control.sprite = background;
        string[] shows = { "level11", "level1", "level2" };
        for (int i = 0; i < 3; i++)
        {
            var slot = Sprite("levelSelect" + (i + 1), select.transform, shows[i]);
            // x is 12.8 times (i - 1), giving -12.8, 0 and 12.8, so the middle slot levelSelect2
            // starts on level1.
            slot.transform.position = new Vector3(12.8f * (i - 1), 0, -0.11f);
            buttons[slot.name] = control.Open;
        }
        foreach (var name in new[] { "leftbutton", "rightbutton", "title" }) new GameObject(name).transform.parent = select.transform;
        buttons["title"] = control.choose;
        buttons["leftbutton"] = control.LeftButtonDown;
        buttons["rightbutton"] = control.RightButtonDown;

        var board = new GameObject("Pingtu");
        board.AddComponent<PingtuControl>().sprite = background;
        foreach (var name in new[] { "Up", "Down" }) Sprite(name, board.transform, null).AddComponent<MeshRenderer>();
        // Names are row-major: i 0 is button11, i 7 is button23 and i 24 is button55.
        for (int i = 0; i < 25; i++) Sprite(string.Format("button{0}{1}", i / 5 + 1, i % 5 + 1), board.transform, null).AddComponent<PingtuButtonControl>();
    }

    // Runs one typed line; false when the program ends.
    public static bool Do(string line)
    {
        // Words that are not numbers parse to NaN, so the when guards below reject them and the
        // line falls to default as unknown.
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        var rest = string.Join(" ", words.Skip(1));
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
        KeyCode key;
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                Click(rest);
                break;
            // Presses at the first point in one frame and releases at the second in the next;
            // Frame clears each flag after its frame.
            case "drag" when numbers.Length == 4 && !numbers.Any(float.IsNaN):
                Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                Input.mouseDown = true;
                Engine.Frame();
                Input.mousePosition = new Vector3(numbers[2], numbers[3], 0);
                Input.mouseUp = true;
                Engine.Frame();
                break;
            case "key" when Enum.TryParse(rest, out key):
                Input.keyDown = key;
                Engine.Frame();
                Input.keyUp = key;
                Engine.Frame();
                break;
            case "wait" when numbers.Length == 1 && numbers[0] >= 0:
                // Seconds become frames of 0.02: wait 0.2 runs 10 frames and wait 1.1 runs 55. A
                // quit from a script stops the loop early.
                for (int i = (int)Math.Round(numbers[0] / Engine.frameTime); i > 0 && !Engine.quitting; i--) Engine.Frame();
                break;
            case "pause":
            case "resume":
                // Sent straight to each enabled behaviour of the active objects, with true for
                // pause; no frame runs.
                Engine.Send("OnApplicationPause", words[0] == "pause");
                break;
            case "quit":
                Application.Quit();
                break;
            case "config" when words.Length == 2:
                sdk.SSWSdkConfig(words[1]);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown line: " + line);
                break;
        }
        // Any line can end the run, including a key line whose handler calls Application.Quit.
        // OnApplicationQuit then goes out once, and false stops the loop in Main.
        if (!Engine.quitting) return true;
        Engine.Send("OnApplicationQuit");
        return false;
    }

    // A tap on an active object that shows, or on a GUI button; the tiles lie under the background while it shows.
    static void Click(string name)
    {
        var go = GameObject.Find(name);
        var covered = go != null && go.GetComponent<PingtuButtonControl>() != null && background.activeSelf;
        // An x scale of 0 marks a hidden object here. The mapped method runs before OnMouseUp
        // reaches the object's behaviours.
        if (go != null && go.transform.localScale.x != 0 && !covered)
        {
            Action press;
            if (buttons.TryGetValue(name, out press)) press();
            go.SendMessage("OnMouseUp");
        }
        else if (GUI.drawn.Contains(name)) GUI.clicked = name;
        else
        {
            // Neither an active object nor a label drawn in the last frame matched, so no frame
            // runs.
            Console.WriteLine("nothing to click: " + name);
            return;
        }
        // One frame follows either kind of click. A label put in GUI.clicked is answered by
        // GUI.Button during this frame's OnGUI, then cleared.
        Engine.Frame();
    }

    static string Shows(GameObject go)
    {
        var sprite = go.GetComponent<tk2dSprite>().CurrentSprite;
        return sprite == null ? "-" : sprite.name;
    }

    static string Shown(bool shown) { return shown ? "shown" : "hidden"; }

    static void Show()
    {
        if (GUI.drawn.Count > 0) Console.WriteLine("buttons: " + string.Join(", ", GUI.drawn));
        if (background == null) return;
        Console.WriteLine("title: " + Shown(GameObject.Find("title").transform.localScale.x > 0));
        // Sorted by x so the names read left to right as the carousel turns; the first slot's x
        // scale stands for all three.
        var slots = Enumerable.Range(1, 3).Select(i => GameObject.Find("levelSelect" + i)).OrderBy(g => g.transform.position.x).ToList();
        Console.WriteLine("levels: " + string.Join(" ", slots.Select(Shows)) + " (" + Shown(slots[0].transform.localScale.x > 0)
            + "); arrows: " + Shown(GameObject.Find("leftbutton") != null));
        // The puzzle report appears only while the background is inactive.
        if (!background.activeSelf)
        {
            foreach (var name in new[] { "Up", "Down" })
            {
                var go = GameObject.Find(name);
                Console.WriteLine(name + ": " + Shows(go) + " (" + Shown(go.GetComponent<MeshRenderer>().enabled) + ")");
            }
            for (int row = 1; row <= 5; row++)
                Console.WriteLine(string.Concat(Enumerable.Range(1, 5).Select(col =>
                {
                    var tile = GameObject.Find(string.Format("button{0}{1}", row, col));
                    // The text between the parentheses is the piece number: level3 (14) gives 14.
                    // A tile scaled below 1 is printed in brackets.
                    var piece = Shows(tile).Split('(', ')')[1];
                    return tile.transform.localScale.x < 1 ? string.Format(" [{0,2}]", piece) : string.Format("  {0,2} ", piece);
                })));
        }
        var music = GameObject.Find("BackgroundMusicController").GetComponent<AudioSource>();
        var effects = GameObject.Find("AudioController");
        Console.WriteLine("music: " + music.clip + " at " + music.volume
            + "; effects: " + (effects == null ? "none yet" : "at " + effects.GetComponent<AudioSource>().volume));
    }
}
