using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.GamePlay.Storage;

namespace ALRIMEX.SteamShooter.Objets
{
    /// <summary>
    /// Représente la sauvegarde d'une partie
    /// </summary>
    [Savable("Partie", false)]
    public class Partie
    {
        #region Propriétés

        /// <summary>
        /// Obtient ou détermine les décors déjà terminés
        /// </summary>
        public List<int> DecorsFinis { get; set; }

        /// <summary>
        /// Obtient ou définit la difficulté courante
        /// </summary>
        public Difficulte Difficulte { get; set; }

        /// <summary>
        /// Obtient ou définit le niveau en cours des décors
        /// </summary>
        public int NiveauxCourant { get; set; }

        /// <summary>
        /// Obtient ou définit le sous niveau cours du jeu
        /// </summary>
        public int SousNiveauxCourant { get; set; }

        /// <summary>
        /// Obtient ou définit le décor en cours
        /// </summary>
        public int DecorCourant { get; set; }

        /// <summary>
        /// Obtient ou définit le nombre de pollens gagnés dans le jeu
        /// </summary>
        public int Pollens { get; set; }

        /// <summary>
        /// Obtient ou définit le niveau de chaîne d'énergie du joueur
        /// </summary>
        public int NiveauEnergie { get; set; }

        /// <summary>
        /// Obtient ou définit le niveau de bouclier de l'entité comparée par défaut
        /// </summary>
        public int NiveauBoucliers { get; set; }

        /// <summary>
        /// Obtient ou définit le niveau d'arme multi-directionnelle de l'entité comparée par défaut
        /// </summary>
        public int NiveauArmeMulti { get; set; }

        /// <summary>
        /// Obtient ou définit le niveau de l'arme à tête chercheuse de l'entité comparée par défaut
        /// </summary>
        public int NiveauArmeHome { get; set; }

        /// <summary>
        /// Obtient ou définit le niveau de l'arme multi-directionnelle spéciale de l'entité comparée par défaut
        /// </summary>
        public int NiveauSpeArmeMulti { get; set; }

        /// <summary>
        /// Obtient ou définit le niveau de l'arme à tête chercheuse spéciale de l'entité comparée par défaut
        /// </summary>
        public int NiveauSpeArmeHome { get; set; }

        /// <summary>
        /// Obtient ou définit si le niveau 5 a déjà été débloqué
        /// </summary>
        public bool IsLevel5Enabled
        {
            // Level 5 unlocks once at least four decors are finished. Duplicate ids in DecorsFinis
            // count more than once, and a null list returns false.
            get
            {
                return DecorsFinis != null && DecorsFinis.Count() >= 4;
            }
        }

        /// <summary>
        /// Obtient ou définit si le story a déjà été terminé
        /// </summary>
        public bool IsStoryAlreadyEnded { get; set; }
        #endregion

        #region Constructeur
        /// <summary>
        /// The parameterless constructor, needed for deserialising saves, starts on Normal
        /// difficulty.
        /// </summary>
        public Partie()
            : this(Difficulte.Normal)
        {
        }

        /// <summary>
        /// Initialisation d'une nouvelle instance de la classe <see cref="Partie"/>
        /// </summary>
        /// <param name="difficulte">Difficulté à prendre en compte</param>
        public Partie(Difficulte difficulte)
        {
            // Level, sub-level and decor indices start at 1, not 0; pollens and upgrade levels
            // stay at 0.
            DecorsFinis = new List<int>();
            NiveauxCourant = 1;
            DecorCourant = 1;
            SousNiveauxCourant = 1;
            Difficulte = difficulte;
            IsStoryAlreadyEnded = false;
        }
        #endregion
    }
}
