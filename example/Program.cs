/*
 * Builds a scene by hand and then runs the engine one frame at a time from text commands read from
 * standard input. The scene holds the player with its camera, particle systems, panels and two
 * stage objects, plus tagged trigger objects. Main builds the scene and runs one frame, so that
 * the Start methods set AudioManager.instance and GameButtonHandler.instance before any command
 * reads them. Each command then sets the frame's input or hands a collider to the player's trigger
 * handler, runs at least one frame and prints a status line. BuildScene returns the same player
 * that Run reads from the static field, so tests can drive the scene through Run as well.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scene that the editor would hold, then runs frames and reads
/// typed commands, one a line.
/// </summary>
public static class Program
{
    static PlayerFunction player;

    public static void Main()
    {
        // The first frame runs every Start before the first command, because Run reads
        // GameButtonHandler.instance when it prints.
        BuildScene();
        Engine.Frame();
        string line;
        // Reading stops at end of input as well as at "quit".
        while ((line = Console.ReadLine()) != null && line != "quit")
        {
            Run(line);
        }
    }

    public static PlayerFunction BuildScene()
    {
        // Reset empties the scene and the scripts' static fields, so a second build, as each test
        // does, starts from nothing.
        Engine.Reset();
        new GameObject("GameButtonHandler").AddComponent<GameButtonHandler>();
        GameObject audio = new GameObject("AudioManager");
        audio.AddComponent<AudioSource>();
        AudioManager manager = audio.AddComponent<AudioManager>();
        // Every public AudioClip field gets a clip named after that field, so a played sound
        // prints as "sound: jump", "sound: coin" and so on.
        foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(manager, new AudioClip { name = field.Name });
        }
        new GameObject("Screenshot").AddComponent<Screenshot>();

        GameObject body = new GameObject("Player");
        body.transform.position = new Vector3(0, 1.5f, 0);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        player = body.AddComponent<PlayerFunction>();
        player.ScoreText = new GameObject("ScoreText").AddComponent<Text>();
        player.Kamera = new GameObject("Camera");
        player.Kamera.transform.position = new Vector3(0, 0, -15);
        player.Particles = new GameObject("Particles").AddComponent<ParticleSystem>();
        player.Particlescoin = new GameObject("Particlescoin").AddComponent<ParticleSystem>();
        player.Particlesparrot = new GameObject("Particlesparrot").AddComponent<ParticleSystem>();
        player.PanelContinue = new GameObject("PanelContinue") { activeSelf = false };
        player.PanelGameover = new GameObject("PanelGameover") { activeSelf = false };
        player.stages = new[] { new GameObject("Stage1"), new GameObject("Stage2") };

        // Each Touchable gets a tag from Constants and a BoxCollider2D, which the touch command
        // looks up as a Collider2D.
        Touchable("Wheel", Constants.WHEEL, 0, 0).AddComponent<WheelRotation>();
        Touchable("Coin1", Constants.COIN, 2, 3);
        Touchable("Coin2", Constants.COIN, 4, 3);
        Touchable("Treasure", Constants.TREASURE, 6, 4);
        // Rotate turns about the cannon's own position, so only its rotation changes, to 30
        // degrees.
        Touchable("Canon", Constants.CANON, 10, 0).transform.Rotate(new Vector3(0, 0, 30));
        Touchable("DeathZone", Constants.DEATHZONE, 0, -20);
        Touchable("NewLevel1", Constants.NEWLEVEL, 30, 0);
        Touchable("NewLevel2", Constants.NEWLEVEL, 90, 0);
        return player;
    }

    static GameObject Touchable(string name, string tag, float x, float y)
    {
        GameObject thing = new GameObject(name) { tag = tag };
        thing.transform.position = new Vector3(x, y, 0);
        thing.AddComponent<BoxCollider2D>();
        return thing;
    }

    /// <summary>Runs one command, at least one frame, then prints the status line.</summary>
    public static void Run(string line)
    {
        // "frames 60" splits into "frames" and "60"; "tap" gives one word and an empty argument.
        string[] words = line.Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        int frames = 1;
        switch (words[0])
        {
            case "tap":
                Input.tap = true;
                break;
            case "tapui":
                Input.tap = Input.overUI = true;
                break;
            case "key":
                Input.keys.Add(argument);
                break;
            // If the number does not parse, TryParse sets frames to 0 and the default case reports
            // the line, yet the do-while below still runs one frame.
            case "frames" when int.TryParse(argument, out frames):
                break;
            case "touch":
                // Only what is still in the scene with its collider enabled can be touched.
                Collider2D collider = Engine.scene.Find(g => g.name == argument)?.GetComponent<Collider2D>();
                if (collider != null && collider.enabled)
                {
                    player.OnTriggerEnter2D(collider);
                }
                else
                {
                    Console.WriteLine("nothing to touch: " + argument);
                }
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        // The loop runs at least once, so "frames 0" and every other command also advance one
        // frame.
        do
        {
            Engine.Frame();
        }
        while (--frames > 0);

        Transform body = player.transform;
        // An unparented player prints "-", and a stage slot that is null prints as an empty entry.
        Console.WriteLine($"player {body.position} velocity {(Vector3)player.rig.velocity} on {body.parent?.gameObject.name ?? "-"}"
            + $" | score {player.ScoreText.text} | {GameButtonHandler.instance.gameState} speed {GameButtonHandler.instance.speed}"
            + $" | camera {player.Kamera.transform.position} | continue {player.PanelContinue.activeSelf}"
            + $" gameover {player.PanelGameover.activeSelf} | stages at x {string.Join(" ", player.arrayonscene.Select(s => s?.transform.position.x))}");
    }
}
