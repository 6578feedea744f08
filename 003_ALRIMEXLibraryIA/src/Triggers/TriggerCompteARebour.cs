/*
 * Countdown trigger. Update subtracts the elapsed time from the remaining delay, IsTriggered
 * becomes true once that delay is below zero, and Reinitialise restarts it from the interval. A
 * null delay counts as already triggered.
 */
using System;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public class TriggerCompteARebour : Trigger
    {
        protected TimeSpan? DelaiProchainDeclenchement { get; set; }

        protected TimeSpan? DelaiEntreDeclenchement { get; set; }

        public override bool IsTriggered 
        {
            get
            {
                if (this.DelaiProchainDeclenchement == null || this.DelaiProchainDeclenchement < TimeSpan.Zero)
                {
                    return true;
                }

                return false;
            } 
        }

        /// <summary>
        /// Uses the same delay for the first firing and for each later one.
        /// </summary>
        public TriggerCompteARebour(TimeSpan? delaiEntreDeclenchement)
            :this(delaiEntreDeclenchement, delaiEntreDeclenchement)
        {

        }

        public TriggerCompteARebour(TimeSpan? delaiDeclenchementInitiale, TimeSpan? delaiEntreDeclenchement)
        {
            this.DelaiProchainDeclenchement = delaiDeclenchementInitiale;
            this.DelaiEntreDeclenchement = delaiEntreDeclenchement;
        }

        /// <summary>
        /// With a null interval the remaining delay is kept, so a trigger that has already fired
        /// stays triggered.
        /// </summary>
        public override void Reinitialise()
        {
            if (this.DelaiEntreDeclenchement != null)
            {
                this.DelaiProchainDeclenchement = new TimeSpan(this.DelaiEntreDeclenchement.Value.Ticks);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Counts on through zero and stops once below it, so a delay reaching exactly zero
            // still fires on the next frame.
            if (this.DelaiProchainDeclenchement != null && this.DelaiProchainDeclenchement >= TimeSpan.Zero)
            {
                // With 25 ms frames, a 50 ms delay goes 25, 0, then -25, and fires on the third
                // update.
                this.DelaiProchainDeclenchement -= TimeSpan.FromMilliseconds(gameTime.ElapsedGameTime.TotalMilliseconds);
            }
        }
    }
}
