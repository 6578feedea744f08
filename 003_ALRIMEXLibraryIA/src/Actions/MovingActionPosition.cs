/*
 * Steers an element toward a fixed point and, when asked, lowers its speed limit so that it does
 * not overshoot. Each Execute adds the unit vector toward the target to the behavior's desired
 * direction. It then picks limits for this frame from the action's base limits or from the
 * element's own, and hands them to MovingAction.Execute for clamping. An optional auto-stop
 * trigger, added in the constructor, makes distance to the target part of the condition for
 * running the action.
 */
using System;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Triggers;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Actions
{
    public class MovingActionPosition : MovingAction
    {
        /// <summary>
        /// Target point, compared with the element's PositionCentre.
        /// </summary>
        protected virtual Vector2 Position { get; set; }

        /// <summary>
        /// Limits given at construction, kept apart from PotentielMouvement, which Execute
        /// overwrites frame by frame.
        /// </summary>
        protected PotentielMouvement PotentielMouvementBase { get; set; }

        protected virtual bool SlowBeforePosition { get; set; }

        /// <summary>
        /// Gates every speed adjustment in Execute; the constructor sets it from the same argument
        /// as SlowBeforePosition, so both flags start equal.
        /// </summary>
        protected bool StopOnPosition { get; set; }

        public MovingActionPosition(Vector2 position, bool slowBeforePosition, float? autoStopTriggerDistance,
                                    MovingBehavior movingBehavior, PotentielMouvement potentielMouvement = null, params Trigger[] triggers)
            :this(position, slowBeforePosition, autoStopTriggerDistance, 0, movingBehavior, potentielMouvement, triggers)
        {

        }

        public MovingActionPosition(Vector2 position, bool slowBeforePosition, float? autoStopTriggerDistance, int actionOrder,
                                    MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : base(actionOrder, movingBehavior, potentielMouvement, triggers)
        {
            this.PotentielMouvementBase = potentielMouvement;

            // Adds a TriggerPosition on the target, using autoStopTriggerDistance (raised to at
            // least 1 by TriggerPosition), wrapped in a TriggerNegation. An action fires only when
            // all its triggers are true, so this trigger helps decide when the action runs.
            if (autoStopTriggerDistance.HasValue && movingBehavior != null)
            {
                this.Triggers.Add(new TriggerNegation(new TriggerPosition(movingBehavior.ElementPhysique, position, autoStopTriggerDistance.Value)));
            }

            this.StopOnPosition = slowBeforePosition;
            this.SlowBeforePosition = slowBeforePosition;

            this.Position = position;
        }

        public override void Execute(GameTime gameTime)
        {
            if (this.Behavior != null)
            {
                float x = this.Position.X - this.Behavior.ElementPhysique.PositionCentre.X;
                float y = this.Position.Y - this.Behavior.ElementPhysique.PositionCentre.Y;

                Vector2 direction = new Vector2(x, y);

                // Angle of the target as seen from the element's centre, compared below with the
                // element's own AngleRad.
                float angleRad = (float)Math.Atan2(y, x);

                float distance = direction.Length();

                // The normalized vector is used only when distance exceeds 1, so a zero-length
                // vector at the target never reaches the desired direction.
                direction.Normalize();

                // Within one unit of the target nothing is steered and PotentielMouvement keeps
                // last frame's value, but base.Execute still runs.
                if (distance > 1)
                {
                    if (this.Behavior.DesiredMouvement.Direction.HasValue)
                    {
                        // Adds rather than replaces, so directions written by other actions
                        // earlier in the same frame are summed.
                        this.Behavior.DesiredMouvement.Direction =
                            this.Behavior.DesiredMouvement.Direction + direction;
                    }
                    else
                    {
                        this.Behavior.DesiredMouvement.Direction = direction;
                    }

                    // Reference limits: the base limits when given, otherwise the element's own.
                    PotentielMouvement potentielMouvement = this.PotentielMouvementBase != null ? this.PotentielMouvementBase : this.Behavior.ElementPhysique.PotentielMouvement;

                    if (StopOnPosition)
                    {
                        // When the element faces more than 0.1 rad away from the target and is
                        // closer than the reference speed, speed is capped at the remaining
                        // distance, with no acceleration and an angular limit of -1.
                        if (Math.Abs(MathHelper.WrapAngle(angleRad - this.Behavior.ElementPhysique.AngleRad)) > 0.1f
                            && distance < potentielMouvement.Vitesse)
                        {
                            this.PotentielMouvement = new PotentielMouvement(null, distance, -1);
                        }
                        else if (this.SlowBeforePosition)
                        {
                            if (potentielMouvement.Acceleration.HasValue)
                            {
                                // Braking distance is v²/(2a). At speed 100 with acceleration 50
                                // it is 100, so from 100 units or less the speed cap drops to 0
                                // with acceleration -1.
                                float distanceDeceleration = (float)Math.Pow(this.Behavior.ElementPhysique.Vitesse, 2) / (2 * potentielMouvement.Acceleration.Value);

                                if (distanceDeceleration >= distance)
                                {
                                    this.PotentielMouvement = new PotentielMouvement(-1, 0, -1);
                                }
                                else
                                {
                                    // Restores the base limits. When none were given this is null,
                                    // and base.Execute then leaves the behavior as it is.
                                    this.PotentielMouvement = this.PotentielMouvementBase;
                                }
                            }
                            else
                            {
                                // Without an acceleration, slowing happens only when the target is
                                // within one frame's travel. Speed 120 over 1/60 s covers 2 units,
                                // so at 1.5 units the cap becomes 1.5.
                                if (distance < potentielMouvement.Vitesse * gameTime.ElapsedGameTime.TotalSeconds)
                                {
                                    this.PotentielMouvement = new PotentielMouvement(null, distance, -1);
                                }
                                else
                                {
                                    this.PotentielMouvement = this.PotentielMouvementBase;
                                }
                            }
                        }
                    }
                }
            }

            // Runs even when Behavior is null, because MovingAction checks for that itself.
            base.Execute(gameTime);
        }
    }
}
