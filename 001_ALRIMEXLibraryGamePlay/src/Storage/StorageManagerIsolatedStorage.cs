/*
 * On each Update, after the base update, processes pending save and load requests against isolated
 * storage. Requests are split by IsGlobalData into at most two groups. Each group gets its own
 * store from GetUserStoreForApplication, handles its saves and then its loads, and disposes the
 * store in a finally block. A request handled without an exception is removed from its list. One
 * that fails, or a load whose file is absent, stays in the list.
 */
#region using Directives
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ALRIMEX.Library.GamePlay;
using ALRIMEX.Library.GamePlay.Templates;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
#endregion

namespace ALRIMEX.Library.GamePlay.Storage
{
    public class StorageManagerIsolatedStorage : StorageManager
    {

        #region Constructors
        public StorageManagerIsolatedStorage(NNGame game)
            : base(game, null) { }
        #endregion

        #region Methodes Public
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Nothing is opened when neither flag is set.
            if (IsSaveRequested || IsLoadRequested)
            {
                // Creation du dictionnaire avec Booléen == global
                Dictionary<bool, IsolatedStorageFile> dicoIsolatedStorage = new Dictionary<bool, IsolatedStorageFile>();

                // Key true is added only if some pending request of a requested kind is global,
                // and key false only if some is not. Example: one global save and no loads opens a
                // single store, under true.
                if ((IsSaveRequested && this.SaveRequests.Where((s) => { return s.IsGlobalData; }).Any()) || (IsLoadRequested && this.LoadRequests.Where((l) => { return (l.IsGlobalData); }).Any()))
                    dicoIsolatedStorage.Add(true, IsolatedStorageFile.GetUserStoreForApplication());
                if ((IsSaveRequested && this.SaveRequests.Where((s) => { return !s.IsGlobalData; }).Any()) || (IsLoadRequested && this.LoadRequests.Where((l) => { return (!l.IsGlobalData); }).Any()))
                    dicoIsolatedStorage.Add(false, IsolatedStorageFile.GetUserStoreForApplication());

                foreach (KeyValuePair<bool, IsolatedStorageFile> pair in dicoIsolatedStorage)
                {
                    // Récupération de isolated
                    IsolatedStorageFile isolatedStorageManager = pair.Value;
                    // The finally block disposes the store even if an exception escapes the
                    // request loops.
                    try
                    {
                        #region Gestion des Savings
                        // Traitement des savings
                        if (IsSaveRequested)
                        {
                            for (int i = 0; i < SaveRequests.Count; i++)
                            {
                                // Only requests whose IsGlobalData matches this store's key are
                                // handled here. The others are handled in the other key's pass.
                                if (SaveRequests[i].IsGlobalData == pair.Key)
                                {
                                    // Any exception from creating the file or from saving leaves
                                    // the request in SaveRequests.
                                    try
                                    {
                                        // Ouverture du stream de sauvegarde
                                        IsolatedStorageFileStream streamSave = pair.Value.CreateFile(SaveRequests[i].FileName);

                                        Save(streamSave, SaveRequests[i]);

                                        // Suppression de la requete.
                                        SaveRequests.RemoveAt(i);
                                        // RemoveAt shifts the next request into index i, so i is
                                        // stepped back to visit it. With [A, B], saving A at i=0
                                        // leaves B at index 0; i becomes -1, and the loop
                                        // increment brings it back to 0.
                                        i--;
                                    }
                                    catch (Exception) { }

                                }
                            }
                        }
                        #endregion

                        #region Gestion des Loadings
                        // Traitement Des Loadings
                        if (IsLoadRequested)
                        {
                            for (int i = 0; i < LoadRequests.Count; i++)
                            {
                                if (LoadRequests[i].IsGlobalData == pair.Key)
                                {
                                    // A missing file leaves the load request in place.
                                    if (isolatedStorageManager.FileExists(LoadRequests[i].FileName)) // Si il y a fichier a charger alors
                                    {
                                        // An IOException keeps both the request and the file. Any
                                        // other exception deletes the file if it is still there,
                                        // but the request stays.
                                        try
                                        {
                                            // Ouverture du stream de chargement
                                            IsolatedStorageFileStream streamLoad = pair.Value.OpenFile(LoadRequests[i].FileName, FileMode.Open);
                                            Load(streamLoad, LoadRequests[i]);

                                            // Suppression de la requete.
                                            LoadRequests.RemoveAt(i);
                                            // Same index step-back as in the save loop.
                                            i--;
                                        }
                                        catch (IOException) { }
                                        catch (Exception)
                                        {
                                            try
                                            {
                                                if (isolatedStorageManager.FileExists(LoadRequests[i].FileName))
                                                {
                                                    pair.Value.DeleteFile(LoadRequests[i].FileName);
                                                }
                                            }
                                            catch { }
                                        }


                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    finally
                    {
                        // The store is disposed once per key, after both its saves and its loads.
                        if (isolatedStorageManager != null)
                        {
                            // On libère le isolateStorage
                            isolatedStorageManager.Dispose();
                        }
                    }
                }
            }

        }
        #endregion

    }
}
