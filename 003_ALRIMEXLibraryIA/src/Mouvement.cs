using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA
{
    /// <summary>
    /// Each null field means no request for that part of the movement.
    /// </summary>
    public class Mouvement
    {
        #region // Propriétés

        /// <summary>
        /// Direction du mouvement
        /// Unite null
        /// </summary>
        public Vector2? Direction { get; set; }

        /// <summary>
        /// Vitesse Deplacement
        /// Unite unite IA par seconde
        /// </summary>
        public float? Vitesse { get; set; }

        /// <summary>
        /// Vitesse de Rotation
        /// Unite degree par seconde
        /// </summary>
        public float? VitesseRotation { get; set; }

        #endregion

        #region // Constructeurs

        public Mouvement()
            : this(null, null, null)
        {
        }

        public Mouvement(Vector2? direction, float? vitesse, float? vitesseRotation)
        {
            Direction = direction;
            Vitesse = vitesse;
            VitesseRotation = vitesseRotation;
        }

        #endregion
    }
}
