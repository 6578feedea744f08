/*
 * Maps mouse buttons or wheel movement to a command value, with ButtonMax giving the positive
 * direction and the optional ButtonMin the negative one. Buttons yield -1, 0 or 1, but wheel
 * bindings are scaled by how far the wheel moved since the previous call, so the result can exceed
 * 1 in magnitude. LastWheelValue is the only state kept between calls and is overwritten on every
 * GetValue. A second poll in the same frame therefore sees no wheel movement.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ALRIMEX.Library.Input
{
    public class InputCommandMouse : InputCommand
    {
        public MouseButtons ButtonMax { get; set; }

        public MouseButtons? ButtonMin { get; set; }

        /// <summary>
        /// Scroll wheel total seen on the previous GetValue call; it starts at 0, so the first call
        /// compares against 0.
        /// </summary>
        protected float LastWheelValue { get; set; }

        public InputCommandMouse(string command, MouseButtons inputMax)
            : this(command, inputMax, TimeSpan.Zero)
        { }

        public InputCommandMouse(string command, MouseButtons inputMax, TimeSpan delaiRepetition)
            : this(command, inputMax, null, delaiRepetition)
        { }

        public InputCommandMouse(string command, MouseButtons inputMax, MouseButtons? inputMin)
            : this(command, inputMax, inputMin, TimeSpan.Zero)
        { }

        public InputCommandMouse(string command, MouseButtons inputMax, MouseButtons? inputMin, TimeSpan delaiRepetition)
            : base(command, delaiRepetition)
        {
            ButtonMax = inputMax;
            ButtonMin = inputMin;
        }

        /// <summary>
        /// Ignores playerIndex and reads the single shared mouse state.
        /// </summary>
        public override float GetValue(PlayerIndex? playerIndex)
        {
            float value = 0f;
            MouseState state = Mouse.GetState();

            bool isKeyDown = false;
            bool isKeyMinDown = false;

            switch (ButtonMax)
            {
                case MouseButtons.Left:
                    isKeyDown = state.LeftButton == ButtonState.Pressed;
                    break;
                
                case MouseButtons.Right:
                    isKeyDown = state.RightButton == ButtonState.Pressed;
                    break;

                case MouseButtons.Middle:
                    isKeyDown = state.MiddleButton == ButtonState.Pressed;
                    break;

                // Wheel movement counts as pressed when the wheel total changed in that direction
                // since the last call.
                case MouseButtons.WheelUp:
                    isKeyDown = state.ScrollWheelValue > LastWheelValue;
                    break;

                case MouseButtons.WheelDown:
                    isKeyDown = state.ScrollWheelValue < LastWheelValue;
                    break;

                case MouseButtons.XButton1:
                    isKeyDown = state.XButton1 == ButtonState.Pressed;
                    break;

                case MouseButtons.XButton2:
                    isKeyDown = state.XButton2 == ButtonState.Pressed;
                    break;
            }

            if (ButtonMin.HasValue)
            {
                switch (ButtonMin.Value)
                {
                    case MouseButtons.Left:
                        isKeyMinDown = state.LeftButton == ButtonState.Pressed;
                        break;

                    case MouseButtons.Right:
                        isKeyMinDown = state.RightButton == ButtonState.Pressed;
                        break;

                    case MouseButtons.Middle:
                        isKeyMinDown = state.MiddleButton == ButtonState.Pressed;
                        break;

                    case MouseButtons.WheelUp:
                        isKeyMinDown = state.ScrollWheelValue > LastWheelValue;
                        break;

                    case MouseButtons.WheelDown:
                        isKeyMinDown = state.ScrollWheelValue < LastWheelValue;
                        break;

                    case MouseButtons.XButton1:
                        isKeyMinDown = state.XButton1 == ButtonState.Pressed;
                        break;

                    case MouseButtons.XButton2:
                        isKeyMinDown = state.XButton2 == ButtonState.Pressed;
                        break;
                }
            }

            // Both inputs active cancel out to 0.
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

            // Wheel bindings replace the unit value with the wheel delta: with LastWheelValue at 0
            // and ScrollWheelValue at 120, WheelUp as ButtonMax gives 1 * 120 = 120.
            if (value == 1f)
            {
                if (ButtonMax == MouseButtons.WheelUp)
                {
                    value = value * (state.ScrollWheelValue - LastWheelValue);
                }
                else if (ButtonMax == MouseButtons.WheelDown)
                {
                    // Negating the negative delta keeps the positive side positive: a wheel moving
                    // from 240 to 120 gives -(120 - 240) = 120.
                    value = value * (-(state.ScrollWheelValue - LastWheelValue));
                }
            }
            else if (value == -1f)
            {
                // On the negative side the result stays negative: ButtonMin WheelUp moving from 0
                // to 120 gives -1 * 120 = -120.
                if (ButtonMin.HasValue && ButtonMin.Value == MouseButtons.WheelUp)
                {
                    value = value * (state.ScrollWheelValue - LastWheelValue);
                }
                else if (ButtonMin.HasValue && ButtonMin.Value == MouseButtons.WheelDown)
                {
                    value = value * (-(state.ScrollWheelValue - LastWheelValue));
                }
            }

            // Stored after the comparisons so the next call measures only movement since this one;
            // without it a single scroll would keep reading as active on every later frame.
            LastWheelValue = state.ScrollWheelValue;
            return value;
        }
    }
}
