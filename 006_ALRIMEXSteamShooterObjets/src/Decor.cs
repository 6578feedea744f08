/*
 * Holds a scrolling background layer and a foreground layer that content loading may leave out.
 */
using Microsoft.Xna.Framework.Content;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.Graphisme2D.ScrollingBackgrounds;

namespace ALRIMEX.SteamShooter.Objets
{
	public class Decor
	{
		public ScrollingBackground Background { get; set; }
		
		[ContentSerializer(Optional = true)]
		public ScrollingBackground Foreground { get; set; }
	}
}
