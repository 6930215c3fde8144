// Does the engine's part for MainControl: lays out a small scene in code, in place of a scene
// file, and runs the frame loop from standard input, one line at a time:
//   X Y        the mouse moves to screen pixel (X, Y); one frame
//   X Y click  the same, with the left button pressed on that frame
//   wait S     frames for S seconds, the mouse still
// After each line it prints what the screen and the speakers would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

var scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) continue;
    try { Console.WriteLine(scene.Run(line)); }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("expected: X Y, X Y click or wait S");
    }
}

public class Scene
{
    // A power of two, so that 10 s is exactly 640 frames.
    public const float FrameTime = 1 / 64f;
    // Screen pixel y of each button; all stand at x = 400, so that reaching them only tilts the hand.
    public static readonly Dictionary<string, int> ButtonY = new Dictionary<string, int>
    {
        ["SPast"] = 575, ["SNext"] = 525, ["StartButton"] = 475,
        ["RetryButton"] = 125, ["EPast"] = 75, ["ENext"] = 25,
    };

    public readonly MainControl game = new MainControl();
    readonly List<AudioSource> sounds = new List<AudioSource>();
    static readonly MethodInfo update =
        typeof(MainControl).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);

    public Scene()
    {
        Physics.colliders.Clear();
        // 800 x 600 pixels over 8 x 6 world units: 100 pixels a unit, the centre at the origin.
        Camera.main = new Camera { position = new Vector3(0, 0, -10), pixelWidth = 800, pixelHeight = 600, orthographicSize = 3 };
        Input.mousePosition = new Vector3(400, 300);
        Time.deltaTime = FrameTime;

        MainControl g = game;
        g.isGameStart = true;
        g.CountSet = 10;
        g.EndTime = 3;
        // 10 degrees for each 100 pixels the mouse moves.
        g.HorizonFix = g.VerticalFix = 10;
        g.ChracterPos = Spot("ChracterPos", -3, 0, 5);
        g.EnemyPos = Spot("EnemyPos", 3, 0, 5);
        g.playEnemyPos = Spot("playEnemyPos", 0, 0, 10);
        g.othersPos = Spot("othersPos", 0, -100, 0);
        g.selectShooter = Objects("selectShooter", 2);
        g.selectEnemy = Objects("selectEnemy", 3);
        g.playEnemy = Objects("playEnemy", 3);
        g.HandObj = Spot("Hand", 0, 0, 0);
        // The hand shoots along its negative forward, so it is turned to face the camera.
        g.HandObj.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        g.HandSprite = new SpriteRenderer();
        g.PlayerHand = Sprites("Hand", 2);
        g.playShooter = Enumerable.Range(0, 4).Select(_ => new SpriteRenderer()).ToArray();
        g.Number = Sprites("", 10);
        g.Count1 = new SpriteRenderer();
        g.Count2 = new SpriteRenderer();
        foreach (var button in ButtonY)
        {
            GameObject b = Spot(button.Key, 0, (button.Value - 300) / 100f, 1);
            b.tag = "Button";
            new Collider(b, 0.2f);
            if (button.Key == "RetryButton") g.RetryButton = b;
        }
        g.RetryButton.SetActive(false);
        // One collider set per enemy where the enemy in play stands; at 10 units, a zone 10
        // degrees above or below the centre is 1.76 units off it.
        g.ColliderType = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            g.ColliderType[i] = Spot("Colliders" + i, 0, 0, 10);
            for (int j = 0; j < 3; j++)
            {
                GameObject body = Spot("Body" + (j + 1), 0, 1.76f * (1 - j), 10);
                body.tag = "EnemyBody";
                body.transform.parent = g.ColliderType[i].transform;
                new Collider(body, 0.8f);
            }
        }
        g.EndCameraAni = new Animator();
        g.DoorAni = new Animator();
        g.tempHurt = new Animator();
        g.ShootAni1 = new Animator();
        g.ShootAni2 = new Animator();
        g.EnemyAni = new[] { new Animator(), new Animator(), new Animator() };
        g.ShootSound = Sounds("ShootSound", 2);
        g.UISound = Sounds("UISound", 2);
        g.EN1Sound = Sounds("EN1Sound", 5);
        g.EN2Sound = Sounds("EN2Sound", 5);
        g.EN3Sound = Sounds("EN3Sound", 5);
    }

    static GameObject Spot(string name, float x, float y, float z)
    {
        var spot = new GameObject(name);
        spot.transform.position = new Vector3(x, y, z);
        return spot;
    }

    static GameObject[] Objects(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new GameObject(name + i)).ToArray();

    // Blank placeholders: a sprite here is only a name.
    static Sprite[] Sprites(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    AudioSource[] Sounds(string name, int count)
    {
        AudioSource[] made = Enumerable.Range(0, count).Select(i => new AudioSource { name = name + i }).ToArray();
        sounds.AddRange(made);
        return made;
    }

    // One frame, as the engine runs it: input first, then the script's own Update, found by name.
    public void Frame(float x, float y, bool click)
    {
        Input.mousePosition = new Vector3(x, y);
        Input.leftButtonDown = click;
        update.Invoke(game, null);
        Input.leftButtonDown = false;
    }

    public string Run(string line)
    {
        int[] before = sounds.Select(s => s.starts).ToArray();
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait")
        {
            for (int i = (int)Math.Round(Parse(words[1]) / FrameTime); i > 0; i--)
                Frame(Input.mousePosition.x, Input.mousePosition.y, false);
        }
        else
        {
            Frame(Parse(words[0]), Parse(words[1]), words.Length > 2 && words[2] == "click");
        }
        MainControl g = game;
        Vector3 aim = g.HandObj.transform.rotation.eulerAngles;
        var started = sounds.Select((s, i) => (s.name, count: s.starts - before[i])).Where(s => s.count > 0)
            .Select(s => s.count > 1 ? s.name + "x" + s.count : s.name);
        return $"shooter {Shown(g.selectShooter, g.ChracterPos)} enemy {Shown(g.selectEnemy, g.EnemyPos)}"
            + $" | door {(g.DoorAni.GetBool("isOpen") ? "open" : "shut")}"
            + $" | camera {(g.EndCameraAni.GetBool("isCameraMove") ? "moved" : "back")}"
            + $" | count {g.Count1.sprite?.name ?? "-"}{g.Count2.sprite?.name ?? "-"}"
            + $" | DieStep {string.Join(" ", g.EnemyAni.Select(a => a.GetInteger("DieStep")))}"
            + $" | aim {aim.x:0.#} {aim.y:0.#}"
            + $" | retry {(g.RetryButton.activeSelf ? "shown" : "hidden")}"
            + $" | sounds {(started.Any() ? string.Join(" ", started) : "-")}";
    }

    static float Parse(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    // The index of the object standing at the spot, or - for none.
    public static string Shown(GameObject[] objects, GameObject spot)
    {
        int i = Array.FindIndex(objects, o => o.transform.position == spot.transform.position);
        return i < 0 ? "-" : i.ToString();
    }
}
