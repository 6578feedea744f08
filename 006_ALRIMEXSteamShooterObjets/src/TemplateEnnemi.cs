using System;
using ALRIMEX.Library.Graphisme2D.Elements;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALRIMEX.SteamShooter.Objets
{
    /// <summary>
    /// Template rx pour les ennemis
    /// </summary>
    public class TemplateEnnemi : Template
    {
        /// <summary>
        /// Obtient ou définit le type du bouclier de l'ennemi
        /// </summary>
        public TypeDegat TypeBouclier { get; set; }

        /// <summary>
        /// Obtient ou définit si la vie doit être modifiée
        /// </summary>
        [ContentSerializer(Optional = true)] 
        public bool OverrideVie { get; set; }

        /// <summary>
        /// Obtient ou définit si le vie de l'ennemis
        /// </summary>
        [ContentSerializer(Optional = true)] 
        public int Vie { get; set; }

        /// <summary>
        /// Obtient ou définit si l'ennemi est armé
        /// </summary>
        [ContentSerializer(Optional = true)] 
        public TypeArme TypeArme { get; set; }

        /// <summary>
        /// Obtient ou définit le niveau de l'arme
        /// </summary>
        [ContentSerializer(Optional = true)] 
        public int NiveauArme { get; set; }

        /// <summary>
        /// Obtient ou définit le type de l'arme de l'ennemi
        /// </summary>
        [ContentSerializer(Optional = true)]
        public TypeDegat TypeDegat { get; set; }

        /// <summary>
        /// Obtient ou définit si l'ennemi est capable d'éviter les tirs
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool PeutEviterTir { get; set; } 

        #region Méthodes

        /// <summary>
        /// Builds the XML form of the template. Type, MovingScript, TypeBouclier, TypeArme and
        /// TypeDegat are always written; OverrideVie, Vie, NiveauArme and PeutEviterTir are written
        /// only when they differ from their defaults, which matches their Optional content
        /// attributes.
        /// </summary>
        public override XElement ToXElement(string nomRoot)
        {
            XElement element = new XElement(nomRoot,
                new XElement("Type", Type),
                new XElement("MovingScript", MovingScript),
                new XElement("TypeBouclier", TypeBouclier));

            // Vie is written only together with OverrideVie, so a life value set without the
            // override flag is lost on export.
            if (OverrideVie)
            {
                element.Add(new XElement("OverrideVie", OverrideVie));
                element.Add(new XElement("Vie", Vie));
            }

            element.Add(new XElement("TypeArme", TypeArme));
            // A zero or negative weapon level is left out of the XML entirely.
            if (NiveauArme > 0)
            {
                element.Add(new XElement("NiveauArme", NiveauArme));
            }
            element.Add(new XElement("TypeDegat", TypeDegat));

            if (PeutEviterTir)
            {
                element.Add(new XElement("PeutEviterTir", PeutEviterTir));
            }

            return element;
        }

        /// <summary>
        /// Retourne une représentation de l'objet sous forme de string
        /// </summary>
        /// <returns>Représentation en string de l'objet</returns>
        public override string ToString()
        {
            // Fields are joined with '-', so the result is ambiguous if any value itself contains
            // a dash.
            return string.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}",
                Type, TypeBouclier, Vie, TypeArme, NiveauArme, TypeDegat, PeutEviterTir, MovingScript);
        }

        #endregion
    }
}
