/*
 * Gamepad manager that, after the base command events, tracks connection changes and reports each
 * thumbstick as a vector event. Connected and Disconnected fire only when the connection state
 * changes. Each stick sends its vector on every frame it is past the dead zone, then a single
 * "Off" event when it falls back inside.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ALRIMEX.Library.Input
{
    public class InputManagerPad : InputManager
    {
        /// <summary>
        /// True while the stick is inside the dead zone, so the Off event is raised only once per
        /// release; both flags start true so no Off event fires at startup.
        /// </summary>
        private bool RightThumbSticksOff { get; set; }
        private bool LeftThumbSticksOff { get; set; }

        /// <summary>
        /// Si null il utilisera les valeurs par défaut
        /// </summary>
        public InputManagerPad(PlayerIndex? playerIndex, float deadZone, params InputCommand[] inputCommands)
            : base(playerIndex, deadZone, inputCommands)
        {
            RightThumbSticksOff = true;
            LeftThumbSticksOff = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (InputCommands != null && InputCommands.Count > 0 && IsActive)
            {
                // Without a player index, no pad is read and no vector or connection events fire.
                if (PlayerIndex.HasValue)
                {
                    GamePadState state = GamePad.GetState(PlayerIndex.Value);

                    if (state.IsConnected && !IsConnected)
                    {
                        OnConnected(new InputEventArgs(PlayerIndex));
                        IsConnected = true;
                    }

                    if (!state.IsConnected && IsConnected)
                    {
                        OnDisconnected(new InputEventArgs(PlayerIndex));
                        IsConnected = false;
                    }

                    Vector2 key = state.ThumbSticks.Right;

                    // Uses the stick's length against the manager's DeadZone, not per-command
                    // values: with a DeadZone of 0.25, a stick at (0.2, 0.2) has a length of about
                    // 0.28 and is reported.
                    if (key.Length() >= DeadZone)
                    {
                        RightThumbSticksOff = false;
                        OnVectorCommand(new VectorCommandEventArgs("RightThumbSticks", key));
                    }
                    else if (!RightThumbSticksOff)
                    {
                        RightThumbSticksOff = true;
                        OnVectorCommand(new VectorCommandEventArgs("RightThumbSticksOff", key));
                    }

                    key = state.ThumbSticks.Left;

                    if (key.Length() >= DeadZone)
                    {
                        LeftThumbSticksOff = false;
                        OnVectorCommand(new VectorCommandEventArgs("LeftThumbSticks", key));
                    }
                    else if (!LeftThumbSticksOff)
                    {
                        LeftThumbSticksOff = true;
                        OnVectorCommand(new VectorCommandEventArgs("LeftThumbSticksOff", key));
                    }
                }
            }
        }
    }
}
