/*
 * Abstract base for a named input binding whose subclasses read one device and return a signed
 * float. InputManager.Update reads the repeat delay and the dead zone stored here to decide when
 * to raise its events.
 */
using System;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.Input
{
    public abstract class InputCommand
    {
        public string Command { get; set; }

        public TimeSpan DelaiRepetition { get; set; }

        /// <summary>
        /// La valeur minimum pour qu'une entrée ait été détecté
        /// </summary>
        public float? DeadZone { get; set; }


        public InputCommand(string command)
            : this(command, TimeSpan.Zero)
        { }

        public InputCommand(string command, TimeSpan delaiRepetition)
            : this(command, delaiRepetition, null)
        { }

        /// <summary>
        /// A null dead zone makes InputManager fall back to its own DeadZone for this command.
        /// </summary>
        public InputCommand(string command, TimeSpan delaiRepetition, float? deadZone)
        {
            Command = command;
            DelaiRepetition = delaiRepetition;
            DeadZone = deadZone;
        }

        public abstract float GetValue(PlayerIndex? playerIndex);
    }
}
