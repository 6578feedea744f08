/*
 * Circle collision shape. IsInCollision turns each shape's offset into a screen position: it
 * mirrors the offset for flipped elements and rotates it with the element around its centre. It
 * reports contact when the two centres are closer than the sum of the radii. Only circle-to-circle
 * tests are handled; any other shape type throws NotSupportedException.
 */
using System;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D;

namespace ALRIMEX.Library.IA.Collisions
{
    public class CollisionCircle : CollisionShape
    {
        protected float Rayon { get; set; }

        /// <summary>
        /// Shapes built from explicit values ignore the element's angle by default.
        /// </summary>
        public CollisionCircle(Vector2 positionRelative, float rayon, bool ignoreAngle = true)
            : base(positionRelative)
        {
            this.Rayon = rayon;
            this.IgnoreAngle = ignoreAngle;
        }

        /// <summary>
        /// Fits the circle inside the sprite. A 64×32 sprite gives radius 16 (half the smaller
        /// side), centred at (32, 16), and by default the circle follows the element's rotation.
        /// </summary>
        public CollisionCircle(Texture2DSprites texture2DSprites, bool ignoreAngle = false)
            : this(texture2DSprites,
                    texture2DSprites.TaileSprite.X > texture2DSprites.TaileSprite.Y
                    ? texture2DSprites.TaileSprite.Y / 2
                    : texture2DSprites.TaileSprite.X / 2, ignoreAngle)
        {

        }

        public CollisionCircle(Texture2DSprites texture2DSprites, float rayon, bool ignoreAngle)
            : this(texture2DSprites.TaileSprite / 2, rayon, ignoreAngle)
        {

        }

        public override bool IsInCollision(ElementPhysique element, ElementPhysique otherElement, CollisionShape otherShape)
        {
            // Offset from the element's centre to the shape centre, so that flipping and rotation
            // act around PositionCentre.
            Vector2 positionRelative = element.Position + this.PositionRelative - element.PositionCentre;

            if (element.FlipHorizontally || element.FlipVertically)
            {
                positionRelative *= new Vector2(element.FlipHorizontally ? -1 : 1, element.FlipVertically ? -1 : 1);
            }

            if (!this.IgnoreAngle)
            {
                positionRelative = Vector2.Transform(positionRelative, Matrix.CreateRotationZ(element.AngleRad));
            }

            Vector2 position = element.PositionCentre + positionRelative;

            Vector2 positionRelativeOtherElement = otherElement.Position + otherShape.PositionRelative - otherElement.PositionCentre;

            if (otherElement.FlipHorizontally || otherElement.FlipVertically)
            {
                positionRelativeOtherElement *= new Vector2(otherElement.FlipHorizontally ? -1 : 1, otherElement.FlipVertically ? -1 : 1);
            }

            if (!otherShape.IgnoreAngle)
            { 
                positionRelativeOtherElement = Vector2.Transform(positionRelativeOtherElement, Matrix.CreateRotationZ(otherElement.AngleRad));
            }

            Vector2 otherPosition = otherElement.PositionCentre + positionRelativeOtherElement;
            
            if (otherShape is CollisionCircle otherCircle)
            {
                // Strict comparison: circles that exactly touch are not in collision.
                return Vector2.Distance(position, otherPosition) < this.Rayon + otherCircle.Rayon;
            }

            throw new NotSupportedException("Forme de collision non supportée");
        }
    }
}
