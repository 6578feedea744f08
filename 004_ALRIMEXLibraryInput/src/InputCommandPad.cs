/*
 * Maps gamepad buttons, triggers or thumbstick directions to a command value for one player, with
 * ButtonMax on the positive side and the optional ButtonMin on the negative side. Digital buttons
 * give -1, 0 or 1. Triggers and thumbsticks scale that unit by the analog reading, so values stay
 * between -1 and 1 and the manager's dead zone can filter small movements. Without a player index,
 * GetValue always returns 0.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ALRIMEX.Library.Input
{
    public class InputCommandPad : InputCommand
    {
        public Buttons ButtonMax { get; set; }

        public Buttons? ButtonMin { get; set; }

        public InputCommandPad(string command, Buttons inputMax)
            : this(command, inputMax, TimeSpan.Zero)
        { }

        public InputCommandPad(string command, Buttons inputMax, TimeSpan delaiRepetition)
            : this(command, inputMax, delaiRepetition, null)
        { }

        /// <summary>
        /// deadZone overrides InputManager.DeadZone for this command alone; null keeps the
        /// manager's value.
        /// </summary>
        public InputCommandPad(string command, Buttons inputMax, TimeSpan delaiRepetition, float? deadZone)
            : this(command, inputMax, null, delaiRepetition, deadZone)
        { }

        public InputCommandPad(string command, Buttons inputMax, Buttons? inputMin)
            : this(command, inputMax, inputMin, TimeSpan.Zero)
        { }

        public InputCommandPad(string command, Buttons inputMax, Buttons? inputMin, TimeSpan delaiRepetition)
            : this(command, inputMax, inputMin, delaiRepetition, null)
        { }

        public InputCommandPad(string command, Buttons inputMax, Buttons? inputMin, TimeSpan delaiRepetition, float? deadZone)
            : base(command, delaiRepetition, deadZone)
        {
            ButtonMax = inputMax;
            ButtonMin = inputMin;
        }

        public override float GetValue(PlayerIndex? playerIndex)
        {
            float value = 0f;

            // A null player index skips reading the pad entirely and leaves the value at 0.
            if (playerIndex.HasValue)
            {
                bool isKeyDown = false;
                bool isKeyMinDown = false;

                GamePadState state = GamePad.GetState(playerIndex.Value);

                isKeyDown = state.IsButtonDown(ButtonMax);

                if (ButtonMin.HasValue)
                {
                    isKeyMinDown = state.IsButtonDown(ButtonMin.Value);
                }

                // Both held cancel out to 0.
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

                // Analog bindings replace the unit 1 with the matching axis: a left trigger at 0.6
                // gives 0.6, and LeftThumbstickLeft with X at -0.7 gives -0.7 before the sign
                // correction below.
                if (value == 1f)
                {
                    if (ButtonMax == Buttons.LeftTrigger)
                    {
                        value = value * state.Triggers.Left;
                    }
                    else if (ButtonMax == Buttons.RightTrigger)
                    {
                        value = value * state.Triggers.Right;
                    }
                    else if (ButtonMax == Buttons.LeftThumbstickDown ||
                        ButtonMax == Buttons.LeftThumbstickUp)
                    {
                        value = value * state.ThumbSticks.Left.Y;
                    }
                    else if (ButtonMax == Buttons.LeftThumbstickLeft ||
                             ButtonMax == Buttons.LeftThumbstickRight)
                    {
                        value = value * state.ThumbSticks.Left.X;
                    }
                    else if (ButtonMax == Buttons.RightThumbstickDown ||
                             ButtonMax == Buttons.RightThumbstickUp)
                    {
                        value = value * state.ThumbSticks.Right.Y;
                    }
                    else if (ButtonMax == Buttons.RightThumbstickLeft ||
                             ButtonMax == Buttons.RightThumbstickRight)
                    {
                        value = value * state.ThumbSticks.Right.X;
                    }

                    // Keeps the positive side positive whatever the axis sign, so -0.7 becomes
                    // 0.7; this is needed because down and left directions read negative axis
                    // values.
                    if (value < 0)
                    {
                        value = -value;
                    }
                }
                else if (value == -1f)
                {
                    // Same mapping for the negative side. The comparisons written without HasValue
                    // still behave, because a lifted comparison with a null ButtonMin is false,
                    // and value is only -1 when ButtonMin is set.
                    if (ButtonMin.HasValue && ButtonMin.Value == Buttons.LeftTrigger)
                        value = value * state.Triggers.Left;
                    else if (ButtonMin.HasValue && ButtonMin.Value == Buttons.RightTrigger)
                        value = value * state.Triggers.Right;
                    else if (ButtonMin == Buttons.LeftThumbstickDown || ButtonMin == Buttons.LeftThumbstickUp)
                        value = value * state.ThumbSticks.Left.Y;
                    else if (ButtonMin == Buttons.LeftThumbstickLeft || ButtonMin == Buttons.LeftThumbstickRight)
                        value = value * state.ThumbSticks.Left.X;
                    else if (ButtonMin == Buttons.RightThumbstickDown || ButtonMin == Buttons.RightThumbstickUp)
                        value = value * state.ThumbSticks.Right.Y;
                    else if (ButtonMin == Buttons.RightThumbstickLeft || ButtonMin == Buttons.RightThumbstickRight)
                        value = value * state.ThumbSticks.Right.X;

                    // Forces the negative side negative: ButtonMin LeftThumbstickUp with Y at 0.8
                    // gives -0.8, and a down direction with Y at -0.8 gives 0.8, which is flipped
                    // to -0.8.
                    if (value > 0)
                    {
                        value = -value;
                    }
                }
            }

            return value;
        }
    }
}
