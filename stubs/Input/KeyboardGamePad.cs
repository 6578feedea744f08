// Stand-in for the gamepad (a device): the game is played with an Xbox 360 pad only and reads it through
// GamePad.GetState. This component attaches an SDL virtual game controller (through MonoGame's own SDL2) and feeds
// it every frame from the keyboard, so the game can be played from a keyboard and driven with xdotool. The pad is
// player one; it is seen as connected from the second Update.
//
//   Keyboard                 Pad
//   W A S D                  left stick (move; menus)
//   arrow keys               right stick (aim and shoot) and D-pad (menus)
//   Space                    A (Ok)
//   Backspace, Escape        B (Cancel)
//   X, Y                     X, Y
//   Enter                    Start (pause)
//   Tab                      Back
//   Q, E                     left and right shoulders (damage type, weapon)
//   Z, C                     left and right triggers (energy shield, bullet shield)
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    /// <summary>
    /// A virtual pad driven by the keyboard.
    /// </summary>
    public class KeyboardGamePad : GameComponent
    {
        private const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(Sdl)]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        // SDL game controller buttons, in SDL's order: A, B, X, Y, Back, Guide, Start, LeftStick, RightStick,
        // LeftShoulder, RightShoulder, DPadUp, DPadDown, DPadLeft, DPadRight.
        private static readonly Keys[][] boutons =
        {
            new[] { Keys.Space }, new[] { Keys.Back, Keys.Escape }, new[] { Keys.X }, new[] { Keys.Y },
            new[] { Keys.Tab }, new Keys[0], new[] { Keys.Enter }, new Keys[0], new Keys[0],
            new[] { Keys.Q }, new[] { Keys.E }, new[] { Keys.Up }, new[] { Keys.Down }, new[] { Keys.Left }, new[] { Keys.Right }
        };

        private IntPtr manette;

        public KeyboardGamePad(Game game) : base(game)
        {
        }

        public override void Initialize()
        {
            // Type 1 is SDL_JOYSTICK_TYPE_GAMECONTROLLER: 6 axes, 15 buttons, no hat.
            int index = SDL_JoystickAttachVirtual(1, 6, boutons.Length, 0);
            manette = index < 0 ? IntPtr.Zero : SDL_JoystickOpen(index);
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (manette != IntPtr.Zero)
            {
                KeyboardState clavier = Keyboard.GetState();
                for (int i = 0; i < boutons.Length; i++)
                {
                    SDL_JoystickSetVirtualButton(manette, i, (byte)(Array.Exists(boutons[i], clavier.IsKeyDown) ? 1 : 0));
                }
                // Axes: left X, left Y, right X, right Y (down is positive), left and right triggers
                // (SDL reads a trigger's whole range, so released is the minimum).
                Axe(0, clavier, Keys.A, Keys.D);
                Axe(1, clavier, Keys.W, Keys.S);
                Axe(2, clavier, Keys.Left, Keys.Right);
                Axe(3, clavier, Keys.Up, Keys.Down);
                SDL_JoystickSetVirtualAxis(manette, 4, clavier.IsKeyDown(Keys.Z) ? short.MaxValue : short.MinValue);
                SDL_JoystickSetVirtualAxis(manette, 5, clavier.IsKeyDown(Keys.C) ? short.MaxValue : short.MinValue);
            }
            base.Update(gameTime);
        }

        private void Axe(int axe, KeyboardState clavier, Keys moins, Keys plus)
        {
            int valeur = (clavier.IsKeyDown(plus) ? short.MaxValue : 0) - (clavier.IsKeyDown(moins) ? short.MaxValue : 0);
            SDL_JoystickSetVirtualAxis(manette, axe, (short)valeur);
        }
    }
}
