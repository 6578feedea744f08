using System;
using System.Collections.Generic;
using ALRIMEX.Library.Graphisme2D;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    /// <summary>
    /// Classe de base pour l'objet volant représentant les boss.
    /// </summary>
    public abstract class EnnemiBoss : Ennemi
    {
        /// <summary>
        /// Nom du boss qui défini le montage XNA du Boss (voir GUI).
        /// </summary>
        [ContentSerializerIgnore]
        public abstract string Nom { get; }
        /// <summary>
        /// Permet de savoir si les tourelles sont existantes ou pas.
        /// Utile pour certains boss notamment pour savoir s'il faut débloquer le tir des lasers ou les vagues de mines.
        /// </summary>
        public abstract bool IsTourellesAlive { get; }
        /// <summary>
        /// Action courante
        /// </summary>
        [ContentSerializerIgnore]
        public string ActionCourante { get; set; }
        /// <summary>
        /// Générateur de nombres aléatoires pour le Boss.
        /// </summary>
        protected Random Random { get; set; }
        /// <summary>
        /// Soutiens disponibles
        /// </summary>
        [ContentSerializer(Optional = true)]
        public Dictionary<string, GroupeSoutiensBoss> Soutiens { get; set; }


        #region Constructeur
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="texture">Texture associée au Boss contenant l'ensemble des composants.</param>
        /// <param name="textureBarreDeVie">Texture de la jauge de vie.</param>
        /// <param name="vie">Vie du boss.</param>
        public EnnemiBoss(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie) : base(texture, textureBarreDeVie, vie) 
        {
            // Every boss has its own random generator.
            Random = new Random();
            Soutiens = new Dictionary<string, GroupeSoutiensBoss>();
        }
        #endregion

        /// <summary>
        /// Updates the timers of every support group before the boss itself, so supports keep
        /// counting down while the boss acts.
        /// </summary>
        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            if (Soutiens != null && Soutiens.Count > 0)
            {
                foreach (var soutien in Soutiens.Values)
                {
                    if (soutien.GroupesEnnemis != null && soutien.GroupesEnnemis.Count > 0)
                    {
                        soutien.GroupesEnnemis.ForEach(
                            g =>
                            {
                                g.Update(gameTime);
                            });
                    }
                }
            }
            base.Update(gameTime, multiplicateurVitesse);
        }

        #region Méthodes abstraites
        /// <summary>
        /// Méthode abstraite créée pour permettre à chaque type de définir les actions souhaitées sur les différents composants.
        /// Cette méthode est très spécifique du type du Boss, voir l'appel de cette méthode dans LoadContent pour comprendre la raison.
        /// </summary>
        /// <param name="titleSafeArea">Zone d'affichage.</param>
        public abstract void InitialiseActions(Rectangle titleSafeArea, Joueur joueur);

        /// <summary>
        /// Méthode abstraite à appeler lors de la destruction du Boss.
        /// Cette méthode est très spécifique du type du Boss, voir la méthode WaveEnnemis.partieElement_ObjetDecruit.
        /// </summary>
        public abstract void ActionMort();

        #endregion

        /// <summary>
        /// Resets the triggers of the action being left and of the new one, on the boss and on
        /// every live turret that has that action.
        /// </summary>
        public virtual void SetActionCourante(string action)
        {
            if (!string.IsNullOrEmpty(ActionCourante))
            {
                // Skipped on the first call, when no action is set yet. The boss must have an
                // entry for the current action.
                Actions[ActionCourante].ReinitialiseTriggers();
                foreach (var tour in GetComposants<EnnemiTourelle>().Values)
                {
                    if (tour.Vie > 0 && tour.Actions.ContainsKey(ActionCourante))
                    {
                        tour.Actions[ActionCourante].ReinitialiseTriggers();
                    }
                }
            }
            ActionCourante = action;

            // The new action must exist in the boss's Actions, or the lookup throws.
            Actions[ActionCourante].ReinitialiseTriggers();
            foreach (var tour in GetComposants<EnnemiTourelle>().Values)
            {
                // Dead turrets are skipped, so their triggers stay as they were.
                if (tour.Vie > 0)
                {
                    if (tour.Actions.ContainsKey(ActionCourante))
                    {
                        tour.Actions[ActionCourante].ReinitialiseTriggers();
                    }
                }
            }
        }

    }
}
