/*
 * Steers a MovingBehavior toward a fixed direction vector. Execute adds the vector to the
 * behavior's desired direction when one is already set for the frame, so several direction actions
 * combine; for example (1,0) and (0,1) give (1,1).
 */
using ALRIMEX.Library.IA.Triggers;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.IA.Behaviors;

namespace ALRIMEX.Library.IA.Actions
{
    public class MovingActionDirection : MovingAction
    {
        #region // Propriétés

        public virtual Vector2 Direction { get; set; }
        #endregion

        #region // Constructeur

        public MovingActionDirection(Vector2 direction, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement = null, bool autoTriggerDirection = false, params Trigger[] triggers)
            : this(direction, 0, movingBehavior, potentielMouvement, autoTriggerDirection, triggers)
        {
            
        }

        public MovingActionDirection(Vector2 direction, int actionOrder, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, bool autoTriggerDirection = false, params Trigger[] triggers)
            : base(actionOrder, movingBehavior, potentielMouvement, triggers)
        {
            Direction = direction;

            // Keeps the action triggered only until the element faces the normalized direction,
            // after which the negation turns false; movingBehavior must be non-null here.
            if (autoTriggerDirection)
            {
                Triggers.Add(new TriggerNegation(new TriggerDirection(movingBehavior.ElementPhysique, direction)));
            }
        }
        #endregion

        #region // Propriétés de gestion

        public override void Execute(GameTime gameTime)
        {
            if (Behavior != null)
            {
                if (Behavior.DesiredMouvement.Direction != null)
                {
                    Behavior.DesiredMouvement.Direction += Direction;
                }
                else
                {
                    // The first direction action of a frame sets the value outright.
                    Behavior.DesiredMouvement.Direction = Direction;
                }
            }

            base.Execute(gameTime);
        }
        #endregion
    }
}
