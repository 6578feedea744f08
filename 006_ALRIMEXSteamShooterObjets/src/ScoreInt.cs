/*
 * A score made of a player name and an integer value. GetStringValue returns that value as text
 * for display.
 */
namespace ALRIMEX.SteamShooter.Objets
{
    public class ScoreInt : Score
    {
        #region Properties
        public string NomJoueur { get; set; }
        public int Valeur { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves NomJoueur null and Valeur at 0.
        /// </summary>
        public ScoreInt() : base() { }

        public ScoreInt(string nomJoueur, int valeur)
            : base()
        {
            NomJoueur = nomJoueur;
            Valeur = valeur;
        }
        #endregion

        #region Other methods
        public override string GetStringValue()
        {
            return Valeur.ToString();
        }
        #endregion
    }
}
