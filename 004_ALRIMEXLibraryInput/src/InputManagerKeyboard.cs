/*
 * Keyboard manager that can also turn mouse motion into a "Mouse" vector event, treating the
 * cursor like a joystick that is recentred every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ALRIMEX.Library.Input
{
    public class InputManagerKeyboard : InputManager
    {
        public bool UseMouse { get; set; }

        public InputManagerKeyboard(bool useMouse, float deadZone, params InputCommand[] inputCommands)
            : base(Microsoft.Xna.Framework.PlayerIndex.One, deadZone, inputCommands)
        {
            UseMouse = useMouse;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (InputCommands != null && InputCommands.Count > 0 && IsActive && UseMouse)
            {
                MouseState state = Mouse.GetState();

                // The offset from the anchor point 100,100 is scaled by 10 pixels per unit and
                // clamped, with Y inverted so that up is positive: a cursor at 115,95 gives x = 1
                // and y = 0.5.
                float x = MathHelper.Clamp((state.X - 100f) / 10, -1f, 1f);
                float y = MathHelper.Clamp((100f - state.Y) / 10, -1f, 1f);
                // Recentring ensures the next frame measures only new movement.
                Mouse.SetPosition(100, 100);
                if (x != 0f || y != 0f)
                {
                    OnVectorCommand(new VectorCommandEventArgs("Mouse", new Vector2(x, y)));
                }
            }
        }
    }
}
