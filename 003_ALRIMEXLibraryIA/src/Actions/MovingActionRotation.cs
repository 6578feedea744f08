/*
 * Sets a constant rotation speed on the controlled physical element each time the action executes,
 * then runs the base movement logic; no movement potential is passed to the base.
 */
using ALRIMEX.Library.IA.Triggers;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.IA.Behaviors;

namespace ALRIMEX.Library.IA.Actions
{
    public class MovingActionRotation : MovingAction
    {
        #region // Propriétés

        public virtual float VitesseRotation { get; set; }
        #endregion

        #region // Constructeur

        public MovingActionRotation(float vitesseRotation, MovingBehavior movingBehavior, params Trigger[] triggers)
            : this(vitesseRotation, 0, movingBehavior, triggers)
        {
            
        }

        public MovingActionRotation(float vitesseRotation, int actionOrder, MovingBehavior movingBehavior, params Trigger[] triggers)
            : base(actionOrder, movingBehavior,null, triggers)
        {
            VitesseRotation = vitesseRotation;
        }
        #endregion

        #region // Propriétés de gestion

        public override void Execute(GameTime gameTime)
        {
            if (Behavior != null)
            {
                if (Behavior.ElementPhysique != null)
                {
                    // The value is written directly onto the element, so it stays in force after
                    // the action stops until something else overwrites it.
                    Behavior.ElementPhysique.VitesseRotation = VitesseRotation;
                }
            }

            base.Execute(gameTime);
        }
        #endregion
    }
}
