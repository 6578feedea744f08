using System;

namespace ALRIMEX.SteamShooter.Objets
{
    /// <summary>
    /// Score à base de TimeSpan
    /// </summary>
    public class ScoreTimeSpan : Score
    {
        #region Propriétés

        /// <summary>
        /// Obtient ou définit le nom du joueur
        /// </summary>
        public string NomJoueur { get; set; }

        /// <summary>
        /// Obtient ou définit la valeur du temps en seconde
        /// </summary>
        public int Valeur { get; set; } 
        #endregion

        #region Constructeur

        /// <summary>
        /// Parameterless constructor used when scores are deserialised.
        /// </summary>
        public ScoreTimeSpan()
        {
        }

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ScoreTimeSpan"/>
        /// </summary>
        /// <param name="nomJoueur">Nom du joueur</param>
        /// <param name="valeur">Temps du score</param>
        public ScoreTimeSpan(string nomJoueur, TimeSpan valeur)
        {
            NomJoueur = nomJoueur;
            // Fractions of a second are cut off, not rounded: 90.9 s is stored as 90.
            Valeur = (int)valeur.TotalSeconds;
        }
        #endregion

        /// <summary>
        /// Retourne la valeur du score sous forme de string
        /// </summary>
        /// <returns>Chaîne de caractères</returns>
        public override string GetStringValue()
        {
            // Only hours, minutes and seconds are shown, so a time of a day or more loses its
            // days: 90000 s shows as 01:00:00.
            TimeSpan time = TimeSpan.FromSeconds(Valeur);
            return string.Format("{0}:{1}:{2}",
                time.Hours.ToString("00"),
                time.Minutes.ToString("00"),
                time.Seconds.ToString("00"));
        }
    }
}
