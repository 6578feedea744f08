/*
 * Flees from a moving element rather than a fixed point. On each execution it reads the target's
 * current centre and adds a unit escape vector to the behavior's desired direction. When the
 * pursuer is heading almost along the escape line, the vector is swapped for a diagonal so the
 * element sidesteps. SetCible can change the target at any time.
 */
namespace ALRIMEX.Library.IA.Actions
{
    using Microsoft.Xna.Framework;
    using ALRIMEX.Library.Graphisme2D.Elements;
    using ALRIMEX.Library.IA.Behaviors;
    using ALRIMEX.Library.IA.Triggers;

    public class MovingActionFuiteElement : MovingActionFuite
    {
        protected Element2D ElementCible { get; set; }

        protected override Vector2 Position { get; set; }

        public MovingActionFuiteElement(Element2D elementCible, float? distanceSecurite, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : this(elementCible, distanceSecurite, 0, movingBehavior, potentielMouvement, triggers)
        {
        }

        public MovingActionFuiteElement(Element2D elementCible, float? distanceSecurite, int actionOrder, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : base(Vector2.Zero, distanceSecurite, actionOrder, movingBehavior, potentielMouvement, triggers)
        {
            this.ElementCible = elementCible;
        }

        public void SetCible(Element2D cible)
        {
            this.ElementCible = cible;
        }

        public float? GetDistanceCible()
        {
            // Returns null when the behavior or the target is missing, so callers must handle the
            // case where there is no distance.
            if (this.Behavior != null && this.ElementCible != null)
            {
                return Vector2.Distance(this.ElementCible.PositionCentre, this.Behavior.ElementPhysique.PositionCentre);
            }

            return null;
        }

        public override void Execute(GameTime gameTime)
        {
            if (this.Behavior != null && this.ElementCible != null)
            {
                float differenceX = this.ElementCible.PositionCentre.X - this.Behavior.ElementPhysique.PositionCentre.X;
                float differenceY = this.ElementCible.PositionCentre.Y - this.Behavior.ElementPhysique.PositionCentre.Y;

                var vecteur = Vector2.Negate(new Vector2(differenceX, differenceY));
                vecteur.Normalize();

                // The pursuer's Direction is compared with the escape vector. Fleeing along (0, 1)
                // from a pursuer whose Direction is (0, 1) gives a difference of length 0, below
                // 0.4, and the vector becomes (1, 1) because a zero component counts as positive.
                if ((vecteur - this.ElementCible.Direction).Length() < .4f)
                {
                    // Each component keeps its own sign, so the diagonal still leads away from the
                    // pursuer. The result has length about 1.41 and is not normalised.
                    vecteur = new Vector2(vecteur.X < 0 ? -1 : 1, vecteur.Y < 0 ? -1 : 1);
                }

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
    }
}
