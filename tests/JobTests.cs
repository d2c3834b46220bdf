/*
 * Xunit tests that rebuild the scene with Program.BuildScene, drive it with the button taps,
 * OnMouseDown messages and Input values that Program's commands also use, and run Engine.Frame to
 * check throwing, holding, lock mode, dice count and scale, face reading and score, screen sleep
 * and wall placement. The Start helper gives each test a started scene with a chosen number of
 * dice. Screen, Application and Input are static and keep their values from test to test, so each
 * test sets the ones it reads before building.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    /// <summary>
    /// The scene starts with one die, so dice - 1 plus taps follow the first frame; Start(3), for
    /// example, taps twice. The two closing frames let the faces and the score be read.
    /// </summary>
    static Game Start(int dice = 1)
    {
        // A shake left in the static Input by another test would otherwise reach this scene's
        // first frame.
        Input.acceleration = default;
        var game = Program.BuildScene();
        Engine.Frame();
        for (int i = 1; i < dice; i++)
            game.plusBut.Tap();
        Engine.Frame();
        Engine.Frame();
        return game;
    }

    static Vector3 Up(Game game, int die) => game.objs[die].transform.up;

    /// <summary>
    /// Compares only the x scale, to three decimal places.
    /// </summary>
    static void AssertScales(Game game, float scale) => Assert.All(game.objs, die => Assert.Equal(scale, die.transform.localScale.x, 3));

    static Color[] Colours(GameObject die) => die.GetComponent<MeshRenderer>().materials.Select(m => m.color).ToArray();

    [Fact]
    public void StartShowsOneThrownDieWithLockModeOff()
    {
        var game = Start();
        int face = Assert.Single(game.objs).GetComponent<Dice>().number;
        Assert.NotEqual(Vector3.up, Up(game, 0));
        Assert.Equal((false, true, 0.0f, true), (game.lockImgOn.activeSelf, game.lockImgOff.activeSelf, game.fieldBut.GetComponent<Image>().color.a, game.fieldBut.enabled));
        // With one die the count is "1", the sum is the face itself and that face's text is "x 1".
        Assert.Equal($"1 {face} x 1", $"{game.textNum.text} {game.textSum.text} {game.dicetexts[face - 1].text}");
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, SleepTimeout.NeverSleep)]
    [InlineData(RuntimePlatform.IPhonePlayer, SleepTimeout.NeverSleep)]
    [InlineData(RuntimePlatform.LinuxPlayer, 5)]
    public void ScreenNeverSleepsOnlyOnPhones(RuntimePlatform platform, int sleepTimeout)
    {
        // Preset to 5 so the LinuxPlayer case shows the value left untouched.
        Screen.sleepTimeout = 5;
        Application.platform = platform;
        Program.BuildScene();
        Assert.Equal(sleepTimeout, Screen.sleepTimeout);
    }

    [Fact]
    public void TapThrowsFreeDiceAndKeepsHeldOnes()
    {
        var game = Start(2);
        game.lockBut.Tap();
        game.objs[0].SendMessage("OnMouseDown");
        // Lock mode is left before the field tap because in lock mode field taps are ignored.
        game.lockBut.Tap();
        Vector3 held = Up(game, 0), free = Up(game, 1);
        game.fieldBut.Tap();
        Assert.Equal((true, held), (game.objs[0].GetComponent<Rigidbody>().isKinematic, Up(game, 0)));
        Assert.NotEqual(free, Up(game, 1));
    }

    [Fact]
    public void PlusAddsAThrownDieAndShrinksAllToAFloor()
    {
        var game = Start();
        game.plusBut.Tap();
        Assert.NotEqual(Vector3.up, Up(game, 1));
        // Two dice each give 0.9; the loop below taps eleven times, making 13 dice, and the scale
        // stops at 0.4.
        AssertScales(game, 0.9f);
        for (int i = 2; i < 13; i++)
            game.plusBut.Tap();
        AssertScales(game, 0.4f);
    }

    [Fact]
    public void MinusRemovesTheNewestDieButNeverTheLast()
    {
        var game = Start(3);
        var newest = game.objs[2];
        game.minusBut.Tap();
        // The newest die must be gone both from the scene and from game.objs.
        Assert.DoesNotContain(newest, Engine.scene.Concat(game.objs));
        AssertScales(game, 0.9f);
        game.minusBut.Tap();
        game.minusBut.Tap();
        // From two dice, two minus taps still leave one, which stays in the scene.
        Assert.Contains(Assert.Single(game.objs), Engine.scene);
    }

    [Fact]
    public void LockModeTintsTheFieldAndIgnoresTaps()
    {
        var game = Start();
        var up = Up(game, 0);
        var image = game.fieldBut.GetComponent<Image>();
        game.lockBut.Tap();
        game.fieldBut.Tap();
        // In lock mode the field shows the half-transparent tint from BuildScene, and the ignored
        // tap leaves the die's up axis as it was.
        Assert.Equal((true, false, 0.5f, up), (game.lockImgOn.activeSelf, game.lockImgOff.activeSelf, image.color.a, Up(game, 0)));
        game.lockBut.Tap();
        game.fieldBut.Tap();
        Assert.Equal((false, true, 0.0f), (game.lockImgOn.activeSelf, game.lockImgOff.activeSelf, image.color.a));
        Assert.NotEqual(up, Up(game, 0));
    }

    [Fact]
    public void TapOnADieHoldsItOnlyInLockMode()
    {
        var game = Start();
        var die = game.objs[0];
        var colours = Colours(die);
        die.SendMessage("OnMouseDown");
        Assert.Equal(colours, Colours(die));
        game.lockBut.Tap();
        die.SendMessage("OnMouseDown");
        // A second OnMouseDown in lock mode releases the die, bringing back its red and white.
        Assert.All(Colours(die), colour => Assert.Equal(new Color(0.35f, 0.35f, 0.35f), colour));
        die.SendMessage("OnMouseDown");
        Assert.Equal(colours, Colours(die));
    }

    [Fact]
    public void EachDieReadsItsFaceAndTheTextsShowTheScore()
    {
        var game = Start(7);
        // Degrees about x and z from the resting axes.
        var turns = new (float x, float z)[] { (0, 90), (0, -90), (-90, 0), (90, 0), (0, 0), (0, 180), (-90, 0) };
        for (int i = 0; i < turns.Length; i++)
        {
            var die = game.objs[i].transform;
            (die.right, die.up, die.forward) = (Vector3.right, Vector3.up, Vector3.forward);
            game.objs[i].GetComponent<Rigidbody>().AddTorque(new Vector3(turns[i].x, 0, turns[i].z), ForceMode.Impulse);
        }
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(new[] { 1, 6, 2, 5, 3, 4, 2 }, game.objs.Select(die => die.GetComponent<Dice>().number));
        // The faces add to 1 + 6 + 2 + 5 + 3 + 4 + 2 = 23 over seven dice.
        Assert.Equal("23 7", game.textSum.text + " " + game.textNum.text);
        // Face 2 comes up twice, so its text reads "x 2".
        Assert.Equal(new[] { "x 1", "x 2", "x 1", "x 1", "x 1", "x 1" }, game.dicetexts.Select(text => text.text));
    }

    [Fact]
    public void OnlyAShakeOfMoreThanTheThresholdThrows()
    {
        var game = Start();
        var up = Up(game, 0);
        Input.acceleration = new Vector3(0.5f, 0.5f, 0.5f);
        Engine.Frame();
        // A single frame at (0.5, 0.5, 0.5) is too weak to throw; (1, 1, 1.5) is strong enough.
        Assert.Equal(up, Up(game, 0));
        Input.acceleration = new Vector3(1.0f, 1.0f, 1.5f);
        Engine.Frame();
        Assert.NotEqual(up, Up(game, 0));
    }

    [Theory]
    [InlineData(400, "4.20 -4.20 6.30 -6.30")]
    [InlineData(0, "12.30 -12.30 20.70 -20.70")]
    public void WallsStandJustOutsideTheScreen(float dpi, string places)
    {
        (Screen.width, Screen.height, Screen.dpi) = (1080, 1920, dpi);
        // The screen is set before Start so the walls are placed from these values.
        Start();
        var walls = Engine.scene.Where(obj => obj.GetComponent<Wall>() != null).Select(obj => obj.transform).ToArray();
        // Walls come in creation order 0, 1, 2, 3, -1: the first two are read on x, the next two
        // on z, and the last takes the screen size as its scale.
        Assert.Equal(places, $"{walls[0].localPosition.x:F2} {walls[1].localPosition.x:F2} {walls[2].localPosition.z:F2} {walls[3].localPosition.z:F2}");
        Assert.Equal(new Vector3(1080, 1, 1920), walls[4].localScale);
    }
}
