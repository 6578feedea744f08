/*
 * Event data pairing a storage request with the StorageContainer used for it and any exception.
 * IsSuccessful is true exactly when Exception is null, which the two-argument constructor ensures.
 */
using System;
using Microsoft.Xna.Framework.Storage;

namespace ALRIMEX.Library.GamePlay.Storage
{
	public class StorageContainerHandlerEventArgs : EventArgs
	{
		public StorageRequest StorageRequest { get; set; }
		public StorageContainer StorageContainer { get; set; }
		public Exception Exception { get; set; }
		public bool IsSuccessful { get { return Exception == null; } }

		public StorageContainerHandlerEventArgs(StorageRequest storageRequest, StorageContainer storageContainer)
			: this(storageRequest, storageContainer, null) { }

		public StorageContainerHandlerEventArgs(StorageRequest storageRequest, StorageContainer storageContainer, Exception exception)
		{
			this.StorageRequest = storageRequest;
			StorageContainer = storageContainer;
			Exception = exception;
		}
	}
}
