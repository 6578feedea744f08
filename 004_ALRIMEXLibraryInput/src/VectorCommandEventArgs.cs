/*
 * Event data for two-axis input such as thumbsticks or mouse motion, pairing a command name with a
 * vector that defaults to Vector2.One.
 */
using System;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.Input
{
    public class VectorCommandEventArgs : EventArgs
    {
        public string Command { get; set; }

        public Vector2 Value { get; set; }

        public VectorCommandEventArgs(string command)
            : this(command, Vector2.One)
        { }

        public VectorCommandEventArgs(string command, Vector2 value)
        {
            Command = command;
            Value = value;
        }
    }
}
