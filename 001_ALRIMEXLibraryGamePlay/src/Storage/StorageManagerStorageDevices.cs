namespace ALRIMEX.Library.GamePlay.Storage
{
    using System;
    using Base;
    using Content;
    using Templates;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Storage;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// <para>StorageManager which saves and loads the requests on storage devices.</para>
    /// <para>A device is selected for player data and another for global/shared data, and each request is processed in its own thread.</para>
    /// <para>A thread running for more than one minute is interrupted and given up.</para>
    /// </summary>
    public class StorageManagerStorageDevices : StorageManager
    {
        #region Device
        /// <summary>
        /// <para>Represent the device of user data.</para>
        /// </summary>
        protected StorageDevice DevicePlayer { get; set; }

        /// <summary>
        /// <para>Represent the device of all user and global/shared data.</para>
        /// <para/>
        /// <example>For example if you need to save high-score.</example>
        /// </summary>
        protected StorageDevice DeviceGlobal { get; set; }

        /// <summary>
        /// Represent the request of player for device
        /// </summary>
        protected bool DeviceSelectionRequested { get; set; }
        #endregion

        #region Threads
        /// <summary>
        /// Represent list of Storage device availability
        /// </summary>
        protected Dictionary<StorageDevice, bool> StorageDevicesAvailability { get; set; }

        /// <summary>
        /// Represent list of requests and is assign thread.
        /// </summary>
        protected Dictionary<StorageRequest, Thread> StorageRequestThread { get; set; }

        /// <summary>
        /// Guards the two dictionaries above, which the game loop and the request threads both change.
        /// </summary>
        private readonly object verrouDonnees = new object();
        #endregion

        /// <summary>
        /// Constructor use to instanciate this class.
        /// </summary>
        /// <param name="game">Game associated to this object</param>
        /// <param name="currentPlayerIndex">current player independant for StorageDevice instanciation.</param>
        public StorageManagerStorageDevices(NNGame game, PlayerIndex currentPlayerIndex)
            : base(game, currentPlayerIndex)
        {
            DeviceSelectionRequested = false;

            StorageDevice.DeviceChanged += new EventHandler<EventArgs>(StorageDevice_DeviceChanged);

            StorageDevicesAvailability = new Dictionary<StorageDevice, bool>();
            StorageRequestThread = new Dictionary<StorageRequest, Thread>();
        }

        /// <summary>
        /// <para>Check if there is thread in execution and flushes request (SaveRequest et LoadRequest) and creates threads if thread are not in execution.</para>
        /// </summary>
        /// <param name="gameTime">GameTime object from Microsoft XNA Framework, refresh informations.</param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // selecte device if we are not asking yet.
            if (!DeviceSelectionRequested)
            {
                // All device selection and dispatch is skipped while both queues are empty, so
                // timed-out threads are also only reaped while requests are pending.
                if (IsSaveRequested || IsLoadRequested)
                {
                    // can't select device if user have his dashboard open.
                    if (!Guide.IsVisible)
                    {
                        if (DeviceGlobal == null)
                        {
                            // Global is selected first; only one selector is opened per frame
                            // because DeviceSelectionRequested blocks the player check below.
                            if ((IsSaveRequested && SaveRequests.Where(s => s.IsGlobalData).Any()
                                        || (IsLoadRequested && LoadRequests.Where(l => l.IsGlobalData).Any())))
                            {
                                DeviceSelectionRequested = true;
                                SelectDevice("Global");
                            }
                        }
                        if (!DeviceSelectionRequested && DevicePlayer == null)
                        {
                            if ((IsSaveRequested && SaveRequests.Where(s => !s.IsGlobalData).Any()
                                        || (IsLoadRequested && LoadRequests.Where(l => !l.IsGlobalData).Any())))
                            {
                                DeviceSelectionRequested = true;
                                SelectDevice("Player");
                            }
                        }
                    }

                    // Either slot may be null until its selector callback has returned a device.
                    StorageDevice[] devices = {DevicePlayer, DeviceGlobal };
                    
                    lock (verrouDonnees)
                    {
                        // handle thread time out error (1min) :
                        try
                        {
                            if (StorageRequestThread != null && StorageRequestThread.Count > 0)
                            {
                                for(int i = 0; i < StorageRequestThread.Count; i++)
                                {
                                    var keyValue = StorageRequestThread.ElementAt(i);
                                    // Requests older than one minute, counted from their dispatch
                                    // (RequestDate, set by AddStorageDatas), have their thread
                                    // interrupted (Abort throws on .NET 5+) and given up;
                                    // i is decremented because removal shifts the remaining entries down.
                                    if (DateTime.Now - keyValue.Key.RequestDate > TimeSpan.FromMinutes(1))
                                    {
                                        keyValue.Value.Interrupt();
                                        StorageRequestThread.Remove(keyValue.Key);
                                        i--;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // run thread
                        foreach (StorageDevice device in devices)
                        {
                            if (device != null && device.IsConnected)
                            {
                                // A device with no entry, or an entry set to true, is free;
                                // AddStorageDatas marks it busy, so each device runs at most one
                                // request at a time.
                                if (!StorageDevicesAvailability.ContainsKey(device) || StorageDevicesAvailability[device])
                                {
                                    if (IsSaveRequested)
                                    {
                                        // Only the head of the queue is considered, so a global
                                        // request at the front blocks player requests on the player
                                        // device until it is dispatched.
                                        if (device == DeviceGlobal && SaveRequests[0].IsGlobalData || device == DevicePlayer && !SaveRequests[0].IsGlobalData)
                                        {
                                            ThreadStorageContainerHandler threadStorageHandler = new ThreadStorageContainerHandler(GameName, SaveRequests[0], device);
                                            threadStorageHandler.Complete += new EventHandler<StorageContainerHandlerEventArgs>(ThreadStorageHandler_Complete);
                                            threadStorageHandler.Error += new EventHandler<StorageContainerHandlerEventArgs>(ThreadStorageHandler_Error);
                                            Thread thread = new Thread(new ThreadStart(threadStorageHandler.Process));
                                            // Marked busy before the thread starts, or a quick result could free the
                                            // device before it is marked, leaving it busy for good.
                                            AddStorageDatas(device, SaveRequests[0], thread);
                                            thread.Start();
                                            SaveRequests.RemoveAt(0);
                                        }
                                    }
                                }

                                // Rechecked after a possible save dispatch on the same device, which
                                // would have marked it busy and stops a load starting alongside it.
                                if (!StorageDevicesAvailability.ContainsKey(device) || StorageDevicesAvailability[device])
                                {
                                    if (IsLoadRequested)
                                    {
                                        if (device == DeviceGlobal && LoadRequests[0].IsGlobalData || device == DevicePlayer && !LoadRequests[0].IsGlobalData)
                                        {
                                            ThreadStorageContainerHandler threadStorageHandler = new ThreadStorageContainerHandler(GameName, LoadRequests[0], device);
                                            threadStorageHandler.Complete += new EventHandler<StorageContainerHandlerEventArgs>(ThreadStorageHandler_Complete);
                                            threadStorageHandler.Error += new EventHandler<StorageContainerHandlerEventArgs>(ThreadStorageHandler_Error);
                                            Thread thread = new Thread(new ThreadStart(threadStorageHandler.Process));
                                            // Marked busy before the thread starts, or a quick result could free the
                                            // device before it is marked, leaving it busy for good.
                                            AddStorageDatas(device, LoadRequests[0], thread);
                                            thread.Start();
                                            LoadRequests.RemoveAt(0);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        #region OverrideMethod
        /// <summary>
        /// If device is not connected, StorageDevice Player and Global are removed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void StorageDevice_DeviceChanged(object sender, EventArgs e)
        {
            base.StorageDevice_DeviceChanged(sender, e);

            if (DevicePlayer != null && !DevicePlayer.IsConnected)
            {
                // Passing no request only frees the device's availability entry; its running
                // thread stays in the thread map.
                RemoveStorageDatas(DevicePlayer, null);
                DevicePlayer = null;
            }
            if (DeviceGlobal != null && !DeviceGlobal.IsConnected)
            {
                RemoveStorageDatas(DeviceGlobal, null);
                DeviceGlobal = null;
            }
        }

        /// <summary>
        /// When a user request to sign out, all device are destroyed and request list flushed too.
        /// </summary>
        /// <param name="sender">User object instance</param>
        /// <param name="e">Default argument</param>
        protected override void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            base.SignedInGamer_SignedOut(sender, e);

            // Passing null as the device resets both maps; running threads are dropped from
            // tracking without being interrupted.
            RemoveStorageDatas(null, null);
            DevicePlayer = null;
            DeviceGlobal = null;
            DeviceSelectionRequested = false;
        }

        #endregion

        /// <summary>
        /// Select the StorageDevice for player or Global.
        /// </summary>
        /// <param name="type">Global or Player</param>
        protected void SelectDevice(string type)
        {
            // can't select device if user have his dashboard open.
            if (!Guide.IsVisible)
            {
                try
                {
                    if (type == "Global")
                    {
                        // Without a player index the selector asks for storage not tied to a
                        // profile, which is used for global data.
                        StorageDevice.BeginShowSelector(DeviceCompletedCallback, type);
                    }
                    else
                    {
                        StorageDevice.BeginShowSelector(CurrentPlayerIndex, DeviceCompletedCallback, type);
                    }
                }
                catch (Exception)
                {
                    // Clearing the flag lets Update retry the selection on a later frame.
                    DeviceSelectionRequested = false;
                }
            }
        }

        /// <summary>
        /// Callback function for StorageDevice request.
        /// </summary>
        /// <param name="result">Result of AsyncCallback.</param>
        protected void DeviceCompletedCallback(IAsyncResult result)
        {
            // switch off player or global.
            if (result.AsyncState.ToString() == "Global")
            {
                DeviceGlobal = StorageDevice.EndShowSelector(result);
                if (DeviceGlobal == null)
                {
                    // A cancelled selection yields null and turns off global data handling, after
                    // which the base Update discards queued global requests.
                    HandleGlobal = false;
                }
            }
            else
            {
                DevicePlayer = StorageDevice.EndShowSelector(result);
                if (DevicePlayer == null)
                {
                    HandlePlayer = false;
                }
            }
            // Cleared last so Update does not start another selection before the device fields
            // have been set.
            DeviceSelectionRequested = false;
        }

        /// <summary>
        /// Event Handler of ThreadStorageContainerHandler Complete.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ALRIMEX.Library.GamePlay.Storage.StorageContainerHandlerEventArgs"/> instance containing the event data.</param>
        protected void ThreadStorageHandler_Complete(object sender, StorageContainerHandlerEventArgs e)
        {
            try
            {
                if (e.StorageRequest is SaveRequest)
                {
                    try
                    {
                        // The existing file is deleted first so the new save replaces it entirely
                        // instead of leaving old bytes past the new length.
                        if (e.StorageContainer.FileExists(e.StorageRequest.FileName))
                        {
                            e.StorageContainer.DeleteFile(e.StorageRequest.FileName);
                        }
                        System.IO.Stream stream = e.StorageContainer.CreateFile(e.StorageRequest.FileName);
                        Save(stream, e.StorageRequest as SaveRequest);
                    }
                    catch (Exception ex)
                    {
                        OnSaveError(new StorageEventArgs(e.StorageRequest, null, ex));
                    }
                }
                else if (e.StorageRequest is LoadRequest)
                {
                    try
                    {
                        // Opening a file that does not exist throws, and the failure is reported
                        // through LoadError with no object.
                        System.IO.Stream stream = e.StorageContainer.OpenFile(e.StorageRequest.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        Load(stream, e.StorageRequest as LoadRequest);
                    }
                    catch (Exception ex)
                    {
                        OnLoadError(new StorageEventArgs(e.StorageRequest, null, ex));
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even when saving or loading fails, so the device becomes available again
                // and the request stops counting toward the timeout.
                if (e.StorageContainer.StorageDevice != null)
                {
                    RemoveStorageDatas(e.StorageContainer.StorageDevice, e.StorageRequest);
                }
            }
        }

        /// <summary>
        /// Event Handler of ThreadStorageContainerHandler Error.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ALRIMEX.Library.GamePlay.Storage.StorageContainerHandlerEventArgs"/> instance containing the event data.</param>
        protected void ThreadStorageHandler_Error(object sender, StorageContainerHandlerEventArgs e)
        {
            // No container was opened: the failure is reported, then the device that Update chose
            // for the request is released.
            if (e.StorageRequest is SaveRequest)
                OnSaveError(new StorageEventArgs(e.StorageRequest, ((SaveRequest)e.StorageRequest).Objet, e.Exception));
            else
                OnLoadError(new StorageEventArgs(e.StorageRequest, null, e.Exception));
            StorageDevice storageDevice = e.StorageRequest.IsGlobalData ? DeviceGlobal : DevicePlayer;
            if (storageDevice != null)
            {
                RemoveStorageDatas(storageDevice, e.StorageRequest);
            }
        }

        #region helper
        /// <summary>
        /// <para>Remove the following storage device in list of current StorageDevice used or all StorageDevice.</para>
        /// </summary>
        /// <param name="storageDevice">The storage device going to remove in list of current used. If null then remove all StorageDevice.</param>
        private void RemoveStorageDatas(StorageDevice storageDevice, StorageRequest storageRequest)
        {
            lock (verrouDonnees)
            {
                if (storageDevice != null)
                {
                    if (StorageDevicesAvailability.ContainsKey(storageDevice))
                    {
                        StorageDevicesAvailability.Remove(storageDevice);
                    }

                    if (storageRequest != null && StorageRequestThread.ContainsKey(storageRequest))
                    {
                        StorageRequestThread.Remove(storageRequest);
                    } 
                }
                else
                {
                    StorageDevicesAvailability = new Dictionary<StorageDevice, bool>();
                    StorageRequestThread = new Dictionary<StorageRequest, Thread>();
                }
            }
        }

        /// <summary>
        /// <para>Add a StorageDevice in storage datas.</para>
        /// <para>Set StorageDevice availability to false.</para>
        /// </summary>
        /// <param name="storageDevice">The storage device.</param>
        private void AddStorageDatas(StorageDevice storageDevice, StorageRequest storageRequest, Thread thread)
        {
            if (storageDevice != null)
            {
                // Marks the device busy; a later completion or error removes the entry, which
                // makes the device free again.
                StorageDevicesAvailability.AddOrUpdate(storageDevice, false);
            }
            if (storageRequest != null && thread != null)
            {
                // The time-out counts from here, not from the time the request was queued.
                storageRequest.RequestDate = DateTime.Now;
                StorageRequestThread.AddOrUpdate(storageRequest, thread);
            }
        }
        #endregion
    }
}
