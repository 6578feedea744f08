namespace ALRIMEX.Library.IA.Collisions
{
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Rectangle-shaped collision shape placed relative to its owner. It only stores its two sizes;
    /// no collision test is defined in this class.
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
    }
}
