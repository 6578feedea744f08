/*
 * Mouse inputs that InputCommandMouse can bind, including both wheel directions.
 */
namespace ALRIMEX.Library.Input
{
    public enum MouseButtons
    {
        Left,
        Right,
        Middle,
        WheelUp,
        WheelDown,
        XButton1,
        XButton2
    }
}
