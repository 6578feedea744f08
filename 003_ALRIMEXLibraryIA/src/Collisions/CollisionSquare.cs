using System;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Collisions
{
    /// <summary>
    /// A square collision shape at a relative position, sized by its half side. It is only compared
    /// with other squares, axis-aligned.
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

        #region // Méthodes

        public override bool IsInCollision(ElementPhysique element, ElementPhysique otherElement, CollisionShape otherShape)
        {
            if (otherShape is CollisionSquare otherSquare)
            {
                Vector2 ecart = otherSquare.GetPosition(otherElement) - this.GetPosition(element);
                float distanceMax = this.DemiLongueur + otherSquare.DemiLongueur;
                // Strict less-than, as for circles: squares that only touch are not in collision.
                return Math.Abs(ecart.X) < distanceMax && Math.Abs(ecart.Y) < distanceMax;
            }

            throw new NotSupportedException("Forme de collision non supportée");
        }
        #endregion
    }
}
