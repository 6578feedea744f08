/*
 * Six named constants, numbered 0 to 5 in declared order.
 */
namespace ALRIMEX.Library.Graphisme2D
{
    public enum PositionBackground
    {
        Haut,
        Gauche,
        CentreH,
        CentreV,
        Droite,
        Bas
    }
}
