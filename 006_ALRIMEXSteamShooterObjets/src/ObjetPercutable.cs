/*
 * Flying objects built with zero life, so they get no destructible element, and their direction
 * starts at (-1, 0).
 */
namespace ALRIMEX.SteamShooter.Objets;

using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D;

public class ObjetPercutable : ObjetVolant
{
    public ObjetPercutable(Texture2DSprites texture) : base(texture, null, 0)
    {
        this.Direction = new Vector2(-1, 0);
        this.Profondeur = 0.64f;
    }
}

public class ObjetPercutableMur : ObjetPercutable
{
    public ObjetPercutableMur(Texture2DSprites texture) : base(texture) { }
}
