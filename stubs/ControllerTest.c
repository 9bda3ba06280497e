/* Stand-in for the native ControllerTest library and five pads behind it, one more than Controller
   pictures. setPad plays the pads: it sets a pad's whole state as plugging it in and holding its inputs
   would. Where C# declares bool, these return int, since DllImport marshals bool as 4 bytes. */
#include <string.h>

enum { LEFT_STICK = 14, RIGHT_STICK, LT, RT, PADS = 5 };

/* buttons are bit masks in Controller.button order; axes holds LT, RT, the left stick's X and Y, then the right stick's */
static struct { int connected, held, last; float axes[6]; } pads[PADS];

void init(void) { memset(pads, 0, sizeof pads); }
int numGamePads(void) { return PADS; }
int isConnected(int pad) { return pads[pad].connected; }
int getButtonDown(int pad, int button) { return pads[pad].held >> button & 1; }
int getButtonUp(int pad, int button) { return !getButtonDown(pad, button); }
int getButtonPressed(int pad, int button) { return getButtonDown(pad, button) && !(pads[pad].last >> button & 1); }
int getButtonReleased(int pad, int button) { return !getButtonDown(pad, button) && (pads[pad].last >> button & 1); }

void gamePadUpdate(void)
{
    for (int i = 0; i < PADS; i++)
        pads[i].last = pads[i].held;
}

/* Sticks give X for axis 2 and Y for axis 3. */
float getAxis(int pad, int button, int axis)
{
    if (button == LT || button == RT)
        return pads[pad].axes[button - LT];
    if ((button == LEFT_STICK || button == RIGHT_STICK) && (axis == 2 || axis == 3))
        return pads[pad].axes[(button - LEFT_STICK) * 2 + axis];
    return 0;
}

void setPad(int pad, int connected, int buttons, float lt, float rt, float lx, float ly, float rx, float ry)
{
    float axes[6] = { lt, rt, lx, ly, rx, ry };
    pads[pad].connected = connected;
    pads[pad].held = buttons;
    memcpy(pads[pad].axes, axes, sizeof axes);
}
