/*
 * Holds a text and a display duration as settable properties, and writes both as child elements of
 * an XML element whose root name the caller supplies.
 */
using System;
using System.Xml.Linq;
using ALRIMEX.Library.Base;

namespace ALRIMEX.SteamShooter.Objets
{
    public class BulleTelly
    {
        #region ATTRIBUTS DE CLASSE

        public string Texte { get; set; }
        public TimeSpan TempsAffichage { get; set; }

        #endregion

        #region CONSTRUCTEURS

        /// <summary>
        /// Chains to the two-argument constructor, leaving Texte null and TempsAffichage at zero.
        /// </summary>
        public BulleTelly() : this(null, TimeSpan.Zero) { }
        public BulleTelly(string texte, TimeSpan tempsAffichage) : this(texte, tempsAffichage, true) { }
        public BulleTelly(string texte, TimeSpan tempsAffichage, bool isEnabled)
        {
            this.Texte = texte;
            this.TempsAffichage = tempsAffichage;
        }

        #endregion

        public XElement ToXElement(string nomRoot)
        {
            // A null Texte gives an empty Texte element rather than an exception; the duration is
            // written through Tools.SoapTimeSpan.
            XElement xeBulleTelly = new XElement(nomRoot,
                                                 new XElement("Texte", this.Texte),
                                                 new XElement("TempsAffichage", Tools.SoapTimeSpan(TempsAffichage))
                                                );

            return xeBulleTelly;
        }
    }
}
