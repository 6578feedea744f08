using System;

namespace ALRIMEX.Library.GamePlay.Notifications
{
    /// <summary>
    /// Arguments de l'evenement lançé par le notification manager
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// Nom unique de la position a laquelle la notification sera affichée
        /// </summary>
        public String NomPosition { get; set; }
        /// <summary>
        /// Notification à afficher
        /// </summary>
        public Notification Notification { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Both values are stored as given; null is not checked.
        /// </summary>
        public NotificationEventArgs(String nomPosition, Notification notification)
        {
            NomPosition = nomPosition;
            Notification = notification;
        }
        #endregion
    }
}
