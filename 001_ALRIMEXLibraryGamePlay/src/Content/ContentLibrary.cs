#region using Directives
using System;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace ALRIMEX.Library.GamePlay.Content
{
    /// <summary>
    /// Classe pour gérer les Librairie de contenu
    /// Contient une liste d'éléments accessible par leur nom
    /// </summary>
    /// <typeparam name="T">Type de l'élément contenu dans la liste</typeparam>
    public class ContentLibrary<T> : IContentLibrary, IDisposable
    {
        #region Properties
        /// <summary>
        /// Element à renvoyé si le nom demandé n'est pas trouvé dans la librairie
        /// </summary>
        public ContentElement<T> DefaultValue { get; set; }
        /// <summary>
        /// Liste des éléments de la librairie
        /// </summary>
        protected List<ContentElement<T>> Values { get; set; }
        #endregion
        #region Constructors

        public ContentLibrary()
        {
            Values = new List<ContentElement<T>>();
        }

        #endregion
        #region Methodes Public
        /// <summary>
        /// Ajoute un element à la librairie de contenu
        /// </summary>
        /// <param name="element">Element à ajouter</param>
        public void Add(ContentElement<T> element)
        {
            // Null elements are ignored; duplicate names are accepted here but make Get throw
            // later.
            if (element != null)
            {
                Values.Add(element);
            }
        }

        /// <summary>
        /// Ajoute une liste d'éléments à la librairie de contenu
        /// </summary>
        /// <param name="elements">Liste des éléments à ajouter</param>
        public void Add(List<ContentElement<T>> elements)
        {
            if (elements != null && elements.Count > 0)
            {
                elements.ForEach((t) => { Add(t); });
            }
        }

        /// <summary>
        /// Test si un élément est contenu dans la librairie
        /// </summary>
        /// <param name="nom">Nom de l'élément a tester</param>
        /// <returns>True si la librairie contient l'élément</returns>
        public bool ContainsValue(string nom)
        {
            // Matching is case-insensitive on name or asset via IsNameEquals; a null name throws
            // there.
            return Values
                .Where((v) => { return v.IsNameEquals(nom); })
                .Any();
        }

        /// <summary>
        /// Récupère un élément de la librairie avec son nom
        /// </summary>
        /// <param name="nom">Nom de l'élement à récupérer</param>
        /// <returns>L'elements de la librairie</returns>
        public ContentElement<T> Get(string nom)
        {
            // A null or empty name skips the search and goes straight to DefaultValue.
            if (!String.IsNullOrEmpty(nom) && Values != null && Values.Count > 0)
            {
                var valuesValide = Values
                     .Where((v) => { return v.IsNameEquals(nom); });

                if (valuesValide.Any())
                {
                    // More than one match on name or asset is treated as an error instead of
                    // picking one.
                    if (valuesValide.Count() > 1)
                        throw new Exception(String.Format("Plusieurs elements répondant au nom '{0}' ont été trouvé", nom));
                    else if(valuesValide.Count()==1)
                        return valuesValide.First();
                }
            }
            // With no match and no DefaultValue set, an exception is thrown rather than returning
            // null.
            if (DefaultValue != null)
                return DefaultValue;
            else
                throw new Exception("Tentative d'access à la valeur par défaut alors qu'elle n'a pas été défini");
        }
        #endregion


        #region Heritages de IDisposable
        public void Dispose()
        {
            // After Dispose, Get falls to DefaultValue (now null) and throws, while Add and
            // ContainsValue throw on the null list.
            Values = null;
            DefaultValue = null;
        }
        #endregion
    }
}
