/*
 * Describes a missile by weapon level and damage type, on top of the shared template fields, and
 * can export itself as XML or as dash-joined text.
 */
using System;
using Microsoft.Xna.Framework.Content;
using ALRIMEX.SteamShooter.Objets;
using System.Xml.Linq;

namespace ALRIMEX.SteamShooter.Objets
{
    public class TemplateMissile : Template
    {
        public int NiveauArme { get; set; }
        #region Propriétés Optional
        /// <summary>
        /// Optional in content files, so a missing TypeDegat keeps the value the constructor chain
        /// set.
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public TypeDegat TypeDegat { get; set; }
        #endregion

        /// <summary>
        /// The parameterless constructor gives level 1 and TypeDegat.Random through the chained
        /// constructors.
        /// </summary>
        public TemplateMissile()
            : this(1)
        { }

        public TemplateMissile(int niveauArme)
            : this(niveauArme, TypeDegat.Random)
        { }

        public TemplateMissile(int niveauArme, TypeDegat typeDegat)
        {
            this.NiveauArme = niveauArme;
            this.TypeDegat = typeDegat;
        }

        /// <summary>
        /// Writes child elements in the order Type, MovingScript, NiveauArme, TypeDegat. Enum
        /// values are written as their names.
        /// </summary>
        public override XElement ToXElement(string nomRoot)
        {
            XElement xmlCourant = new XElement(nomRoot,
                new XElement("Type", Type),
                new XElement("MovingScript", MovingScript));
            xmlCourant.Add(new XElement("NiveauArme", NiveauArme));
            xmlCourant.Add(new XElement("TypeDegat", TypeDegat));
            return xmlCourant;
        }

        public override string ToString()
        {
            // A template with Type "Robot06", level 3, Balle and a MovingScript printing as Random
            // gives "Robot06-3-Balle-Random".
            return String.Format("{0}-{1}-{2}-{3}", this.Type, this.NiveauArme, this.TypeDegat, MovingScript);
        }
    }
}
