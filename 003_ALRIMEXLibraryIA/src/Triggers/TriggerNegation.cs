/*
 * Inverts another trigger: it is triggered exactly when the wrapped one is not. The movement
 * actions use it to keep running until a direction or position condition becomes true.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public class TriggerNegation : Trigger
    {
        #region // Propriétés

        /// <summary>
        /// Public, so the wrapped trigger can be swapped after construction.
        /// </summary>
        public Trigger Trigger { get; set; }

        #endregion

        #region // Propriétés de gestion

        public override bool IsTriggered
        {
            get
            {
                // With no wrapped trigger it is always triggered.
                return Trigger == null || !Trigger.IsTriggered;
            }
        }

        #endregion

        #region // Constructeurs

        public TriggerNegation(Trigger trigger)
        {
            this.Trigger = trigger;
        }

        #endregion

        #region // Méthodes

        public override void Update(GameTime gameTime)
        {
            // Update and Reinitialise forward to the wrapped trigger, when there is one.
            if (Trigger != null)
                Trigger.Update(gameTime);

            base.Update(gameTime);
        }

        public override void Reinitialise()
        {
            if (Trigger != null)
                Trigger.Reinitialise();

            base.Reinitialise();
        }

        #endregion
    }
}
