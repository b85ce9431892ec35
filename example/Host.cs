// The example host, in place of Unity's scene file and player: it builds the game's scene in code,
// loads it on the engine stand-in and runs typed commands, each a frame or more of the loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the example's scene in code and drives it from typed commands. The constructor creates a
/// camera, a "Game" object that carries the game's components, and placeholder sprite renderers for
/// the game view, the menu view and the team chooser, then passes them all to Engine.Load. Run
/// turns each command into touches, key presses, a puck move or a wait, and then advances the
/// engine one frame at a time. A touch is placed at the screen point of a named active object, and
/// the fingers map remembers which finger pressed each name so that a later release ends that same
/// touch.
/// </summary>
public class Host
{
    /// <summary>
    /// The puck's transform is kept so the "puck" command can move it directly.
    /// </summary>
    private readonly Transform puck;
    /// <summary>
    /// Maps a pressed object's name to its current finger id; pressing the same name again
    /// overwrites the entry, so "up" ends only the latest finger.
    /// </summary>
    private readonly Dictionary<string, int> fingers = new Dictionary<string, int>();
    /// <summary>
    /// Rises with every press and is never reused, so each touch gets its own id.
    /// </summary>
    private int nextFinger;

    /// <summary>
    /// Builds and loads the scene; the first frame is the caller's.
    /// </summary>
    public Host(int width, int height)
    {
        // This is set first because the camera's point conversions and Show read Screen.
        Screen.SetResolution(width, height, false);
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        // At y 15 with the default half-height of 5, the camera starts framed on the menu view.
        camera.transform.position = new Vector3(0, 15, -10);
        var music = camera.AddComponent<AudioSource>();

        var game = new GameObject("Game");
        var controls = game.AddComponent<Controls>();
        game.AddComponent<Input0P>();
        game.AddComponent<Input1P>();
        game.AddComponent<Input2P>();
        var mainMenu = game.AddComponent<InputMainMenu>();
        game.AddComponent<InputGameMenu>();
        var sprites = game.AddComponent<SpriteMaster>();
        var sounds = game.AddComponent<SoundMaster>();
        game.AddComponent<AdMob>().interstitialAdUnitId = "interstitial";
        controls.paid = false;
        controls.teamAmount = 18;
        controls.wcOpponents = new int[3];
        sounds.sound = Named<AudioClip>("sound", 18);
        sounds.song = Named<AudioClip>("song", 2);
        // The clip is assigned before Engine.Load, since an AudioSource plays only if it already
        // has a clip when it wakes.
        music.clip = sounds.song[0];

        // The game view, around (0, 1.4); P1 plays on the right.
        Button("MenuBtn", 0, 5.6f, null);
        // In each pair, index 0 is P1 (positive x) and index 1 is P2.
        sprites.button = new[] { Button("P1Btn", 5.5f, -2.3f, null), Button("P2Btn", -5.5f, -2.3f, null) };
        sprites.actionText = Add("ActionText", 0, 3.5f, null);
        sprites.score = new[] { Add("P1Score", 1.5f, 5.6f, null), Add("P2Score", -1.5f, 5.6f, null) };
        sprites.flag = new[] { Add("P1Flag", 3, 5.6f, null), Add("P2Flag", -3, 5.6f, null) };
        var panel = Add("GameMenu", 0, 4.4f, null).transform;
        Button("ResumeBtn", -2, 4.4f, panel);
        Button("RematchBtn", 0, 4.4f, panel);
        Button("QuitGameBtn", 2, 4.4f, panel);
        panel = Add("GameOver", 0, 2, null).transform;
        Add("WinnerName", 0, 2.5f, Add("GOTitle", 0, 3.5f, panel).transform);
        Button("RematchBtnGO", -1.2f, -1.2f, panel);
        Button("QuitGameBtnGO", 1.2f, -1.2f, panel);
        puck = Add("Puck", 0, 3.5f, null).transform;
        // With a Rigidbody2D, the physics step moves the puck and gravity drops it to the ice at y
        // 0.
        puck.gameObject.AddComponent<Rigidbody2D>();
        sprites.fBody = new[] { Player("P1FwdBody", 1.5f, 0), Player("P2FwdBody", -1.5f, 0) };
        sprites.fArm = new[] { Player("P1FwdArm", 1.566f, 1.366f), Player("P2FwdArm", -1.566f, 1.366f) };
        sprites.gBody = new[] { Player("P1GoalieBody", 3.5f, 0), Player("P2GoalieBody", -3.5f, 0) };
        sprites.gArm = new[] { Player("P1GoalieArm", 3.566f, 1.255f), Player("P2GoalieArm", -3.566f, 1.255f) };

        // The menu view, around (0, 15).
        panel = Add("MainMenu", 0, 15, null).transform;
        foreach (var name in new[] { "StartGameBtn 0 11.2", "P1TeamBtn 3.5 12.8", "P2TeamBtn -3.5 12.8", "0P -1.2 17.8",
            "1P 0 17.8", "2P 1.2 17.8", "NormalBtn -0.6 16.4", "KOTHBtn 0.6 16.4", "MenuQuitBtn -5.5 19.2",
            "Facebook 4.3 19.2", "Twitter 5.5 19.2" })
        {
            var part = name.Split(' ');
            // Each entry reads "name x y"; parsing with the invariant culture keeps '.' as the
            // decimal point under any locale.
            Button(part[0], float.Parse(part[1], CultureInfo.InvariantCulture), float.Parse(part[2], CultureInfo.InvariantCulture), panel);
        }
        Add("PCSelected", 0, 17.8f, panel);
        Add("GMSelected", -0.6f, 16.4f, panel);
        Add("OpponentUnknown", -3.5f, 15.5f, panel);
        sprites.menuBody = new[] { Add("P1MenuBody", 3.5f, 13.9f, panel), Add("P2MenuBody", -3.5f, 13.9f, panel) };
        sprites.menuArm = new[] { Add("P1MenuArm", 3.566f, 15.266f, panel), Add("P2MenuArm", -3.566f, 15.266f, panel) };
        sprites.menuFlag = new[] { Add("P1MenuFlag", 3.5f, 16.6f, panel), Add("P2MenuFlag", -3.5f, 16.6f, panel) };
        sprites.menuName = new[] { Add("P1MenuName", 3.5f, 17.6f, panel), Add("P2MenuName", -3.5f, 17.6f, panel) };

        // The team chooser: flags 0 to 9 on the left, the last 8 (locked in the free version) on the right.
        panel = Add("TeamChooser", 0, 15, null).transform;
        sprites.flagSprites = Named<Sprite>("flag", 19);
        // The row uses integer division, so flags pair up: j 3 gives x -(4.9 + 1) = -5.9 and y
        // 17.6 - 1 = 16.6, while j 12 gives x 4.9 on the same row.
        var flags = Enumerable.Range(0, 18).Select(j => Button("Flag" + j, (j < 10 ? -1 : 1) * (4.9f + (j % 2)), 17.6f - (j < 10 ? j : j - 10) / 2, panel)).ToArray();
        for (int j = 0; j < flags.Length; j++)
        {
            // At 0.8, the boxes of neighbouring flags, which sit 1 apart, never overlap.
            flags[j].GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            flags[j].sprite = sprites.flagSprites[j];
        }
        mainMenu.tcFlag = flags.Select(f => f.transform).ToArray();
        // Skip(10) takes flags 10 to 17, the eight in the right-hand column.
        sprites.lockedFlag = flags.Skip(10).ToArray();

        panel = Add("PlzBuy", 0, 15, null).transform;
        Button("AcceptBtn", 0, 14.6f, panel);
        panel = Add("ReallyQuit", 0, 15, null).transform;
        Button("YesQuit", -1.5f, 14.6f, panel);
        Button("DontQuit", 1.5f, 14.6f, panel);

        sprites.buttonSprites = Named<Sprite>("button", 4);
        sprites.scoreSprites = Named<Sprite>("score", 6);
        sprites.fBodySprites = Named<Sprite>("fBody", 18);
        sprites.fArmSprites = Named<Sprite>("fArm", 18);
        sprites.gBodySprites = Named<Sprite>("gBody", 18);
        sprites.gArmSprites = Named<Sprite>("gArm", 18);
        sprites.actionTextSprites = Named<Sprite>("actionText", 11);
        sprites.nameSprites = Named<Sprite>("name", 18);
        // The previews show the menu's starting teams, 0 for P1 and 7 for P2.
        sprites.MenuTeamInfoSwitch(0, 0);
        sprites.MenuTeamInfoSwitch(1, 7);

        // This must come last: Load moves every object made so far into the scene and wakes them
        // all.
        Engine.Load();
    }

