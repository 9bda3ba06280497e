/*
 * xUnit tests drive Controller through Program.Load and Program.Frame, as the console loop does,
 * then read the placeholder objects back by name. Each line passed to Frames sets one pad and runs
 * one Update. Lines apply in order, and each test sees whatever pad state earlier lines and
 * earlier tests left. Assertions check the enabled flag, position and colour of each sprite, and
 * the gamepad count text.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Controller;

// One scene and one set of pads serve every test, so each test sets the pads it reads, leaves the stick
// markers at rest, and plugs in no pad 3.
public class ControllerTests
{
    /// <summary>
    /// Load runs once, when the class is first initialised, so Start runs a single time for all the
    /// tests.
    /// </summary>
    static readonly Controller controller = Program.Load();

    static void Frames(params string[] lines)
    {
        foreach (string line in lines)
            Program.Frame(controller, line);
    }

    static GameObject Sprite(button button, int pad) => GameObject.Find(((int)button).ToString() + pad.ToString());

    static SpriteRenderer Renderer(button button, int pad) => Sprite(button, pad).GetComponent<SpriteRenderer>();

    [Fact]
    public void StartLaysOutFourPadsWithHiddenSprites()
    {
        // These are the offsets of pads 0 to 3 from the first pad: the second and third are to the
        // right of it, and the fourth is 420 below it.
        Vector3[] offsets = { new Vector3(0, 0, 0), new Vector3(549.5f, 0, 0), new Vector3(1099, 0, 0), new Vector3(0, -420, 0) };
        for (int i = 1; i < 4; i++)
            Assert.Equal(GameObject.Find("ControllerPicture").transform.position + offsets[i], GameObject.Find("ControllerPicture" + i).transform.position);
        for (int l = 0; l < 18; l++)
        {
            for (int i = 0; i < 4; i++)
                Assert.Equal(new Vector3(l, 0, 0) + offsets[i], Sprite((button)l, i).transform.position);
            // Pad 3 is never plugged in, so its sprites must still be hidden whatever the other
            // tests did before this one.
            Assert.False(Renderer((button)l, 3).enabled);
        }
    }

    [Fact]
    public void CountsConnectedPadsAndDrawsThemAfterOneIsUnplugged()
    {
        // Console output is captured because the connection message is printed instead of being
        // stored in the scene.
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // "2 off" comes first so that a pad 2 left over from another test is not counted. Pads 0
        // and 1 are then connected, which gives 2.
        Frames("2 off", "0 A", "1 X");
        Assert.Equal("Number of Controllers Connected: 2", GameObject.Find("NumOfGamepads").GetComponent<Text>().text);
        Assert.Contains("GamePad 1 is Connected", output.ToString());
        // Unplugging pad 0 leaves one pad. Pad 1 now shows only Y, because its new line replaces
        // the whole state, X included.
        Frames("0 off", "1 Y");
        Assert.Equal("Number of Controllers Connected: 1", GameObject.Find("NumOfGamepads").GetComponent<Text>().text);
        Assert.True(Renderer(button.Y, 1).enabled);
        Assert.False(Renderer(button.X, 1).enabled);
        // Pad 4 is counted even though only four pads are drawn. "4 off" then unplugs it so the
        // count is right for the later tests.
        Frames("4 A");
        Assert.Equal("Number of Controllers Connected: 2", GameObject.Find("NumOfGamepads").GetComponent<Text>().text);
        Frames("4 off");
    }

    [Fact]
    public void HeldButtonLightsItsOwnSpriteOnItsPadUntilReleased()
    {
        // "1" alone releases every button on pad 1, so B can be seen to light only on pad 0.
        Frames("1", "0 B");
        Assert.True(Renderer(button.B, 0).enabled);
        // B is 1, so its sprite keeps the x = 1 it got in Load plus pad 0's zero offset.
        Assert.Equal(new Vector3(1, 0, 0), Sprite(button.B, 0).transform.position);
        Assert.False(Renderer(button.DPR, 0).enabled);
        Assert.False(Renderer(button.B, 1).enabled);
        Frames("0");
        Assert.False(Renderer(button.B, 0).enabled);
    }

    [Fact]
    public void TriggerLightsPastTheDeadZone()
    {
        // A value of 0.05 leaves a trigger dark and 0.8 lights it, checked on both triggers with
        // the values swapped.
        Frames("0 LT=0.05 RT=0.8");
        Assert.False(Renderer(button.LT, 0).enabled);
        Assert.True(Renderer(button.RT, 0).enabled);
        Frames("0 LT=0.8 RT=0.05");
        Assert.True(Renderer(button.LT, 0).enabled);
        Assert.False(Renderer(button.RT, 0).enabled);
    }

    [Fact]
    public void StickMarkerMovesWithTiltAndIsRedWhilePressed()
    {
        // The markers rest at their enum values, LS at x = 9 and RS at x = 8. A tilt of (0.5, -1)
        // moves a marker by (10, -20), which is 20 units per full deflection on each axis.
        Vector3 leftRest = new Vector3(9, 0, 0), rightRest = new Vector3(8, 0, 0), tilt = new Vector3(10, -20, 0);
        Frames("0 LEFT_STICK=0.5,-1 RS");
        Assert.Equal(leftRest + tilt, Sprite(button.LS, 0).transform.position);
        // Pressing RS without tilting it leaves the marker at rest but turns it red.
        Assert.Equal(rightRest, Sprite(button.RS, 0).transform.position);
        Assert.Equal(Color.red, Renderer(button.RS, 0).color);
        Assert.Equal(Color.white, Renderer(button.LS, 0).color);
        Frames("0 RIGHT_STICK=0.5,-1 LS");
        Assert.Equal(leftRest, Sprite(button.LS, 0).transform.position);
        Assert.Equal(rightRest + tilt, Sprite(button.RS, 0).transform.position);
        Assert.Equal(Color.red, Renderer(button.LS, 0).color);
        Assert.Equal(Color.white, Renderer(button.RS, 0).color);
        // An empty pad line returns both markers to rest and to white, which the later tests rely
        // on.
        Frames("0");
        Assert.Equal(rightRest, Sprite(button.RS, 0).transform.position);
        Assert.Equal(Color.white, Renderer(button.LS, 0).color);
    }
}
