/*
 * A menu entry: a command string placed at a screen point, with an enabled flag that the
 * two-argument constructor sets to true; all three are plain settable properties with no checks.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.Graphisme2D.Menus
{
    public class ElementMenu
    {
        public Point Position
        {
            get;
            set;
        }

        public string Command
        {
            get;
            set;
        }

        public bool IsEnabled
        {
            get;
            set;
        }

        public ElementMenu(string command, Point position) : this(command, position, true)
        {
        }

        public ElementMenu(string command, Point position, bool isEnabled)
        {
            this.Command = command;
            this.Position = position;
            this.IsEnabled = isEnabled;
        }
    }
}
