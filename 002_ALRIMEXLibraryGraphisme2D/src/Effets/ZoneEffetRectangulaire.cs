using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.Library.Graphisme2D.Effets
{
    /// <summary>
    /// Rectangular effect zone given by a width and a height.
    /// </summary>
    public class ZoneEffetRectangulaire: ZoneEffet
    {
        #region Proprietes

        public float Largeur {get; set;}
        public float Hauteur { get; set; }

        #endregion

        #region Constructeurs
        public ZoneEffetRectangulaire(float largeur, float hauteur)
            : base()
        {
            Largeur = largeur;
            Hauteur = hauteur;
        }
        #endregion
    }
}
