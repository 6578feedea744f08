using System.Collections.Generic;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    /// <summary>
    /// Groupe de soutient du boss
    /// </summary>
    public class GroupeSoutiensBoss
    {
        #region Propriétés

        /// <summary>
        /// Obtient ou définit la liste des ennemis qui forme le groupe
        /// </summary>
        public List<GroupeEnnemis> GroupesEnnemis { get; set; }

        /// <summary>
        /// Obtient ou définit si le groupe d'ennemi va se créer
        /// </summary>
        public bool IsActive { get; set; }

        #endregion

        #region Constructeur

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="GroupeSoutiensBoss"/>
        /// </summary>
        /// <param name="groupesEnnemis">Groupe d'ennemis que l'on veut ajouter</param>
        public GroupeSoutiensBoss(params GroupeEnnemis[] groupesEnnemis)
            : this(false, groupesEnnemis)
        {
        }

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="GroupeSoutiensBoss"/>
        /// </summary>
        /// <param name="isActive">Est-ce que le groupe est actif d'emblée ?</param>
        /// <param name="groupesEnnemis">Liste des groupes d'ennemis devant être initialisés pendant le combat de boss</param>
        public GroupeSoutiensBoss(bool isActive, params GroupeEnnemis[] groupesEnnemis)
        {
            // The single-argument constructor passes false, so support groups start inactive
            // unless asked otherwise.
            IsActive = isActive;
            GroupesEnnemis = new List<GroupeEnnemis>();
            // A null or empty params array leaves an empty list rather than a null one.
            if (groupesEnnemis != null && groupesEnnemis.Length > 0)
            {
                GroupesEnnemis.AddRange(groupesEnnemis);
            }
        }
        #endregion

        #region Méthodes

        /// <summary>
        /// Réinitialise les compteurs des combats sur les ennemis du deck
        /// </summary>
        public void Reset()
        {
            // Gives each group type its fresh cycle count: missile and continuous groups get 100,
            // wave groups get 1. Any other subclass keeps its current count.
            if (GroupesEnnemis != null && GroupesEnnemis.Count > 0)
            {
                foreach (GroupeEnnemis item in GroupesEnnemis)
                {
                    if (item is GroupeEnnemisMissile)
                    {
                        ((GroupeEnnemisMissile)item).NombreCycleEnnemis = 100;
                    }
                    else if (item is GroupeEnnemisContinu)
                    {
                        ((GroupeEnnemisContinu)item).NombreCycleEnnemis = 100;
                    }
                    else if (item is GroupeEnnemisVague)
                    {
                        ((GroupeEnnemisVague)item).NombreCycleEnnemis = 1;
                    }
                }
            }
        }
        #endregion
    }
}
