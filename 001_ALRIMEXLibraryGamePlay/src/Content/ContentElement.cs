#region using Directives
using System;
using System.IO;
#endregion

namespace ALRIMEX.Library.GamePlay.Content
{
    /// <summary>
    /// Elément contenu dans la librairie de contenu
    /// </summary>
    /// <typeparam name="T">Type de l'élément contenu</typeparam>
    public class ContentElement<T> : IContentElement
    {
        #region Properties
        /// <summary>
        /// Element stocké dans la librairie de contenu
        /// </summary>
        public T Value { get; set; }
        /// <summary>
        /// Chemin du contenu relatif depuis le projet
        /// </summary>
        public string Asset { get; set; }
        /// <summary>
        /// Nom donné à l'élément pour l'identifié dans la bibliothèque de contenu
        /// </summary>
        public String Name { get; set; }
        #endregion

        #region Constructors
        /// <param name="asset">Chemin d'accès du contenu depuis le projet</param>
        /// <param name="value">Element à stocké dans la librairie</param>
        public ContentElement(String asset, T value)
        {
            // Both name and asset are stored in upper case here so IsNameEquals can compare
            // against an upper-cased argument.
            Asset = asset.ToUpper();
            Name = GetNameFromAsset(asset);
            Value = value;
        }
        /// <param name="asset">Chemin d'accès du contenu depuis le projet</param>
        /// <param name="name">Nom à donné a l'élément</param>
        /// <param name="value">Element à stocké dans la librairie</param>
        public ContentElement(String asset, String name, T value)
        {
            // Stored in upper case, as in the other constructor, so IsNameEquals finds them.
            Asset = asset.ToUpper();
            Name = name.ToUpper();
            Value = value;
        }
        #endregion

        #region Methodes Public
        /// <summary>
        /// Example: "Textures\\Hero.png" gives "HERO". Only backslash separates folders.
        /// </summary>
        public string GetNameFromAsset(string asset)
        {
            string retour = asset;
            // split sur le chemin
            var chemin = retour.Split('\\');
            // On ne garde que le nom du fichier
            retour = chemin[chemin.Length - 1];
            string extension = Path.GetExtension(retour);
            if (!String.IsNullOrEmpty(extension))
            {
                // Replace removes every occurrence of the extension text, not only the trailing
                // one: "a.png.png" becomes "A".
                retour = retour.Replace(extension, "");
            }
            retour = retour.ToUpper();
            return retour;
        }
        #endregion
        #region Heritages de IContentElement
        public bool IsNameEquals(string name)
        {
            // Matches when the argument, upper-cased, equals either Name or Asset; a null argument
            // throws.
            return this.Name == name.ToUpper() || this.Asset == name.ToUpper();
        }
        #endregion

    }

    /// <summary>
    /// Interface pour permettre à la librairie de contenu de savoir si un Element contient le nom demandé
    /// </summary>
    public interface IContentElement
    {
        bool IsNameEquals(string name);
    }
    /// <summary>
    /// Interface sur le conteneur de librairie de contenu
    /// </summary>
    public interface IContentLibrary : IDisposable
    {
        bool ContainsValue(string nom);
    }
}
