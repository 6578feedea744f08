using Microsoft.Xna.Framework;
using ALRIMEX.Library.IA.Elements;

namespace ALRIMEX.Library.IA.Collisions
{
    /// <summary>
    /// A square collision shape at a relative position, sized by its half side.
    /// </summary>
    public class CollisionSquare : CollisionShape
    {
        #region // Propriétés

        protected float DemiLongueur { get; set; }
        #endregion

        #region // Constructeur

        public CollisionSquare(Vector2 positionRelative, float demiLongueur)
            : base(positionRelative)
        {
            DemiLongueur = demiLongueur;
        }
        #endregion
    }
}
