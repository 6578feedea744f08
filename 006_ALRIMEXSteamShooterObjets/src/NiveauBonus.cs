/*
 * Bonus level settings added to Niveau: duration, total energy, enemy rate, wall percentages, and
 * an optional bubble that content files may omit.
 */
using Microsoft.Xna.Framework.Content;

namespace ALRIMEX.SteamShooter.Objets
{
    public class NiveauBonus : Niveau
    {
        public int DureeNiveau { get; set; }
        public int EnergieTotale { get; set; }

        public float EnnemisParSeconde { get; set; }

        public int PourcentageMurHorizontal { get; set; }
        public int PourcentageMurVertical { get; set; }

        [ContentSerializer(Optional=true)]
        public BulleTelly BulleTelly { get; set; }
    }
}
