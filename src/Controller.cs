/*
 * Shows the live state of up to four gamepads, read through a native plugin, with each pad drawn
 * on its own copy of a controller picture. Start initialises the plugin and renames the pad-0
 * button sprites with a pad suffix. It then clones the picture and those sprites three times, so
 * every sprite is found by name as its button index followed by its pad index. Each frame, Update
 * counts connected pads, hides each pad's sprites, shows those whose button reports down, and
 * offsets the two stick sprites from base positions recorded in Start. The plugin's update call
 * comes last in each frame.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.UI;
public class Controller : MonoBehaviour {
    /// <summary>
    /// Values 0 to 17 line up with the 18 slots of buttons and are passed as the int button code to
    /// the native calls; RS is 8 and LS is 9, so the right stick sprite of pad 2 is named "82".
    /// </summary>
    public enum button {
        A, B, X, Y, RB, LB, ST, BACK, RS, LS, DPR, DPL, DPU, DPD, LEFT_STICK, RIGHT_STICK, LT, RT
    };
    public GameObject controllerPic;
    /// <summary>
    /// Entry points of the native ControllerTest library; init must run before any query, which is
    /// why Start calls it first.
    /// </summary>
    [DllImport("ControllerTest")]
    public static extern void init();
    [DllImport("ControllerTest")]
    public static extern int numGamePads();
    [DllImport("ControllerTest")]
    public static extern bool isConnected(int gamepadIndex);
    [DllImport("ControllerTest")]
    public static extern bool getButtonDown(int gamepadIndex, int Button);
    [DllImport("ControllerTest")]
    public static extern bool getButtonUp(int gamepadIndex, int Button);
    [DllImport("ControllerTest")]
    public static extern bool getButtonPressed(int gamepadIndex, int Button);
    [DllImport("ControllerTest")]
    public static extern bool getButtonReleased(int gamepadIndex, int Button);
    [DllImport("ControllerTest")]
    public static extern void gamePadUpdate();
    [DllImport("ControllerTest")]
    public static extern float getAxis(int gamepadIndex, int button, int axis = 0);
    /// <summary>
    /// After Start this holds the pad-0 template sprites, indexed by button value.
    /// </summary>
    public GameObject[] buttons = new GameObject[18];
    /// <summary>
    /// A button whose index equals this value is never shown as down; the default -1 matches no
    /// button.
    /// </summary>
    public int currentNumber = -1;
    int numberOfConnectedGamepads = 0;
    float moveX = 549.5f;
    float moveY = 420;
    /// <summary>
    /// Rest positions of the stick sprites per pad; Start fills entries 0 to 3, and Update resets
    /// the sprites to them each frame.
    /// </summary>
    Vector3[] RSBase = new Vector3[16];
    Vector3[] LSBase = new Vector3[16];
    void Start () {
        init();
        controllerPic = GameObject.Find("ControllerPicture");
        for(int i = buttons.Length - 1; i >= 0; i--)
        {
            buttons[i] = GameObject.Find(i.ToString());
            // Renaming the template sprite to index plus "0" claims pad 0. The loop runs from the last
            // index down, so that "10" to "17" are found and renamed before "1" becomes "10".
            buttons[i].name = buttons[i].name + "0";
            buttons[i].GetComponent<SpriteRenderer>().enabled = false;
        }
		// Clones pictures 1 to 3: pads 1 and 2 sit moveX and 2*moveX to the right of pad 0, and
		// pad 3 sits moveY below it, so pad 2 is at x + 1099.
		for(int i = 1; i < 4; i++)
        {
            GameObject temp = Instantiate(controllerPic, GameObject.Find("Canvas").transform);
            if (i < 3)
                temp.transform.position = new Vector3(controllerPic.transform.position.x + (moveX * i), controllerPic.transform.position.y, controllerPic.transform.position.z);
            else
                temp.transform.position = new Vector3(controllerPic.transform.position.x + (moveX * (i-3)), controllerPic.transform.position.y - moveY, controllerPic.transform.position.z);
            temp.name = "ControllerPicture" + i.ToString();
            // Button clones copy the hidden state of their templates and get the same offset as
            // their picture.
            for(int l = 0; l < buttons.Length; l++)
            {
                GameObject temp2 = Instantiate(buttons[l], GameObject.Find("Canvas").transform);
                if (i < 3)
                    temp2.transform.position = new Vector3(buttons[l].transform.position.x + (moveX * i), buttons[l].transform.position.y, buttons[l].transform.position.z);
                else
                    temp2.transform.position = new Vector3(buttons[l].transform.position.x + (moveX * (i-3)), buttons[l].transform.position.y - moveY, buttons[l].transform.position.z);
                temp2.name = l.ToString() + i.ToString();
            }
        }
        // This must run after the cloning, since names such as "83" exist only from then on.
        for(int i = 0; i < 4; i++)
        {
            RSBase[i]= GameObject.Find(((int)button.RS).ToString() + i.ToString()).transform.position;
            LSBase[i] = GameObject.Find(((int)button.LS).ToString() + i.ToString()).transform.position;

        }
    }
	
	// Update is called once per frame
	void Update () {
        // Reset each frame so the label shows the current count rather than a running total.
        numberOfConnectedGamepads = 0;
		for(int i = 0; i < numGamePads(); i++)
        {
            if (isConnected(i))
            {
                print("GamePad " + i + " is Connected");
                numberOfConnectedGamepads++;
            }
        }
        GameObject.Find("NumOfGamepads").GetComponent<Text>().text = "Number of Controllers Connected: " + numberOfConnectedGamepads.ToString();
        // Each connected pad is drawn on the picture of its own index; there are only four pictures.
        for (int i = 0; i < numGamePads() && i < 4; i++)
        {
            if (!isConnected(i))
                continue;
            // Restoring base position and white colour first keeps the stick offset and the red
            // press colour from carrying into the next frame.
            GameObject.Find(((int)button.RS).ToString() + i.ToString()).transform.position = RSBase[i];
            GameObject.Find(((int)button.LS).ToString() + i.ToString()).transform.position = LSBase[i];
            GameObject.Find(((int)button.RS).ToString() + i.ToString()).GetComponent<SpriteRenderer>().color = Color.white;
            GameObject.Find(((int)button.LS).ToString() + i.ToString()).GetComponent<SpriteRenderer>().color = Color.white;
            // Every sprite, triggers included, is hidden first, so a sprite stays visible only
            // while its button reports down in this frame.
            for (int l = 0; l < buttons.Length; l++)
            {
                GameObject.Find(l.ToString() + i.ToString()).GetComponent<SpriteRenderer>().enabled = false;
                if (getButtonDown(i, l) && currentNumber != l)
                {
                    GameObject.Find(l.ToString() + i.ToString()).GetComponent<SpriteRenderer>().enabled = true;
                    // The stick sprites are turned red rather than only shown, because they are
                    // made visible below whether pressed or not.
                    if (l == ((int)button.LS))
                    {
                        GameObject.Find(l.ToString() + i.ToString()).GetComponent<SpriteRenderer>().color = Color.red;
                    }
                    else if (l == ((int)button.RS))
                    {
                        GameObject.Find(l.ToString() + i.ToString()).GetComponent<SpriteRenderer>().color = Color.red;
                    }

                }
                
            }
            // Stick sprites are always shown, acting as position markers for the stick deflection.
            GameObject.Find(((int)button.RS).ToString() + i.ToString()).GetComponent<SpriteRenderer>().enabled = true;
            GameObject.Find(((int)button.LS).ToString() + i.ToString()).GetComponent<SpriteRenderer>().enabled = true;
            // Triggers are read as axes and shown past a 0.1 threshold, which can re-enable a
            // sprite the loop above hid.
            if (getAxis(i, (int)button.RT) > 0.1f)
            {
                GameObject.Find(((int)button.RT).ToString() + i.ToString()).GetComponent<SpriteRenderer>().enabled = true;
            }
            if (getAxis(i, (int)button.LT) > 0.1f)
            {
                GameObject.Find(((int)button.LT).ToString() + i.ToString()).GetComponent<SpriteRenderer>().enabled = true;
            }
            // Axes 2 and 3 are used as x and y, scaled by 20: a reading of (0.5, -1) moves the
            // sprite by (10, -20). Because the position was reset from LSBase above, the offset
            // never accumulates.
            GameObject.Find(((int)button.LS).ToString() + i.ToString()).transform.position += new Vector3(getAxis(i, (int)button.LEFT_STICK, 2), getAxis(i, (int)button.LEFT_STICK, 3), 0) * 20;
            GameObject.Find(((int)button.RS).ToString() + i.ToString()).transform.position += new Vector3(getAxis(i, (int)button.RIGHT_STICK, 2), getAxis(i, (int)button.RIGHT_STICK, 3), 0)*20;
        }
        // Called once per frame, after all of this frame's queries.
        gamePadUpdate();
	}
}
