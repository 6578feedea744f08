/*
 * Event data carrying the Succes that has just become unlocked, raised through
 * SuccessManager.SuccesUnlocked.
 */
using System;

namespace ALRIMEX.Library.GamePlay.Success
{
    public class SuccesEventArgs:EventArgs
    {
        public Succes Succes
        {
            get;
            set;
        }

        public SuccesEventArgs(Succes succes)
        {
            this.Succes = succes;
        }
    }
}
