/*
 * Nine named constants, numbered 0 to 8 in declared order.
 */
namespace ALRIMEX.Library.Graphisme2D
{
    public enum PositionElement2D
    {
        HautGauche,
        Haut,
        HautDroite,
        Gauche,
        Centre,
        Droite,
        BasGauche,
        Bas,
        BasDroite
    }
}
