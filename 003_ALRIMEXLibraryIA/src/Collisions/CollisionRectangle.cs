namespace ALRIMEX.Library.IA.Collisions
{
    using System;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Rectangle-shaped collision shape placed relative to its owner, Longueur along X and Largeur
    /// along Y. It is only compared with other rectangles, axis-aligned.
    /// </summary>
    public class CollisionRectangle : CollisionShape
    {
        protected float Longueur { get; set; }

        protected float Largeur { get; set; }

        public CollisionRectangle(Vector2 positionRelative, float longueur, float largeur)
            : base(positionRelative)
        {
            this.Longueur = longueur;
            this.Largeur = largeur;
        }

        public override bool IsInCollision(ElementPhysique element, ElementPhysique otherElement, CollisionShape otherShape)
        {
            if (otherShape is CollisionRectangle otherRectangle)
            {
                Vector2 ecart = otherRectangle.GetPosition(otherElement) - this.GetPosition(element);
                // Strict less-than, as for circles: rectangles that only touch are not in collision.
                return Math.Abs(ecart.X) < (this.Longueur + otherRectangle.Longueur) / 2
                    && Math.Abs(ecart.Y) < (this.Largeur + otherRectangle.Largeur) / 2;
            }

            throw new NotSupportedException("Forme de collision non supportée");
        }
    }
}
