/*
 * A menu separator: an entry with a null command and a pixel width and height, enabled through the
 * base constructor's default of true.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.Graphisme2D.Menus
{
    public class ElementSeparateurMenu: ElementMenu
    {
        public int Hauteur
        {
            get;set;
        }

        public int Largeur
        {
            get;
            set;
        }

        public ElementSeparateurMenu(Point position, int largeur, int hauteur) : base(null, position)
        {
            this.Largeur = largeur;
            this.Hauteur = hauteur;
        }
    }
}
