// Stand-in for the Rewired input library: the controller map types the input layer's remap
// callback names. Nothing in the game reads from them.
namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }

    public class ControllerMap
    {
    }

    public class ActionElementMap
    {
    }
}
