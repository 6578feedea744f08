/*
 * Event data carrying a menu command; IsCanceled is true whenever the command is null or empty,
 * including after the parameterless constructor.
 */
using System;

namespace ALRIMEX.Library.Graphisme2D.Menus
{
    public class MenuEventArgs: EventArgs
    {
        public string Command { get; set; }
        public bool IsCanceled { get { return string.IsNullOrEmpty(this.Command); } }

        public MenuEventArgs()
        {
        }

        public MenuEventArgs(string command)
        {
            this.Command = command;
        }
    }
}
