/*
 * Tests the game's scripts through the same scene and command loop that the example program uses.
 * Each test deletes the high-score file, sends console output to a StringWriter and builds a fresh
 * scene. It then runs one frame so the Start methods set the static instances. After that it
 * drives the game with Program.Run and checks the player's body, the score, panels, stages and the
 * printed sound lines.
 */
using System.IO;
using UnityEngine;
using Xunit;

// One class: the engine's state is static, so the tests run one at a time.
public class GameTests
{
    readonly PlayerFunction player;
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        File.Delete("PlayerPrefs.txt");
        System.Console.SetOut(output);
        player = Program.BuildScene();
        Engine.Frame();
    }

    static GameObject Find(string name) => Engine.scene.Find(g => g.name == name);

    [Fact]
    public void TapJumpsAndASecondTapAddsWhileRising()
    {
        Program.Run("touch Wheel");
        float up = player.transform.up.y;
        Program.Run("tap");
        // The tap is handled in Update after that frame's gravity step, so the jump velocity is
        // read unchanged: up × 8.
        Assert.Equal(up * 8, player.rig.velocity.y, 3);
        Assert.Equal("On", player.GetComponent<Animator>().trigger);
        Assert.Contains("sound: jump", output.ToString());
        Program.Run("tap");
        float afterSecond = player.rig.velocity.y;
        // The next frame first subtracts 9.81/60 and then the second tap adds up × 4, which gives
        // up × 12 − 9.81/60; a third tap adds nothing beyond gravity.
        Assert.Equal(up * 12 - 9.81f / 60, afterSecond, 3);
        Program.Run("tap");
        Assert.Equal(afterSecond - 9.81f / 60, player.rig.velocity.y, 3);
    }

    [Fact]
    public void SecondTapWhileFallingStopsThenPushes300()
    {
        // "mouse0" makes GetMouseButtonDown(0) true without a touch, so this counts as the first
        // click.
        Program.Run("key mouse0");
        Program.Run("frames 60");
        Program.Run("tap");
        // After 60 frames of falling, the second tap zeroes the velocity and pushes 300 through
        // AddForce: 300 × 0.02 = 6.
        Assert.Equal(6, player.rig.velocity.y, 3);
    }

    [Fact]
    public void NoJumpOnAUIButtonOrOutOfPlay()
    {
        Program.Run("touch Wheel");
        Program.Run("tapui");
        GameButtonHandler.instance.gameState = GameButtonHandler.GameState.Dead;
        Program.Run("tap");
        // Neither a tap on a UI button nor a tap while Dead lifts the player off the wheel.
        Assert.Equal("Wheel", player.transform.parent.gameObject.name);
    }

    [Fact]
    public void PickupsScoreAndTheHighScoreOnlyRises()
    {
        PlayerPrefs.SetInt(Constants.HIGHSCORE, 3);
        Vector3 coin = Find("Coin1").transform.position;
        Program.Run("touch Coin1");
        Assert.Null(Find("Coin1"));
        Assert.Equal(coin, player.Particlescoin.transform.position);
        Assert.True(player.Particlescoin.isPlaying);
        // The coin alone does not pass the stored 3, so the high score only changes after the
        // treasure brings the score to 6.
        Assert.Equal(3, PlayerPrefs.GetInt(Constants.HIGHSCORE));
        Program.Run("touch Treasure");
        Assert.Equal("6", player.ScoreText.text);
        Assert.Equal(6, PlayerPrefs.GetInt(Constants.HIGHSCORE));
        Assert.Contains("sound: treasure", output.ToString());
    }

    [Fact]
    public void WheelCarriesThePlayerAndTheCameraEases()
    {
        player.isClicked = player.isSecondClicked = true;
        Program.Run("touch Wheel");
        Assert.False(player.isClicked || player.isSecondClicked);
        Assert.Equal(new Vector3(0, 1.5f, 0), player.SavedPosition);
        Program.Run("frames 59");
        // iTween's eased factor fits a two-second move toward x 6. After 60 frames of 1/60 s, left
        // is 0.5, so x = 6 − 6 × 0.25 = 4.5.
        Assert.Equal(4.5f, player.Kamera.transform.position.x, 2);
        Program.Run("frames 30");
        Assert.Equal(0, player.transform.position.y, 2);
        Program.Run("frames 40");
        Assert.Equal(new Vector3(6, 2, -15), player.Kamera.transform.position);
    }

    [Fact]
    public void CannonHoldsThePlayerASecondThenFires()
    {
        Transform canon = Find("Canon").transform;
        Program.Run("touch Canon");
        Program.Run("tap");
        Program.Run("frames 55");
        // The wait is counted in game time, and 57 frames at 1/60 s fall short of the one second.
        Assert.Equal(canon.position, player.transform.position);
        Assert.Equal(0, player.rig.velocity.x);
        Program.Run("frames 5");
        // Five more frames pass the second, and the player leaves at 20 along the cannon's
        // 30-degree right.
        Assert.Equal(canon.right.x * 20, player.rig.velocity.x, 3);
        Assert.Equal(canon.right.y * 20, player.rig.velocity.y, 3);
        Assert.True(player.Particlesparrot.isPlaying);
        Assert.Contains("sound: canon", output.ToString());
    }

    [Fact]
    public void DeathBelow100EndsTheGame()
    {
        player.score = 7;
        Program.Run("touch DeathZone");
        Assert.Equal(GameButtonHandler.GameState.GameOver, GameButtonHandler.instance.gameState);
        Assert.True(player.PanelGameover.activeSelf);
        // The file was deleted in the constructor, so 7 is saved over the default of 0.
        Assert.Equal(7, PlayerPrefs.GetInt(Constants.HIGHSCORE));
        Assert.Contains("sound: gameOver", output.ToString());
    }

    [Fact]
    public void DeathAt100OffersAContinue()
    {
        player.score = 100;
        Program.Run("touch DeathZone");
        Assert.Equal(GameButtonHandler.GameState.Dead, GameButtonHandler.instance.gameState);
        Assert.True(player.PanelContinue.activeSelf);
        Assert.False(player.PanelGameover.activeSelf);
    }

    [Fact]
    public void MarkersSpawnStagesAheadOnceAndKeepThree()
    {
        Program.Run("touch NewLevel1");
        // The first touch disables the marker's collider, so the second prints "nothing to touch"
        // and adds neither a stage nor speed: 1 + 0.5 = 1.5.
        Program.Run("touch NewLevel1");
        Assert.Null(player.arrayonscene[1]);
        Assert.Equal(1.5f, GameButtonHandler.instance.speed);
        for (int i = 0; i < 3; i++)
        {
            Find("NewLevel1").GetComponent<BoxCollider2D>().enabled = true;
            Program.Run("touch NewLevel1");
        }
        // The stages sit 63.5 apart, and only three clones remain, so older stages are destroyed
        // as new ones come.
        Assert.Equal(new[] { 127, 190.5f, 254 }, System.Array.ConvertAll(player.arrayonscene, s => s.transform.position.x));
        Assert.Equal(3, Engine.scene.FindAll(g => g.name.EndsWith("(Clone)")).Count);
    }

    [Fact]
    public void WheelsTurnClockwiseBySpeed()
    {
        Transform wheel = Find("Wheel").transform;
        float before = wheel.rotation.z;
        Program.Run("frames 10");
        // At speed 1 a wheel turns one degree each frame, so 10 frames turn it −10.
        Assert.Equal(before - 10, wheel.rotation.z, 3);
    }

    [Fact]
    public void ScreenshotKeysSaveNumberedShotsAndChangeTheSpeed()
    {
        // Creating the folder first keeps the recursive delete from throwing when it is missing.
        Directory.CreateDirectory("Screenshots");
        Directory.Delete("Screenshots", true);
        Program.Run("key r");
        Program.Run("key s");
        Assert.True(File.Exists("Screenshots/480x800_Tall/1.png"));
        Program.Run("key d");
        Program.Run("key r");
        Find("Screenshot").GetComponent<Screenshot>().Resolution = Screenshot.Device.Custom;
        Program.Run("key s");
        // The shot counter carries on across resolutions: the first shot is 1 and the next is 2.
        Assert.True(File.Exists("Screenshots/Custom/2.png"));
        Program.Run("key =");
        Assert.Equal(2, Time.timeScale);
        Program.Run("key -");
        Program.Run("key -");
        Program.Run("key -");
        // One "=" raises the time scale from 1 to 2, and three "-" bring it down to 0.
        Assert.Equal(0, Time.timeScale);
        new GameObject("Second").AddComponent<Screenshot>();
        Program.Run("frames 1");
        // A second Screenshot removes its own object by the end of the frame.
        Assert.Null(Find("Second"));
    }
}
