// Stand-in for Unity's engine: UnityEngine.KeyCode, the keys the game reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
        D = 100,
        Joystick1Button0 = 350,
        Joystick1Button1 = 351,
        Joystick1Button2 = 352,
        Joystick1Button3 = 353,
        Joystick1Button7 = 357,
        Joystick2Button0 = 370,
        Joystick2Button1 = 371,
        Joystick2Button2 = 372,
        Joystick2Button3 = 373,
        Joystick2Button7 = 377
    }
}
