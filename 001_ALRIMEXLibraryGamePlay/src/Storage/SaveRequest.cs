/*
 * Wraps an object for saving and copies IsGlobalData and FileName from the SavableAttribute on the
 * object's type. A null object throws ArgumentException.
 */
using System;
using System.Reflection;

namespace ALRIMEX.Library.GamePlay.Storage
{
	public class SaveRequest : StorageRequest
	{
		public object Objet { get; set; }
		

		public SaveRequest(object objet)
		{
			if(objet != null)
			{
				// The type must carry SavableAttribute, or savableAttr is null here.
				SavableAttribute savableAttr = (SavableAttribute)Attribute.GetCustomAttribute(objet.GetType(), typeof(SavableAttribute));
				this.IsGlobalData = savableAttr.IsGlobalData;
				this.FileName = savableAttr.FileName;
				this.Objet = objet; 
			}
			else 
				throw new ArgumentException("Impossible de créer un SaveRequest depuis un objet null");
		}
	}
}
