using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    /// <summary>
    /// Trigger bascule
    /// Le trigger avec un premier trigger permettant de declencher un debut effect de bascule (trigger start)
    /// Il a un deuxieme trigger permettant de declencher un fin de l effet de bascule
    /// </summary>
    public class TriggerBascule : Trigger
    {
        #region // Propriétés

        protected Trigger TriggerStart { get; set; }
        protected Trigger TriggerStop { get; set; }

        private bool isTriggered;
        #endregion

        #region // Propriétés de gestion

        /// <summary>
        /// Latched state changed only by Update, not by reading it.
        /// </summary>
        public override bool IsTriggered
        {
            get
            {
                return isTriggered;
            }

        }

        #endregion

        #region // Constructeur

        public TriggerBascule(Trigger triggerStart, Trigger triggerStop)
        {
            TriggerStart = triggerStart;
            TriggerStop = triggerStop;
        }
        #endregion

        #region // Triggers

        public override void Update(GameTime gameTime)
        {
            if (!isTriggered)
            {
                // A null start trigger switches the state on immediately.
                if (TriggerStart == null || TriggerStart.IsTriggered)
                {
                    isTriggered = true;
                    // The return stops the stop trigger from being checked in the same update, so
                    // the state stays on for at least one update.
                    return;
                }
            }

            if (isTriggered)
            {
                // A null stop trigger switches the state off on the next update.
                if (TriggerStop == null || TriggerStop.IsTriggered)
                {
                    isTriggered = false;
                }
            }
        }
        #endregion
    }
}
