/*
 * Achievement whose progress is a TimeSpan and which is unlocked once ValeurCourante reaches or
 * passes ValeurUnlock. ValeurUnlock, backed by a private field, is left to the content serializer,
 * while ValeurCourante is ignored by it and set at run time.
 */
using System;
using Microsoft.Xna.Framework.Content;

namespace ALRIMEX.Library.GamePlay.Success
{
    public class SuccesTimeSpan:Succes
    {
        #region Propriétés

        public TimeSpan ValeurUnlock
        {
            get { return valeurUnlock; }
            set { valeurUnlock = value; }
        }
        [ContentSerializerIgnore]
        public TimeSpan ValeurCourante { get; set; }
        [ContentSerializerIgnore]
        public override bool EstUnlock
        {
            get
            { 
                return ValeurCourante >= ValeurUnlock ; 
            }
        }
        #endregion


        #region Attributs de stockage
        TimeSpan valeurUnlock;
        #endregion

        #region Constructeurs

        public SuccesTimeSpan() :base()
        {
           
        }

        #endregion
    }
}
