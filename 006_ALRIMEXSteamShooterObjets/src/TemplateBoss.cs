using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.IA;
using Microsoft.Xna.Framework.Content;

namespace ALRIMEX.SteamShooter.Objets
{
    /// <summary>
    /// Template rx pour les boss
    /// </summary>
    public class TemplateBoss : Template
    {
    }
}
