/*
 * Tracks achievement progress for the game. LoadSuccess indexes the given Succes objects by name,
 * and the two Update methods add progress to integer or TimeSpan achievements. When an update
 * makes one unlocked, SuccesUnlocked is raised and a notification from the subclass's
 * CreateNotification goes to the game's NotificationManager, once per achievement. GetValeurs and
 * UpdateFromValeurs convert progress to a ValeursSuccess and back so it can be saved and restored.
 * LoadSuccess must run first, because the Update methods read Success without a null check.
 */
using System;
using System.Collections.Generic;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.GamePlay.Templates;
using ALRIMEX.Library.GamePlay.Notifications;
using ALRIMEX.Library.GamePlay.Storage;


namespace ALRIMEX.Library.GamePlay.Success
{
    public  abstract class SuccessManager:GameElementService
    {
        #region Propriétés
        public Dictionary<string, Succes> Success { get; set; }
        #endregion

        #region Events
        public event EventHandler<SuccesEventArgs> SuccesUnlocked;
        #endregion

        #region Constructeurs

        public SuccessManager(NNGame game): base(game)
        {
        }
        #endregion

        #region Call Back EventesHandlers

        /// <summary>
        /// Crée la notification à afficher lors du déblocage d'un succès.
        /// </summary>
		public abstract Notification CreateNotification();
        /// <summary>
        /// Raises SuccesUnlocked with this manager as sender, and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void OnSuccesUnlocked(SuccesEventArgs e)
        {
            if (SuccesUnlocked != null)
            {
                SuccesUnlocked(this, e);
            }
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Replaces any previous set. Dictionary.Add throws on a duplicate or null Nom, so names
        /// must be unique and non-null.
        /// </summary>
        public void LoadSuccess(List<Succes> success)
        {
            Success = new Dictionary<string, Succes>();
            if (success != null && success.Count > 0)
            {
                foreach (Succes s in success)
                {
                    Success.Add(s.Nom, s);
                }
            } 
        }
        /// <summary>
        /// DoitNotifier is cleared before the notification is built, so each achievement notifies
        /// at most once until something sets the flag again. The foreground, when present, must be
        /// a SuccesDrawable or the cast throws.
        /// </summary>
        protected void TestAndStartNotification(Succes succes)
        {
            if(succes.EstUnlock && succes.DoitNotifier)
            {
                succes.DoitNotifier = false;                
				Notification notification = CreateNotification();
                if(notification.PremierPlan != null)
                {
                    ((SuccesDrawable)notification.PremierPlan).SetSucces(succes);
                }
                // All achievement notifications are queued under the "Success" key of the game's
                // NotificationManager.
                Game.NotificationManager.AddNotification("Success",notification);
            }
        }
        /// <summary>
        /// Permet d'incrémenter l'avancement d'un succès sous la forme d'un entier.
        /// </summary>
        /// <param name="nomSucces"></param>
        /// <param name="valeur"></param>
        public void UpdateSuccessInteger(string nomSucces, int valeur)
        {
            // Unknown names, achievements of another type and achievements that are already
            // unlocked are ignored. Progress therefore stops counting once an achievement is
            // unlocked, and the event fires only on the update that crosses the threshold.
            if (Success.ContainsKey(nomSucces) && !Success[nomSucces].EstUnlock && Success[nomSucces] is SuccesInteger)
            {
                SuccesInteger succes = (SuccesInteger)Success[nomSucces];
                succes.ValeurCourante+= valeur;
                if(succes.EstUnlock)
                {
                    OnSuccesUnlocked(new SuccesEventArgs(succes));
                }
                TestAndStartNotification(succes);
            }
        }

        /// <summary>
        /// Permet d'incrémenter l'avancement d'un succès sous la forme d'un TimeSpan.
        /// </summary>
        /// <param name="nomSucces"></param>
        /// <param name="valeur"></param>
        public void UpdateSuccessTemporel(string nomSucces, TimeSpan valeur)
        {
            // Example: with ValeurUnlock 60 s and ValeurCourante 50 s, adding 15 s gives 65 s.
            // EstUnlock becomes true, SuccesUnlocked is raised, and then the notification starts.
            if(Success.ContainsKey(nomSucces) && !Success[nomSucces].EstUnlock  &&Success[nomSucces] is SuccesTimeSpan)
            {
				SuccesTimeSpan succes = (SuccesTimeSpan)Success[nomSucces];
				succes.ValeurCourante += valeur;
				if(succes.EstUnlock)
				{
					OnSuccesUnlocked(new SuccesEventArgs(succes));
				}
                TestAndStartNotification(succes);
            }
        }
        #region Sérialisation

        /// <summary>
        /// Restores progress for every loaded achievement. A null ValeursSuccess or a null
        /// dictionary resets progress to zero, and a missing name keeps the current value.
        /// Achievements already at their threshold get DoitNotifier false, so restoring a save
        /// never pops old notifications.
        /// </summary>
        public void UpdateFromValeurs(ValeursSuccess valeursSuccess)
        {
            if (Success != null)
            {
                foreach (Succes s in Success.Values)
                {
                    if(s is SuccesInteger)
                    {
                        SuccesInteger sInteger = s as SuccesInteger;
                        if (valeursSuccess == null || valeursSuccess.ValeursInteger == null)
                        {
                            sInteger.ValeurCourante = 0;
                        }
                        else if (valeursSuccess.ValeursInteger.ContainsKey(s.Nom))
                        {
                            sInteger.ValeurCourante = valeursSuccess.ValeursInteger[s.Nom];
                        }
                        if(sInteger.ValeurCourante >= sInteger.ValeurUnlock)
                        {
                            sInteger.DoitNotifier = false;
                        }
                    }
                    else if (s is SuccesTimeSpan)
                    {
                        SuccesTimeSpan sTimeSpan = s as SuccesTimeSpan;
                        if (valeursSuccess == null || valeursSuccess.ValeursTimeSpan == null)
                        {
                            sTimeSpan.ValeurCourante = TimeSpan.Zero;
                        }
                        else if (valeursSuccess.ValeursTimeSpan.ContainsKey(s.Nom))
                        {
                            // TimeSpan progress is stored as whole seconds, so 90 becomes
                            // 00:01:30.
                            sTimeSpan.ValeurCourante = TimeSpan.FromSeconds(valeursSuccess.ValeursTimeSpan[s.Nom]);
                        }
                        if (sTimeSpan.ValeurCourante >= sTimeSpan.ValeurUnlock)
                        {
                            sTimeSpan.DoitNotifier = false;
                        }
                    }
                }
            }           
        }
        /// <summary>
        /// Builds a fresh ValeursSuccess, which stays empty if nothing is loaded. The int cast of
        /// TotalSeconds truncates, so 90.7 s is saved as 90 and fractions of a second are lost on a
        /// save and load round trip.
        /// </summary>
        public ValeursSuccess GetValeurs()
        {
            ValeursSuccess valeurs = new ValeursSuccess();
            if (Success != null)
            {
                foreach (Succes s in Success.Values)
                {
                    if(s is SuccesInteger)
                    {
                        valeurs.ValeursInteger.Add(s.Nom, ((SuccesInteger)s).ValeurCourante);
                    }
                    else if (s is SuccesTimeSpan)
                    {
                        valeurs.ValeursTimeSpan.Add(s.Nom, (int)((SuccesTimeSpan)s).ValeurCourante.TotalSeconds);
                    }
          
                }
            }

            return valeurs;
        }
        #endregion

        #endregion
    }
}
