/*
 * Trigger set by hand: Declenche flips its state and Reinitialise clears it. With auto-reset on
 * the owning action, one call to Declenche gives one Execute.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public class TriggerManuelSwitch : Trigger
    {
        protected bool isTriggered { get; set; }

        public override bool IsTriggered 
        {
            get
            {
                if (this.isTriggered)
                {
                    return true;
                }

                return false;
            } 
        }

        public TriggerManuelSwitch()
            : this(false)
        {

        }

        public TriggerManuelSwitch(bool initialState)
        {
            this.isTriggered = initialState;
        }

        /// <summary>
        /// Returns to false even when the trigger was created true.
        /// </summary>
        public override void Reinitialise()
        {
            this.isTriggered = false;
        }

        /// <summary>
        /// Toggles, so calling it while the trigger is already true turns it off.
        /// </summary>
        public void Declenche()
        {
            this.isTriggered = !this.isTriggered;
        }
    }
}
