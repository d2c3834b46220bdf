// The example start: does the engine's part for the scripts in src/.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Builds a fresh scene and returns its Game. Every component is attached through AddComponent,
    /// which sends Awake at once, so the Game's Awake runs before the fields below are set; they
    /// are first readable in Start, on the first Engine.Frame.
    /// </summary>
    public static Game BuildScene()
    {
        // GameObject's constructor adds each object to the scene, so without this a second build
        // (each test calls this) would keep the earlier objects running every frame.
        Engine.scene.Clear();
        var game = new GameObject().AddComponent<Game>();
        game.textSum = NewText();
        game.textNum = NewText();
        // One text per face value: Show prints the text at index i as face i + 1.
        game.dicetexts = Enumerable.Range(0, 6).Select(i => NewText()).ToArray();
        game.lockImgOn = new GameObject();
        game.lockImgOff = new GameObject();
        game.fieldBut = NewButton();
        // The field's locked tint.
        game.fieldBut.gameObject.AddComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        game.plusBut = NewButton();
        game.minusBut = NewButton();
        game.lockBut = NewButton();
        // The die prefab, kept out of the running scene.
        var die = new GameObject();
        // The constructor has just put it in the scene; removing it keeps Engine.Frame from
        // sending Start and Update to the prefab's Dice, while copies from Instantiate join the
        // scene through their own constructor.
        Engine.scene.Remove(die);
        die.AddComponent<Rigidbody>();
        // Red then white; Show prints materials[0], and MeshRenderer.Copy gives every copy new
        // materials, so tinting one die leaves the others alone.
        die.AddComponent<MeshRenderer>().materials = new[] { new Material { color = new Color(1, 0, 0) }, new Material { color = new Color(1, 1, 1) } };
        die.AddComponent<Dice>();
        game.prefs = new[] { die };
        // Walls join the scene in this order, which the wall test relies on when it reads walls[0]
        // to walls[4].
        foreach (int wall in new[] { 0, 1, 2, 3, -1 })
            new GameObject().AddComponent<Wall>().wall = wall;
        return game;
    }

    static Text NewText() => new GameObject().AddComponent<Text>();

    static Button NewButton() => new GameObject().AddComponent<Button>();

    /// <summary>
    /// An optional first argument must be a RuntimePlatform name, since Enum.Parse throws on any
    /// other; input is read until it ends.
    /// </summary>
    static void Main(string[] args)
    {
        if (args.Length > 0)
            Application.platform = Enum.Parse<RuntimePlatform>(args[0]);
        var game = BuildScene();
        Console.WriteLine("Screen.sleepTimeout: " + Screen.sleepTimeout);
        // The first frame sends Start to every behaviour; Show then runs two more.
        Engine.Frame();
        Show(game);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A word that is not a number becomes -1, so it fails the guards below and falls to
            // the help text.
            var numbers = words.Skip(1).Select(word => int.TryParse(word, out int n) ? n : -1).ToArray();
            switch (words.FirstOrDefault())
            {
                case "tap": game.fieldBut.Tap(); break;
                case "plus": game.plusBut.Tap(); break;
                case "minus": game.minusBut.Tap(); break;
                case "lock": game.lockBut.Tap(); break;
                // N is 1-based, so "hold 1" holds objs[0]; any other N falls to the help text.
                case "hold" when numbers.Length == 1 && numbers[0] >= 1 && numbers[0] <= game.objs.Count:
                    game.objs[numbers[0] - 1].SendMessage("OnMouseDown");
                    break;
                case "shake":
                    // Set for one frame only and then cleared, so later frames do not see the
                    // shake.
                    Input.acceleration = new Vector3(1, 1, 1);
                    Engine.Frame();
                    Input.acceleration = default;
                    break;
                case "screen" when numbers.Length == 3 && numbers.Min() >= 0:
                    (Screen.width, Screen.height, Screen.dpi) = (numbers[0], numbers[1], numbers[2]);
                    Engine.Frame();
                    foreach (var wall in Engine.scene.Select(obj => obj.GetComponent<Wall>()).Where(wall => wall != null))
                        Console.WriteLine($"wall {wall.wall}: position {wall.transform.localPosition}, scale {wall.transform.localScale}");
                    // Skips Show, so only the walls are printed.
                    continue;
                default:
                    Console.WriteLine("commands: tap, plus, minus, lock, hold N, shake, screen W H DPI");
                    continue;
            }
            Show(game);
        }
    }

    // Two frames: the dice read their faces, then the table its score.
    static void Show(Game game)
    {
        Engine.Frame();
        Engine.Frame();
        Console.WriteLine($"sum {game.textSum.text}, dice {game.textNum.text}, lock {(game.lockImgOn.activeSelf ? "on" : "off")}");
        // For example, "1 x 2" is the text for face 1.
        Console.WriteLine("faces: " + string.Join(", ", game.dicetexts.Select((text, i) => $"{i + 1} {text.text}")));
        foreach (var die in game.objs)
            Console.WriteLine($"die {game.objs.IndexOf(die) + 1}: face {die.GetComponent<Dice>().number}, "
                + $"scale {die.transform.localScale.x:F2}, colour {die.GetComponent<MeshRenderer>().materials[0].color}");
    }
}
