/*
 * Event data for InputManager's down and up events, carrying the command name and the value
 * GetValue produced, or 0 on release.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.Input
{
    public class InputCommandEventArgs : InputEventArgs
    {
        public string Command { get; set; }

        public float Value { get; set; }

        /// <summary>
        /// Value defaults to 1, as for a plain press.
        /// </summary>
        public InputCommandEventArgs(PlayerIndex? playerIndex, string command)
            : this(playerIndex , command, 1f)
        {}

        public InputCommandEventArgs(PlayerIndex? playerIndex, string command, float value)
            : base(playerIndex)
        {
            Command = command;
            Value = value;
        }
    }
}
