/*
 * Checks the game end to end through Play: each test starts with Play.Load, which loads the scene
 * and runs one frame with Space held, then runs whole frames with chosen keys held and asserts on
 * the triangle's PlayerMove fields, transforms, Physics2D gravity, audio, camera and active scene.
 * Times are counted in frames and read as sixtieths of a second. Static values such as
 * Physics2D.gravity, CameraMove.toZoomCounter and LevelLoader.screenNumber outlive a scene load,
 * so the tests run one at a time and one resets such a value before relying on it.
 */
using UnityEngine;
using Xunit;
using static PlayerMove.GlobalGravityDirection;

// One test a job of ../shared/jobs.md, each from a fresh scene load.
public class JobTests
{
    [Fact]
    public void WalksAlongTheFloorAndStopsAtItsEdge()
    {
        Play.Load("FirstLevel");
        Play.Frames(10, KeyCode.Space, KeyCode.D);
        // The position is compared to three decimal places, so the ten frames of D must carry it
        // exactly 2.5 to the right.
        Assert.Equal(2.5f, Play.Position.x, 3);
        Play.Frames(40, KeyCode.Space, KeyCode.A);
        Assert.Equal(-5.75f, Play.Position.x, 3); // its left side has left the floor, which ends at -6
        Assert.Equal(0.5f, Play.Position.y, 3);
    }

    [Fact]
    public void FlipsToTheCeilingSpinningOnTheWay()
    {
        Play.Load("FirstLevel");
        int frames = 0;
        while (Play.Move.canRaycastUpLogic && frames++ < 60) Play.Frames(1);
        Assert.True(Play.Triangle.GetComponent<AudioSource>().isPlaying); // the pop at take-off
        float secondsToSpin = Play.Move.secondsToSpin;
        // The expected spin time is a fall from rest under 9.8: with take-off at y 0.5, 8 - 0.5 -
        // 3.5 = 4, and sqrt(2 * 4 / 9.8) is about 0.90 seconds, checked to one decimal place.
        Assert.Equal(Mathf.Sqrt(2f * (8f - Play.Position.y - 3.5f) / 9.8f), secondsToSpin, 1);
        // The angle is compared for exactly 180, and the cap of 200 frames ends the loop if it
        // never lands on that value.
        for (frames = 0; Play.Triangle.transform.eulerAngles.z != 180f && frames < 200; frames++) Play.Frames(1);
        // The spin should end at 90% of secondsToSpin, give or take 0.05 s: for 0.90 s that is
        // 0.81 s, between about 46 and 52 frames.
        Assert.InRange(frames / 60f, 0.9f * secondsToSpin - 0.05f, 0.9f * secondsToSpin + 0.05f);
        while (Play.Move.currentGravity != DOWN && frames++ < 200) Play.Frames(1);
        Play.Frames(10, KeyCode.Space);
        Assert.InRange(Play.Position.y, 7.4f, 7.5f);
        Assert.Equal(180f, Play.Triangle.transform.eulerAngles.z);
        Assert.Equal(-9.8f, Physics2D.gravity.y);

        Play.Load("FirstLevel");
        Game.Wall("Low", 0f, 4.8f, 4f, 1f); // room to flip, but nearer at take-off than the 3.5 heights the spin time leaves out
        Play.Frames(50);
        Play.Frames(10, KeyCode.Space);
        Assert.Equal(180f, Play.Triangle.transform.eulerAngles.z);
        Assert.InRange(Play.Position.y, 3.7f, 3.8f); // it landed under it
    }

    [Fact]
    public void InsideCornerGearCarriesItOntoTheWall()
    {
        Play.Load("FirstLevel");
        // With Space and D held for 19 frames the triangle reaches the inside corner, where
        // gravity turns to point left.
        Play.Frames(19, KeyCode.Space, KeyCode.D);
        Assert.Equal(LEFT, Play.Move.currentGravity);
        Assert.Equal(-9.8f, Physics2D.gravity.x);
        Play.Frames(60);
        // eulerAngles wraps into 0 to 360, so 270 means the gear turned a quarter turn clockwise.
        Assert.Equal(270f, Play.Angle("InsideGear"));
        Assert.Equal(90f, Play.Triangle.transform.eulerAngles.z);
        Assert.InRange(Play.Position.x, 5f, 5.5f);
        Assert.InRange(Play.Position.y, 1.5f, 2f);
        Assert.True(GameObject.Find("InsideGear").GetComponent<CircleCollider2D>().enabled);
        Play.Frames(4, KeyCode.D); // it walks up the wall
        Assert.InRange(Play.Position.y, 2.5f, 3f);
    }

    [Fact]
    public void OutsideCornerGearCarriesItOntoTheBlocksTop()
    {
        Play.Load("FirstLevel");
        Play.Frames(19, KeyCode.Space, KeyCode.D);
        Play.Frames(60);
        Play.Frames(9, KeyCode.D);
        Assert.Equal(UP, Play.Move.currentGravity);
        Play.Frames(60);
        Assert.Equal(90f, Play.Angle("OutsideGear"));
        Assert.Equal(0f, Play.Triangle.transform.eulerAngles.z);
        Assert.InRange(Play.Position.x, 6.5f, 7f);
        Assert.InRange(Play.Position.y, 4.5f, 4.7f);
    }