    private static T[] Named<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        // Each item is a fresh placeholder named with its index, such as "song0" and "song1".
        return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
    }

    /// <summary>
    /// An object that is drawn, with a blank placeholder sprite named after it.
    /// </summary>
    private static SpriteRenderer Add(string name, float x, float y, Transform parent)
    {
        var drawn = new GameObject(name);
        drawn.transform.position = new Vector3(x, y, 0);
        drawn.transform.parent = parent;
        var renderer = drawn.AddComponent<SpriteRenderer>();
        // Naming the sprite after the object lets Show print a readable name until the game
        // assigns a real sprite.
        renderer.sprite = new Sprite { name = name };
        return renderer;
    }

    private static SpriteRenderer Button(string name, float x, float y, Transform parent)
    {
        var button = Add(name, x, y, parent);
        // The collider keeps its default 1 by 1 size, centred on the object.
        button.gameObject.AddComponent<BoxCollider2D>();
        return button;
    }

    /// <summary>
    /// A body, or an arm with its collider. A body's mass keeps its jump on the screen.
    /// </summary>
    private static SpriteRenderer Player(string name, float x, float y)
    {
        var part = Add(name, x, y, null);
        // Only arms get a collider, so a touch can never land on a body.
        var body = part.gameObject.AddComponent<Rigidbody2D>();
        if (name.EndsWith("Arm"))
            part.gameObject.AddComponent<BoxCollider2D>();
        else
            body.mass = 10;
        return part;
    }

    /// <summary>
    /// Runs one command; each runs one frame unless it says otherwise.
    /// </summary>
    public void Run(string line)
    {
        // Repeated spaces are ignored; a missing argument throws IndexOutOfRangeException, which
        // Program reports as a bad command.
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0)
            return;
        int frames = 1;
        switch (word[0])
        {
            case "tap":
                // If the name is unknown, no frame runs.
                if (!Press(word[1]))
                    return;
                // The press frame sees the touch as Began; after Release, the closing frame below
                // sees it as Ended, so a tap takes two frames in all.
                Engine.Frame();
                Release(word[1]);
                break;
            case "down":
                if (!Press(word[1]))
                    return;
                break;
            case "up":
                Release(word[1]);
                break;
            case "keydown":
                Input.PressKey(word[1]);
                break;
            case "keyup":
                Input.ReleaseKey(word[1]);
                break;
            case "wait":
                // Seconds become frames at 60 a second: "wait 0.5" runs 30 frames, and "wait 0"
                // runs none.
                frames = (int)Math.Round(Number(word[1]) * 60);
                break;
            case "puck":
                // This moves the puck instantly; its Rigidbody2D velocity is left as it was.
                puck.position = new Vector3(Number(word[1]), Number(word[2]), 0);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("commands: tap NAME, down NAME, up NAME, keydown K, keyup K, wait SECONDS, puck X Y, show");
                return;
        }
        for (int i = 0; i < frames; i++)
            Engine.Frame();
    }

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// A finger touches the screen over the named active object.
    /// </summary>
    private bool Press(string name)
    {
        var target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("no active object " + name);
            return false;
        }
        fingers[name] = nextFinger;
        // The object's world position becomes a pixel, and the implicit conversion to Vector2
        // drops z.
        Input.BeginTouch(nextFinger++, Camera.main.WorldToScreenPoint(target.transform.position));
        return true;
    }

    private void Release(string name)
    {
        // Releasing a name that was never pressed does nothing.
        if (fingers.Remove(name, out int finger))
            Input.EndTouch(finger);
    }

    /// <summary>
    /// The camera's position, then each enabled sprite renderer of an active object in its view.
    /// </summary>
    private static void Show()
    {
        var camera = Camera.main;
        var centre = camera.transform.position;
        // The half-width follows the aspect ratio: a half-height of 5 at 1280 by 720 gives a
        // half-width of about 8.89.
        float halfHeight = camera.orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera ({0:0.00}, {1:0.00})", centre.x, centre.y));
        foreach (var renderer in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
        {
            var p = renderer.transform.position;
            // Only the object's centre is tested, not its sprite's extent, and points on the
            // view's edge are included.
            if (renderer.enabled && Math.Abs(p.x - centre.x) <= halfWidth && Math.Abs(p.y - centre.y) <= halfHeight)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} ({2:0.00}, {3:0.00}) {4:0}",
                    renderer.gameObject.name, renderer.sprite.name, p.x, p.y, renderer.transform.rotation.eulerAngles.z));
        }
    }
}
