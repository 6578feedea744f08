/*
 * A collidable object built from a sprite texture that also carries a level and a damage type; the
 * constructor leaves both properties at their defaults.
 */
using ALRIMEX.Library.Graphisme2D;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.IA;

using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.Graphisme2D.Elements;
using Microsoft.Xna.Framework.Graphics;

using ALRIMEX.Library.Base;

namespace ALRIMEX.SteamShooter.Objets
{
    public class ObjetPercutableMissile : ObjetPercutable
    {
        public int Niveau { get; set; }
        public TypeDegat TypeDegat { get; set; }

        public ObjetPercutableMissile(Texture2DSprites texture)
            : base(texture)
        {

        }
    }
}