    [Fact]
    public void FlagFadesToBlackAndLoadsTheNextLevel()
    {
        Play.Load("FirstLevel");
        // Placed directly on the block so that five frames of D reach the flag.
        Play.Triangle.transform.position = new Vector3(7f, 4.5f, 0f); // on the block's top
        Play.Frames(5, KeyCode.D);
        Assert.False(Play.Move.enabled);
        Assert.True(GameObject.Find("Flag").GetComponent<AudioSource>().isPlaying);
        Play.Frames(40);
        // After 45 frames from the load the fade is about half way.
        Assert.InRange(GameObject.Find("BlackScreen(Clone)").GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
        Play.Frames(60);
        Assert.Equal("SecondLevel", Play.Scene);
        Assert.Equal(1, LevelLoader.screenNumber);
    }

    [Fact]
    public void LevelLoaderSpinsBackgroundGearsAndSkipsOnTabQ()
    {
        Play.Load("FirstLevel");
        Play.Frames(59, KeyCode.Space);
        // After 60 frames, one second, each gear has turned 30 degrees; the clockwise one reads
        // 330 because of the wrap.
        Assert.Equal(330f, Play.Angle("BackgroundGearCW"), 2);
        Assert.Equal(30f, Play.Angle("BackgroundGearCCW"), 2);
        // Tab and Q must be held in the same frame.
        Play.Frames(1, KeyCode.Space, KeyCode.Tab, KeyCode.Q);
        // A scene loaded by LoadScene only becomes active on the next frame, so one more frame
        // runs before the name is read.
        Play.Frames(1, KeyCode.Space);
        Assert.Equal("SecondLevel", Play.Scene);
    }

    [Fact]
    public void CameraFollowsTurnsAndZooms()
    {
        Play.Load("FirstLevel");
        // The counter is static and would keep the value left by an earlier test.
        CameraMove.toZoomCounter = 0f;
        Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        Play.Frames(1, KeyCode.Space, KeyCode.Tab);
        Play.Frames(30, KeyCode.Space);
        Assert.Equal(8f, camera.orthographicSize); // Tab before any zoom: it stays
        Play.Frames(8, KeyCode.Space, KeyCode.A);
        // The camera's x must equal the triangle's exactly while it walks.
        Assert.Equal(Play.Position.x, camera.transform.position.x);
        Play.Frames(240, KeyCode.Space);
        Assert.InRange(camera.orthographicSize, 8.1f, 15.9f); // still for 3 seconds: it eases out
        Play.Frames(200, KeyCode.Space);
        // Fully zoomed out, the size is twice the starting 8.
        Assert.Equal(16f, camera.orthographicSize);
        // One frame of movement is enough to start the zoom back in.
        Play.Frames(1, KeyCode.Space, KeyCode.D);
        Play.Frames(240, KeyCode.Space);
        Assert.Equal(8f, camera.orthographicSize);

        Play.Load("FirstLevel");
        Play.Frames(19, KeyCode.Space, KeyCode.D);
        Play.Frames(60);
        Assert.Equal(90f, GameObject.Find("Main Camera").transform.eulerAngles.z, 3); // it turns with the triangle
    }

    [Fact]
    public void AnimatorFollowsTheTriangle()
    {
        Play.Load("FirstLevel");
        var animator = Play.Triangle.GetComponent<Animator>();
        var sprite = Play.Triangle.GetComponent<SpriteRenderer>();
        var footsteps = Play.Triangle.GetComponent<AudioSource>();
        Play.Frames(5, KeyCode.Space, KeyCode.D);
        Assert.True(animator.GetBool("IsMoving") && !animator.GetBool("IsIdle") && sprite.flipX && footsteps.isPlaying);
        Play.Frames(5, KeyCode.Space, KeyCode.A);
        Assert.False(sprite.flipX);
        Play.Frames(5, KeyCode.Space);
        Assert.True(animator.GetBool("IsIdle") && !animator.GetBool("IsMoving") && !footsteps.isPlaying);
        Play.Frames(25);
        Assert.True(animator.GetBool("IsFalling") && !animator.GetBool("IsIdle"));
        Assert.False(animator.GetBool("IsStuckToGear"));
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndExitQuits()
    {
        Play.Load("TitleScreen");
        // Each pair is the message sent to Menu and the scene it should load; Menu is found again
        // after each load, so every one of these scenes needs its own Menu.
        foreach (var (button, scene) in new[] { ("goToCreditsScene", "Credits"), ("goToMainMenu", "TitleScreen"), ("goToFirstLevel", "FirstLevel") })
        {
            GameObject.Find("Menu").SendMessage(button);
            // The load takes effect on the following frame, so one frame runs before the scene
            // name is checked.
            Play.Frames(1);
            Assert.Equal(scene, Play.Scene);
        }
        Play.Load("ENDGAME");
        GameObject.Find("Menu").SendMessage("ExitGame");
        Assert.True(Host.quit);
    }

    [Fact]
    public void MusicKeepsPlayingAcrossLoadsAndStartsOnce()
    {
        Play.Load("TitleScreen");
        Play.Load("FirstLevel");
        Play.Load("TitleScreen");
        GameObject[] music = GameObject.FindGameObjectsWithTag("Music");
        // Two loads of TitleScreen leave two Music objects, and only one of them may be playing.
        Assert.Equal(2, music.Length); // the kept one and the title screen's new one
        Assert.Single(music, o => o.GetComponent<AudioSource>().isPlaying);
    }
}
