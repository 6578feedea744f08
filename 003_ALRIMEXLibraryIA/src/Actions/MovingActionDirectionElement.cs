/*
 * Steers an element toward another element by working out a new direction on each execution. The
 * unit vector toward the target's centre replaces the direction held by the MovingActionDirection
 * base, and base.Execute then does the moving.
 */
namespace ALRIMEX.Library.IA.Actions
{
    using Microsoft.Xna.Framework;
    using ALRIMEX.Library.Graphisme2D.Elements;
    using ALRIMEX.Library.IA.Behaviors;
    using ALRIMEX.Library.IA.Triggers;
    using System;

    public class MovingActionDirectionElement : MovingActionDirection
    {
        protected Element2D ElementCible { get; set; }

        public MovingActionDirectionElement(Element2D elementCible, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement = null, params Trigger[] triggers)
            : this(elementCible, 0, movingBehavior, potentielMouvement, triggers)
        {
        }

        public MovingActionDirectionElement(Element2D elementCible, int actionOrder, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : base(Vector2.Zero, actionOrder, movingBehavior, potentielMouvement, false, triggers)
        {
            this.ElementCible = elementCible;
        }

        public override void Execute(GameTime gameTime)
        {
            // With no behavior attached, no direction is computed and base.Execute is not called.
            if (this.Behavior != null)
            {
                float differenceX = this.ElementCible.PositionCentre.X - this.Behavior.ElementPhysique.PositionCentre.X;
                float differenceY = this.ElementCible.PositionCentre.Y - this.Behavior.ElementPhysique.PositionCentre.Y;
                // Only the angle of the offset is kept, so the distance does not matter: an offset
                // of (3, 4) gives atan2(4, 3) and a direction of (0.6, 0.8).
                var theta = (float)Math.Atan2(differenceY, differenceX);

                this.Direction = new Vector2((float)Math.Cos(theta), (float)Math.Sin(theta));
                base.Execute(gameTime);
            }
        }
    }
}
