/*
 * Loads a level through Play, edits objects in the running scene and runs frames with keys held.
 * The tests then check the triangle's place, gravity and rotation, the gear angles, the scene
 * name, the log or the camera. LoadScene only records a name, so a frame that asks for a load
 * needs one more frame before the new scene can be read.
 */
using UnityEngine;
using Xunit;
using static PlayerMove.GlobalGravityDirection;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
    [Theory]
    [InlineData(0f, 3f, 4f)] // a low ceiling over both sides
    [InlineData(-1f, 6f, 1.2f)] // a ceiling nearer over the left side than over the right
    public void WithoutRoomAboveItStaysWithoutSpace(float x, float y, float width)
    {
        Play.Load("FirstLevel");
        // The triangle's top is at y 1 and this wall's underside is at y - 0.5: 2.5 in the first
        // case and 5.5 in the second. The second wall's x range of -1.6 to -0.4 covers the
        // triangle's left edge at -0.5 but not its right edge at 0.5.
        Game.Wall("Low", x, y, width, 1f);
        Play.Frames(60);
        Assert.Equal(0.5f, Play.Position.y, 3);
        Assert.Equal(UP, Play.Move.currentGravity);
    }

    [Fact]
    public void GearsAndFlagIgnoreAGravityTheyDoNotCareAbout()
    {
        Play.Load("FirstLevel");
        GameObject.Find("InsideGear").GetComponent<InsideCornerGear>().possibleGravityCaresAbout =
            new[] { InsideCornerGear.possibleGravityOptions.DOWN, InsideCornerGear.possibleGravityOptions.RIGHT };
        GameObject outside = GameObject.Find("OutsideGear");
        // The triangle's box is 1 wide. It overlaps the flag at x 1.5 for x between 0.5 and 2.5,
        // and the moved gear's circle at x 3 for x between 2 and 4.
        outside.transform.position = new Vector3(3f, 0.5f, 0f);
        outside.GetComponent<OutsideCornerGear>().possibleGravityCaresAbout =
            new[] { OutsideCornerGear.possibleGravityOptions.DOWN, OutsideCornerGear.possibleGravityOptions.RIGHT };
        GameObject flag = GameObject.Find("Flag");
        flag.transform.position = new Vector3(1.5f, 0.5f, 0f);
        flag.GetComponent<LevelComplete>().globalFlagDirection = LevelComplete.flagOrientation.DOWN;

        Play.Frames(19, KeyCode.Space, KeyCode.D); // past the flag and the outside gear, into the inside gear
        Play.Frames(30, KeyCode.Space);
        // 4.75 is 19 steps of 0.25 and the first step that reaches the inside gear. Its gap there
        // is 5.5 - 4.75 - 0.5 = 0.25, under the radius 0.5, while at 4.5 the gap equals the
        // radius.
        Assert.Equal(4.75f, Play.Position.x, 3);
        Assert.Equal(UP, Play.Move.currentGravity);
        Assert.Equal(0f, Play.Triangle.transform.eulerAngles.z);
        Assert.True(Play.Move.enabled);
        // Angles are kept in [0, 360), so a sum of 0 means neither gear turned.
        Assert.Equal(0f, Play.Angle("InsideGear") + Play.Angle("OutsideGear"));
        Assert.Null(GameObject.Find("BlackScreen(Clone)"));
    }

    [Fact]
    public void LevelLoaderGoesThroughTheLevelsInOrder()
    {
        string[] next = { "SecondLevel", "ThirdLevel", "FourthLevel", "FifthLevel", "ComplexLevel", "ENDGAME", "FirstLevel" };
        for (int screen = 0; screen < next.Length; screen++)
        {
            Play.Load("FirstLevel");
            LevelLoader.screenNumber = screen;
            Play.Frames(1, KeyCode.Space, KeyCode.Tab, KeyCode.Q);
            // The host makes the recorded load at the start of this frame, so the scene name can
            // be read afterwards.
            Play.Frames(1, KeyCode.Space);
            Assert.Equal(next[screen], Play.Scene);
        }
        Assert.Equal(0, LevelLoader.screenNumber); // FirstLevel set it back
    }

    [Fact]
    public void LevelLoaderPastTheLastLevelLoadsNothing()
    {
        Play.Load("SecondLevel");
        LevelLoader.screenNumber = 7;
        var log = new System.IO.StringWriter();
        System.IO.TextWriter error = System.Console.Error;
        // Debug.Log writes to Console.Error, so swapping the writer catches the message; the old
        // writer is restored before the next frame.
        System.Console.SetError(log);
        Play.Frames(1, KeyCode.Space, KeyCode.Tab, KeyCode.Q);
        System.Console.SetError(error);
        Play.Frames(1, KeyCode.Space);
        Assert.Equal("SecondLevel", Play.Scene);
        Assert.Contains("Incorrect intelligence level.", log.ToString());
    }

    [Fact]
    public void CameraStaysWithinItsBounds()
    {
        Play.Load("FirstLevel");
        Play.Frames(40, KeyCode.Space, KeyCode.A);
        Assert.Equal(-5.75f, Play.Position.x, 3);
        // -4 is the x of MinCameraLoc set in FillLevel.
        Assert.InRange(GameObject.Find("Main Camera").transform.position.x, -4f, -3.75f);
    }
}
