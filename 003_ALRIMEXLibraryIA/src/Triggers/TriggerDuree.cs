using Microsoft.Xna.Framework;
using System;

namespace ALRIMEX.Library.IA.Triggers
{
    /// <summary>
    /// Stays true until the countdown drops below zero, so a zero duration is already triggered.
    /// </summary>
    public class TriggerDuree : Trigger
    {
        #region // Propriétés

        protected TimeSpan Duree { get; set; }
        protected TimeSpan DureeBase { get; set; }
        #endregion

        #region // Propriétés de gestion

        public override bool IsTriggered
        {
            get
            {
                return Duree >= TimeSpan.Zero;
            }
        }

        #endregion

        #region // Constructeur

        public TriggerDuree(TimeSpan duree)
        {
            Duree = duree;
            DureeBase = duree;
        }
        #endregion

        #region // Méthodes

        public override void Reinitialise()
        {
            Duree = DureeBase;
        }

        public override void Update(GameTime gameTime)
        {
            // Counting stops once the value is below zero, so it can go at most one frame past
            // zero and a duration reaching exactly zero still expires.
            if (Duree >= TimeSpan.Zero)
            {
                Duree -= TimeSpan.FromMilliseconds(gameTime.ElapsedGameTime.TotalMilliseconds);
            }
        }

        #endregion
    }
}
