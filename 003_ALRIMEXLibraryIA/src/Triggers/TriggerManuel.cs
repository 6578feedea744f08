/*
 * One-shot trigger fired from code: Declenche raises a flag, and the next read of IsTriggered
 * returns true and clears it.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public class TriggerManuel : Trigger
    {
        #region // Propriétés

        protected bool IsDeclenchementAsk { get; set; }

        #endregion

        #region // Propriétés de gestion

        public override bool IsTriggered
        {
            get
            {
                // Reading consumes the request, so if two readers check in the same frame only the
                // first sees true; Reinitialise drops a pending request.
                if (IsDeclenchementAsk)
                {
                    IsDeclenchementAsk = false;

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        #region // Constructeur

        public TriggerManuel()
            : base()
        {
        }
        #endregion

        #region // Méthodes

        public override void Reinitialise()
        {
            IsDeclenchementAsk = false;
        }

        /// <summary>
        /// Méthode permettant de déclencher le trigger
        /// </summary>
        public void Declenche()
        {
            IsDeclenchementAsk = true;
        }
        #endregion
        
    }
}
