/*
 * Pairs a game type with a difficulty as one value object, set at construction and replaceable
 * afterwards through the setters.
 */
using ALRIMEX.Library.Base;

namespace ALRIMEX.SteamShooter.Objets
{
    public class ModeJeux
    {
        #region ATTRIBUTS DE CLASSE

        public TypePartie TypePartie { get; set; }
        public Difficulte Difficulte { get; set; }

        #endregion

        #region CONSTRUCTEURS

        public ModeJeux(TypePartie typePartie, Difficulte difficulte)
        {
            this.TypePartie = typePartie;
            this.Difficulte = difficulte;
        }
        #endregion
    }
}
