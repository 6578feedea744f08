using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D;

namespace ALRIMEX.Library.IA.Collisions
{
    /// <summary>
    /// Shape placed relative to an element's Position; flip and rotation are applied around the
    /// element centre.
    /// </summary>
    public abstract class CollisionShape
    {
        public Vector2 PositionRelative { get; set; }

        public bool IgnoreAngle { get; set; }

        public CollisionShape(Vector2 positionRelative)
        {
            this.PositionRelative = positionRelative;
        }

        /// <summary>
        /// Only pairs of supported shape types are compared; others throw.
        /// </summary>
        public abstract bool IsInCollision(ElementPhysique element, ElementPhysique otherElement, CollisionShape otherShape);
    }
}
