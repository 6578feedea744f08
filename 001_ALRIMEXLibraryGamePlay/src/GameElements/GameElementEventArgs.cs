/*
 * Carries a command string and a float value for game element events, and the one-argument
 * constructor sets the value to 1.
 */
using System;

namespace ALRIMEX.Library.GamePlay.GameElements
{
	public class GameElementEventArgs : EventArgs
	{
		public string Command { get; set; }
		public float Value { get; set; }

		public GameElementEventArgs(string command)
			: this(command, 1) { }

		public GameElementEventArgs(string command, float value)
		{
			this.Command = command;
			this.Value = value;
		}
	}
}
