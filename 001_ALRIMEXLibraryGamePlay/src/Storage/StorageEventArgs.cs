/*
 * Event data pairing a storage request with the object involved and any exception. IsSuccessful is
 * derived from Exception being null, as the two-argument constructor leaves it.
 */
using System;

namespace ALRIMEX.Library.GamePlay.Storage
{
	public class StorageEventArgs : EventArgs
	{
		public StorageRequest StorageRequest { get; set; }
		public object Objet { get; set; }
		public Exception Exception { get; set; }
		public bool IsSuccessful { get { return Exception == null; } }

		public StorageEventArgs(StorageRequest storageRequest, object objet)
			: this(storageRequest, objet, null) { }

		public StorageEventArgs(StorageRequest storageRequest, object objet, Exception exception)
		{
			this.StorageRequest = storageRequest;
			Objet = objet;
			Exception = exception;
		}
	}
}
