using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.GamePlay.Storage;

namespace ALRIMEX.SteamShooter.Objets
{
    /// <summary>
    /// Repsente la sauvegarde d'une partie
    /// </summary>
    [Savable("Partie", false)]
    public class Partie
    {
        #region Proprits

        /// <summary>
        /// Obtient ou dtermines les dcors dj termins
        /// </summary>
        public List<int> DecorsFinis { get; set; }

        /// <summary>
        /// Obtient ou dfinit la difficult courante
        /// </summary>
        public Difficulte Difficulte { get; set; }

        /// <summary>
        /// Obtient ou dfinit le niveau en cours des dcors
        /// </summary>
        public int NiveauxCourant { get; set; }

        /// <summary>
        /// Obtient ou dfinit le sous niveau cours du jeu
        /// </summary>
        public int SousNiveauxCourant { get; set; }

        /// <summary>
        /// Obtient ou dfinit le dcor en cours
        /// </summary>
        public int DecorCourant { get; set; }

        /// <summary>
        /// Obtient ou dfinit le nombre de pollens gagn dans le jeu
        /// </summary>
        public int Pollens { get; set; }

        /// <summary>
        /// Obtient ou dfinit le niveau de chaine d'nergie du joueur
        /// </summary>
        public int NiveauEnergie { get; set; }

        /// <summary>
        /// Obtient ou dfinit le niveau de bouclier de l'entitit compare par dfaut
        /// </summary>
        public int NiveauBoucliers { get; set; }

        /// <summary>
        /// Obtient ou dfinit le niveau d'arme multi-directionnelle de l'entit compare par dfaut
        /// </summary>
        public int NiveauArmeMulti { get; set; }

        /// <summary>
        /// Obtient ou dfinit le niveau de l'arme  tte chercheuse de l'entit compare par dfaut
        /// </summary>
        public int NiveauArmeHome { get; set; }

        /// <summary>
        /// Obtient ou dfinit le niveau de l'arme multi-directionnelle spciale de l'entit compare par dfaut
        /// </summary>
        public int NiveauSpeArmeMulti { get; set; }

        /// <summary>
        /// Obtient ou dfinit le niveau de l'arme  tte chercheuse spciale de l'entit compare par dfaut
        /// </summary>
        public int NiveauSpeArmeHome { get; set; }

        /// <summary>
        /// Obtient ou dfinit si le niveau 5 a dj t dbloqu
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
        /// Obtient ou dfinit si le story a dj t termin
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
        /// <param name="difficulte">Difficult prendre en compte</param>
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
