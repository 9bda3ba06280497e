// The start: does the engine's part for Controller. It makes the scene's objects as blank placeholders, calls
// Start, then runs one frame a line of standard input and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Sets one pad slot's connection, button bits and six axis values in the native ControllerTest
    /// library; Frame calls it before each Update so that frame sees the new state.
    /// </summary>
    [DllImport("ControllerTest")]
    static extern void setPad(int pad, bool connected, int buttons, float lt, float rt, float lx, float ly, float rx, float ry);

    static void Main()
    {
        Controller controller = Load();
        for (string line; (line = Console.ReadLine()) != null;)
            Frame(controller, line);
    }

    /// <summary>
    /// Placeholders are made before Start runs: three named objects and 18 sprites named "0" to
    /// "17", each placed at x equal to its number. The tests expect Start to add per-pad copies
    /// whose names have the pad digit appended.
    /// </summary>
    public static Controller Load()
    {
        new GameObject("Canvas");
        new GameObject("ControllerPicture");
        new GameObject("NumOfGamepads", typeof(Text));
        for (int l = 0; l < 18; l++)
            new GameObject(l.ToString(), typeof(SpriteRenderer)).transform.position = new Vector3(l, 0, 0);
        Controller controller = new Controller();
        Call(controller, "Start");
        return controller;
    }

    // A line is "PAD NAME[=x[,y]]..." for a pad's whole state, or "PAD off"; an empty one changes nothing.
    public static void Frame(Controller controller, string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0)
        {
            int buttons = 0;
            float[] axes = new float[6];
            // Any "off" word is skipped here; whether the pad counts as connected is decided at
            // the setPad call by looking for "off" among all the words.
            foreach (string word in words.Skip(1).Where(w => w != "off"))
            {
                string[] pair = word.Split('=');
                // A name that is not a member of Controller.button makes Enum.Parse throw, which
                // ends the program or fails the test.
                Controller.button name = Enum.Parse<Controller.button>(pair[0]);
                if (pair.Length == 1)
                {
                    // A bare name sets the bit at the enum value's position, so "0 B" (B is 1,
                    // going by the tests) gives buttons = 2.
                    buttons |= 1 << (int)name;
                    continue;
                }
                // Picks the first axis slot: LT uses 0, RT uses 1, LEFT_STICK uses 2 and 3, and
                // any other name uses 4 and 5. So "LEFT_STICK=0.5,-1" sets axes[2] = 0.5 and
                // axes[3] = -1.
                int at = name == Controller.button.LT ? 0 : name == Controller.button.RT ? 1 : name == Controller.button.LEFT_STICK ? 2 : 4;
                string[] values = pair[1].Split(',');
                for (int k = 0; k < values.Length; k++)
                    axes[at + k] = float.Parse(values[k], CultureInfo.InvariantCulture);
            }
            // Buttons and axes that are not named stay 0, so a line that is only a pad number
            // releases everything on that pad.
            setPad(int.Parse(words[0]), !words.Contains("off"), buttons, axes[0], axes[1], axes[2], axes[3], axes[4], axes[5]);
        }
        // Update runs even for an empty line, which gives one frame with the pads unchanged.
        Call(controller, "Update");
        Console.WriteLine(GameObject.Find("NumOfGamepads").GetComponent<Text>().text);
        for (int i = 0; i < 4; i++)
            for (int l = 0; l < 18; l++)
            {
                // The sprite name is the button number followed by the pad digit, so "101" is
                // button 10 on pad 1. Find returns the first object that has that name.
                GameObject sprite = GameObject.Find(l.ToString() + i.ToString());
                SpriteRenderer renderer = sprite.GetComponent<SpriteRenderer>();
                if (renderer.enabled)
                    Console.WriteLine($"  pad {i} {(Controller.button)l} at {sprite.transform.position}{(renderer.color.Equals(Color.red) ? " red" : "")}");
            }
    }

    static void Call(Controller controller, string method)
    {
        // The lookup takes only non-public instance methods, and each one is invoked with no
        // arguments.
        typeof(Controller).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);
    }
}
