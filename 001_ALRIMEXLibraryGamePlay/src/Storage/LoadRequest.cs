#region using Directives
using System;
using System.Reflection;
#endregion

namespace ALRIMEX.Library.GamePlay.Storage
{
    public class LoadRequest : StorageRequest
    {
        #region Properties
        public Type Type { get; set; }
        #endregion

        #region Constructeurs
        /// <summary>
        /// Créé une demande de chargement à partir d'un type
        /// Le type passer en paramètre doit posseder l'attribut 'SavableAttribute'
        /// Sinon l'exception suivante est levée
        /// System.ArgumentException: Impossible de créer un LoadRequest depuis un type null ou qui ne possede pas l'attribut SavableAttribute
        /// </summary>
        /// <param name="type">type de l'objet à charger</param>
        public LoadRequest(Type type)
        {
            // A type without SavableAttribute has no file name or store choice, so it is rejected
            // up front.
            if (type != null && type.IsDefined(typeof(SavableAttribute)))
            {
                SavableAttribute savableAttribute = (SavableAttribute)type.GetCustomAttribute(typeof(SavableAttribute));

                // Store choice and file name are copied from the attribute now; later changes to
                // the attribute do not affect this request.
                IsGlobalData = savableAttribute.IsGlobalData;
                FileName = savableAttribute.FileName;
                Type = type;

            }
            else
            {
                throw new ArgumentException("Impossible de créer un LoadRequest depuis un type null ou qui ne possede pas l'attribut SavableAttribute");
            }
        }


        #endregion
    }
}
