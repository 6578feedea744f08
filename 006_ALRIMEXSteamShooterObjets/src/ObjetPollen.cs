using ALRIMEX.Library.Graphisme2D;
using Microsoft.Xna.Framework;

namespace ALRIMEX.SteamShooter.Objets
{
    /// <summary>
    /// Représente un pollen
    /// </summary>
    public class ObjetPollen : ObjetVolant
    {
        /// <summary>
        /// Obtient ou définit l'énergie du pollen
        /// </summary>
        public int Energie { get; set; }

        /// <summary>
        /// Obtient ou définit si le pollen se fait attirer par le joueur ou pas
        /// </summary>
        public bool IsAttracted { get; set; }

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ObjetPollen"/>
        /// </summary>
        /// <param name="texture">Texture 2D utilisée par l'objet pour l'affichage</param>
        public ObjetPollen(Texture2DSprites texture)
            : base(texture, null, 0)
        {
            // Pollen drifts to the left with the scrolling by default.
            Direction = new Vector2(-1, 0);
            // Depth 0.54 sets where pollen is drawn among the other layers.
            Profondeur = 0.54f;
        }
    }
}
