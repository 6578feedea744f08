/*
 * Opens a storage container for one StorageRequest on a given StorageDevice without blocking the
 * caller. Process starts the asynchronous open with the request as its state. The callback ends
 * the open and raises Complete with the request and the opened container; a failure in either step
 * raises Error with the exception and no container. Both steps hold StorageManager.lockObjet, so
 * they never overlap with other code that locks that object.
 */
using System;
using Microsoft.Xna.Framework.Storage;

namespace ALRIMEX.Library.GamePlay.Storage
{
    public class ThreadStorageContainerHandler
    {
        // Méthodes
        public ThreadStorageContainerHandler(string gameName, StorageRequest storageRequest, StorageDevice storageDevice)
        {
            GameName = gameName;
            StorageRequest = storageRequest;
            StorageDevice = storageDevice;
        }
        public void Process()
        {
            try
            {
                lock (StorageManager.lockObjet)
                {
                    // If the name, request or device is missing, nothing is opened and neither
                    // event is raised.
                    if (!String.IsNullOrEmpty(GameName) && StorageRequest != null && StorageDevice != null)
                    {
                        StorageDevice.BeginOpenContainer(GameName, StorageCompletedCallback, StorageRequest);
                    }
                }
            }
            catch (Exception e)
            {
                OnError(new StorageContainerHandlerEventArgs(StorageRequest, null, e));
            }
        }

        // Propriété
        protected string GameName { get; set; }
        protected StorageRequest StorageRequest { get; set; }
        protected StorageDevice StorageDevice { get; set; }

        // Evènement
        public event EventHandler<StorageContainerHandlerEventArgs> Complete;
        protected void OnComplete(StorageContainerHandlerEventArgs e)
        {
            if (Complete != null) Complete(this, e);
        }
        // - Erreur
        public event EventHandler<StorageContainerHandlerEventArgs> Error;
        protected void OnError(StorageContainerHandlerEventArgs e)
        {
            if (Error != null) Error(this, e);
        }

        // Utilisation des Threads
        // Résultat du thread pour ramener les données
        protected void StorageCompletedCallback(IAsyncResult result)
        {
            lock (StorageManager.lockObjet)
            {
                try
                {
                    // The container is disposed as soon as the Complete handlers return, so they
                    // must finish their work with it before returning.
                    using (StorageContainer container = StorageDevice.EndOpenContainer(result))
                    {
                        if (result != null && result.AsyncState != null)
                        {
                            // The request comes back through AsyncState, which holds the one
                            // Process passed in.
                            OnComplete(new StorageContainerHandlerEventArgs((StorageRequest)result.AsyncState, container));
                        }
                    }
                }
                catch (Exception e)
                {
                    OnError(new StorageContainerHandlerEventArgs(StorageRequest, null, e));
                }
            }
        }
    }
}
