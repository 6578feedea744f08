#region using Directives
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace ALRIMEX.Library.GamePlay.Success
{
    /// <summary>
    /// Classe succes qui gere un entier.
    /// L'objectif de ce succes est d'avoir atteint une valeurCourante minimal.
    /// ValeurUnlock défini la valeur a avoir atteint
    /// </summary>
    public class SuccesInteger : Succes
    {
        #region Variables
        private int valeurUnlock;
        #endregion

        #region Properties
        /// <summary>
        /// Determine si le succes Integer est unlock.
        /// Il est unlock si ValeurCourante est supérieur ou égal a la valeur unlock
        /// Spécial SAVE - Ignoré par la save
        /// </summary>
        [ContentSerializerIgnore]
        public override bool EstUnlock
        {
            // Example: with ValeurUnlock 10, a ValeurCourante of 10 or more unlocks; a target of 0
            // or less is unlocked from the start.
            get { return (ValeurCourante>=ValeurUnlock); }
        }

        /// <summary>
        /// Valeur minimale a avoir atteint pour débloquer le succes
        /// </summary>
        public int ValeurUnlock
        {
            get { return valeurUnlock; }
            set { valeurUnlock = value; }
        }

        /// <summary>
        /// Valeur courante permettant de savoir ou on en est dans la progression
        /// Spécial SAVE - Ignoré par la save
        /// </summary>
        [ContentSerializerIgnore]
        public int ValeurCourante { get; set; }
        #endregion
        #region Constructeurs
        /// <summary>
        /// Constructeur du succes
        /// </summary>
        public SuccesInteger() { }

        #endregion
    }
}
