/*
 * Maps one or two keyboard keys to a command value: KeyMax pushes +1 and the optional KeyMin
 * pushes -1, so a pair of keys can act as one axis. GetValue reads the keyboard state for the
 * given player index, or the default state when the index is null. It only ever yields -1, 0 or 1.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ALRIMEX.Library.Input
{
    public class InputCommandKeyboard : InputCommand
    {
        public Keys KeyMax { get; set; }

        public Keys? KeyMin { get; set; }

        public InputCommandKeyboard(string command, Keys inputMax)
            : this(command, inputMax, TimeSpan.Zero)
        { }

        public InputCommandKeyboard(string command, Keys inputMax, TimeSpan delaiRepetition)
            : this(command, inputMax, null, delaiRepetition)
        { }

        public InputCommandKeyboard(string command, Keys inputMax, Keys inputMin)
            : this(command, inputMax, inputMin, TimeSpan.Zero)
        { }

        /// <summary>
        /// A null KeyMin makes the command a single key that yields only 0 or 1.
        /// </summary>
        public InputCommandKeyboard(string command, Keys inputMax, Keys? inputMin, TimeSpan delaiRepetition)
            : base(command, delaiRepetition)
        {
            KeyMax = inputMax;
            KeyMin = inputMin;
        }

        public override float GetValue(PlayerIndex? playerIndex)
        {
            float value = 0f;
            bool isKeyDown = false;
            bool isKeyMinDown = false;

            if (playerIndex.HasValue)
            {
                isKeyDown = Keyboard.GetState(playerIndex.Value).IsKeyDown(KeyMax);

                if (KeyMin.HasValue)
                {
                    isKeyMinDown = Keyboard.GetState(playerIndex.Value).IsKeyDown(KeyMin.Value);
                }
            }
            else
            {
                isKeyDown = Keyboard.GetState().IsKeyDown(KeyMax);

                if (KeyMin.HasValue)
                {
                    isKeyMinDown = Keyboard.GetState().IsKeyDown(KeyMin.Value);
                }
            }

            // Both keys held cancel out to 0, so opposing keys bound to one axis give no movement
            // rather than favouring one side.
            if (isKeyDown && isKeyMinDown)
            {
                value = 0f;
            }
            else if (isKeyDown)
            {
                value = 1f;
            }
            else if (isKeyMinDown)
            {
                value = -1f;
            }

            return value;
        }
    }
}
