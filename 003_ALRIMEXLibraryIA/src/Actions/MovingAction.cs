/*
 * Base for actions that, when their triggers allow it, tighten the limits a MovingBehavior moves
 * under. The constructor requires a behavior and stores an optional set of limits. Execute copies
 * acceleration, speed and angular speed onto the behavior's PotentielMouvement only where the
 * behavior's value is negative or larger than this action's, so when several actions run in the
 * same frame the smallest limit wins. Subclasses set PotentielMouvement before calling
 * base.Execute to choose the limits for that frame.
 */
using System;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Triggers;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Actions
{
    public abstract class MovingAction : TriggeredAction
    {
        /// <summary>
        /// Behavior the limits are written to; set in the constructor, which rejects null.
        /// </summary>
        protected MovingBehavior Behavior { get; set; }

        /// <summary>
        /// Limits this action imposes; when null, Execute changes nothing.
        /// </summary>
        public PotentielMouvement PotentielMouvement { get; set; }

        public MovingAction(MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : this(0, movingBehavior, potentielMouvement, triggers)
        {

        }

        public MovingAction(int actionOrder, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : base(actionOrder, triggers)
        {
            if (movingBehavior == null)
            {
                throw new ArgumentNullException("MovingBehavior doit avoir une valeur");
            }

            this.Behavior = movingBehavior;
            this.PotentielMouvement = potentielMouvement;
        }

        public override void Execute(GameTime gameTime)
        {
            if (this.Behavior != null && this.PotentielMouvement != null)
            {
                // A behavior with no acceleration takes this action's value, if there is one. A
                // behavior with a value is replaced when that value is negative or above this
                // action's, and a negative value is overwritten even when this action's
                // acceleration is null.
                if (this.Behavior.PotentielMouvement.Acceleration.HasValue)
                {
                    if (this.Behavior.PotentielMouvement.Acceleration < 0
                        || (this.PotentielMouvement.Acceleration.HasValue && this.Behavior.PotentielMouvement.Acceleration > this.PotentielMouvement.Acceleration.Value))
                    {
                        this.Behavior.PotentielMouvement.Acceleration = this.PotentielMouvement.Acceleration;
                    }
                }
                else if (this.PotentielMouvement.Acceleration != null)
                {
                    this.Behavior.PotentielMouvement.Acceleration = this.PotentielMouvement.Acceleration;
                }

                // Speed follows the same rule without the null case. A behavior speed of -1 with
                // an action speed of 50 becomes 50, a second action at 30 lowers it to 30, and a
                // third at 80 leaves it at 30.
                if (this.Behavior.PotentielMouvement.Vitesse < 0 || this.Behavior.PotentielMouvement.Vitesse > this.PotentielMouvement.Vitesse)
                {
                    this.Behavior.PotentielMouvement.Vitesse = this.PotentielMouvement.Vitesse;
                }

                // Angular speed follows the acceleration rule, including the case where a negative
                // value is replaced by null.
                if (this.Behavior.PotentielMouvement.VitesseAngulaire.HasValue)
                {
                    if (this.Behavior.PotentielMouvement.VitesseAngulaire < 0
                        || (this.PotentielMouvement.VitesseAngulaire.HasValue && this.Behavior.PotentielMouvement.VitesseAngulaire > this.PotentielMouvement.VitesseAngulaire.Value))
                    {
                        this.Behavior.PotentielMouvement.VitesseAngulaire = this.PotentielMouvement.VitesseAngulaire;
                    }
                }
                else if (this.PotentielMouvement.VitesseAngulaire.HasValue)
                {
                    this.Behavior.PotentielMouvement.VitesseAngulaire = this.PotentielMouvement.VitesseAngulaire;
                }
            }
        }
    }
}
