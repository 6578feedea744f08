/*
 * Abstract collision shape placed relative to an element. Subclasses implement the pairwise
 * IsInCollision test. GetPosition gives them the shape's screen centre, built from the offset, the
 * element's flips and, unless IgnoreAngle is set, its rotation.
 */
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D;

namespace ALRIMEX.Library.IA.Collisions
{
    public abstract class CollisionShape
    {
        /// <summary>
        /// Offset of the shape centre from the element's Position, before any flip or rotation.
        /// </summary>
        public Vector2 PositionRelative { get; set; }

        /// <summary>
        /// When true, the offset is not rotated with the element; flips still apply.
        /// </summary>
        public bool IgnoreAngle { get; set; }

        public CollisionShape(Vector2 positionRelative)
        {
            this.PositionRelative = positionRelative;
        }

        public abstract bool IsInCollision(ElementPhysique element, ElementPhysique otherElement, CollisionShape otherShape);

        /// <summary>
        /// Centre of the shape on screen: the relative position, flipped and turned with the element
        /// around its centre.
        /// </summary>
        protected Vector2 GetPosition(ElementPhysique element)
        {
            Vector2 positionRelative = element.Position + this.PositionRelative - element.PositionCentre;
            positionRelative *= new Vector2(element.FlipHorizontally ? -1 : 1, element.FlipVertically ? -1 : 1);
            if (!this.IgnoreAngle)
            {
                positionRelative = Vector2.Transform(positionRelative, Matrix.CreateRotationZ(element.AngleRad));
            }
            return element.PositionCentre + positionRelative;
        }
    }
}
