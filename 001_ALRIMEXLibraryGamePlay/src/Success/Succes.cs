/*
 * Abstract achievement with a name, title, description and points that the content serializer can
 * fill. DoitNotifier and EstUnlock are excluded from serialization, and subclasses decide when
 * EstUnlock is true.
 */
using Microsoft.Xna.Framework.Content;

namespace ALRIMEX.Library.GamePlay.Success
{
    public abstract class Succes
    {
        #region Propriétés

        #region Propriétés pour XNA.
        public string Nom { get; set; }
        public string Titre { get; set; }
        public string Description { get; set; }
        [ContentSerializerIgnore]
        public bool DoitNotifier { get; set; }
        public int Points { get;  set; }
        [ContentSerializerIgnore]
        public abstract bool EstUnlock { get; }
        #endregion

        #endregion

        #region Constructeurs
        public Succes()
            : this(null, null)
        {
        }
        /// <summary>
        /// The second argument becomes Titre and Description is left null.
        /// </summary>
        public Succes(string nom, string messageNotification)
            :this(nom, messageNotification, null)
        {           
        }

        /// <summary>
        /// Every constructor ends here, so each new achievement starts with DoitNotifier true.
        /// </summary>
        public Succes(string nom, string titre, string description)
        {
            this.Nom = nom;
            this.Titre = titre;
            this.Description = description;
            DoitNotifier = true;
        }
        
        #endregion
    }
}
