/*
 * Pushes an element away from a fixed point by adding a unit vector that points away from it to
 * the behavior's desired direction. The vector is added rather than assigned, so several actions
 * on the same behavior combine into one direction. base.Execute runs afterwards even when no
 * behavior is attached.
 */
namespace ALRIMEX.Library.IA.Actions
{
    using Microsoft.Xna.Framework;
    using ALRIMEX.Library.IA.Behaviors;
    using ALRIMEX.Library.IA.Triggers;

    public class MovingActionFuite : MovingAction
    {
        protected virtual Vector2 Position { get; set; }

        protected float? DistanceSecurite { get; set; }

        public MovingActionFuite(Vector2 position, float? distanceSecurite, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : this(position, distanceSecurite, 0, movingBehavior, potentielMouvement, triggers)
        {
        }

        public MovingActionFuite(Vector2 position, float? distanceSecurite, int actionOrder, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : base(actionOrder, movingBehavior, potentielMouvement, triggers)
        {
            this.Position = position;
            this.DistanceSecurite = distanceSecurite;
        }

        public override void Execute(GameTime gameTime)
        {
            if (this.Behavior != null)
            {
                float differenceX = this.Position.X - this.Behavior.ElementPhysique.PositionCentre.X;
                float differenceY = this.Position.Y - this.Behavior.ElementPhysique.PositionCentre.Y;

                // Negating the offset from the element to the point gives the direction away from
                // it: element at (3, 4) and point at the origin give (3, 4), length 5, unit vector
                // (0.6, 0.8).
                var vecteur = Vector2.Negate(new Vector2(differenceX, differenceY));
                float longueur = vecteur.Length();
                vecteur.Normalize();


                // A null DistanceSecurite means the element always flees. Otherwise it flees only
                // while closer than that distance, and the test is strict, so at exactly that
                // distance no push is added.
                if (this.DistanceSecurite == null || (longueur < this.DistanceSecurite))
                {
                    if (this.Behavior.DesiredMouvement.Direction != null)
                    {
                        this.Behavior.DesiredMouvement.Direction += vecteur;
                    }
                    else
                    {
                        this.Behavior.DesiredMouvement.Direction = vecteur;
                    }
                }
            }

            base.Execute(gameTime);
        }
    }
}
