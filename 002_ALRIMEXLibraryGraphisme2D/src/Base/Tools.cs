using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ALRIMEX.Library.Base
{
    /// <summary>
    /// Helpers shared by every ALRIMEX library: durations written as XML text, enum values as a list,
    /// and the dictionary and list extensions.
    /// </summary>
    public static class Tools
    {
        #region Methodes

        /// <summary>
        /// Writes a duration in the XML (xsd:duration) form that the content pipeline reads back.
        /// </summary>
        public static string SoapTimeSpan(TimeSpan duree)
        {
            return XmlConvert.ToString(duree);
        }

        /// <summary>
        /// Every value of the enum T, in declaration order.
        /// </summary>
        public static List<T> GetEnumValues<T>() where T : struct, Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }

        #endregion

        #region Extensions

        /// <summary>
        /// Adds the value, or replaces the one already stored under that key.
        /// </summary>
        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dictionnaire, TKey cle, TValue valeur)
        {
            dictionnaire[cle] = valeur;
        }

        /// <summary>
        /// Copies a list into a list of one of its items' base types.
        /// </summary>
        public static List<TOut> ConvertAll<TIn, TOut>(this List<TIn> liste) where TIn : TOut
        {
            return liste.ConvertAll(element => (TOut)element);
        }

        #endregion
    }
}
