/*
 * Event data carrying the player index an input event came from, or null when no player is bound.
 */
using System;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.Input
{
    public class InputEventArgs : EventArgs
    {
        public PlayerIndex? PlayerIndex { get; set; }

        public InputEventArgs(PlayerIndex? playerIndex)
        {
            PlayerIndex = playerIndex;
        }
    }
}
