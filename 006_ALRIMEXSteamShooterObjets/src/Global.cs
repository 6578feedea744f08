/*
 * Holds static, writable settings shared by the whole program: screen size, controlling player,
 * stick dead zone, base enemy stats and whether dying is enabled.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.SteamShooter.Objets
{
    public static class Global
    {
        public static int ScreenWidth = 1280;
        public static int ScreenHeight = 720;
        public static PlayerIndex PlayerIndex = PlayerIndex.One;
        public static float DeadZone = 0.35f;


        public static int VieBaseEnnemis = 65;
        public static int CadenceTirBase = -20;
        public static int VitesseBaseEnnemis = 250;

        public static bool CanDie = true;//par défaut
    }
}
