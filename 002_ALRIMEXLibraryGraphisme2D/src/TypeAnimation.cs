/*
 * Three named constants, numbered 0 to 2 in declared order.
 */
namespace ALRIMEX.Library.Graphisme2D
{
    public enum TypeAnimation
    {
        Reset,
        Loop,
        Stay
    }
}
