/*
 * Moving action created without limits: it passes a null PotentielMouvement to MovingAction, so
 * Execute leaves the behavior untouched unless limits are later assigned through the public
 * property. It still takes part in trigger handling and ordering.
 */
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Triggers;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Actions
{
    public class MovingActionNull : MovingAction
    {
        public MovingActionNull(MovingBehavior movingBehavior, params Trigger[] triggers)
            : base(movingBehavior, null, triggers)
        {

        }

        public MovingActionNull(int actionOrder, MovingBehavior movingBehavior, params Trigger[] triggers)
            : base(actionOrder, movingBehavior, null, triggers)
        {

        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
        }
    }
}
