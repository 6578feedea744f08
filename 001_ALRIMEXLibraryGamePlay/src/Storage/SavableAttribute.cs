/*
 * Marks a class, at most once, as savable. LoadRequest copies FileName and IsGlobalData from it,
 * and StorageManagerIsolatedStorage groups requests by IsGlobalData and opens FileName in isolated
 * storage.
 */
#region using Directives
using System;
#endregion

namespace ALRIMEX.Library.GamePlay.Storage
{
    /// <summary>
    /// Attribut permettant de qualifier une classe comme un objet sauvegardable
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SavableAttribute : Attribute
    {
        #region Properties
        public string FileName { get; set; }
        public bool IsGlobalData { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// IsGlobalData defaults to false.
        /// </summary>
        public SavableAttribute(string fileName)
            : this(fileName, false) { }

        public SavableAttribute(string fileName, bool isGlobalData)
        {
            FileName = fileName;
            IsGlobalData = isGlobalData;
        }
        #endregion



    }
}
