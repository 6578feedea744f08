namespace ALRIMEX.Library.GamePlay.Storage
{
    using System;
    using Base;
    using GameElements;
    using Templates;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Polenter.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;

    /// <summary>
    /// <para>Base StorageManager handle all classes with the attribute Savable.</para>
    /// <para>Save and Load request place in list try to be saved or loaded to the device respectively.</para>
    /// 
    /// <para>What happen on Save. You call AddToSave(object to save) and storage manager take care about everything and you can receive information by event SaveComplete. You carry your object in the case StorageEventArgs by property object.</para>
    /// 
    /// <para>What happen in Load (datas are loaded on function of a class and not a particular object) You call AddToLoad(type) and handle event LoadComplete to receive the object wanted.</para>
    /// 
    /// <para>Failures are reported by the events SaveError and LoadError.</para>
    /// </summary>
    public abstract class StorageManager : GameElementService
    {
        /// <summary>
        /// Current player.
        /// </summary>
        protected PlayerIndex CurrentPlayerIndex { get; set; }

        /// <summary>
        /// Name of the game.
        /// </summary>
        protected string GameName { get; set; }

        /// <summary>
        /// True if player data are handled.
        /// </summary>
        protected bool HandlePlayer { get; set; }

        /// <summary>
        /// True if global/shared data are handled.
        /// </summary>
        protected bool HandleGlobal { get; set; }

        /// <summary>
        /// List of save requests.
        /// </summary>
        protected List<SaveRequest> SaveRequests { get; set; }

        /// <summary>
        /// List of load requests.
        /// </summary>
        protected List<LoadRequest> LoadRequests { get; set; }

        /// <summary>
        /// Returns True if SaveRequests list is not null and contains one or more SaveRequest. False otherwise.
        /// </summary>
        protected bool IsSaveRequested { get { return SaveRequests != null && SaveRequests.Count > 0; } }

        /// <summary>
        /// Returns True if LoadRequests list is not null and contains one or more LoadRequest. False otherwise.
        /// </summary>
        protected bool IsLoadRequested { get { return LoadRequests != null && LoadRequests.Count > 0; } }

        #region EventHandler
        #region LoadComplete
        /// <summary>
        /// Event occuring when load request is complete.
        /// </summary>
        public event EventHandler<StorageEventArgs> LoadComplete;
        /// <summary>
        /// Method use to call event LoadComplete
        /// </summary>
        /// <param name="e">StorageEventArgs contain a load request and the data corresponding</param>
        protected void OnLoadComplete(StorageEventArgs e)
        {
            if(LoadComplete != null)
            {
                // Raised on whichever thread calls Load, which for the device manager is a request
                // worker thread rather than the game loop.
                LoadComplete(this, e);
            }
        }
        #endregion

        #region SaveComplete
        /// <summary>
        /// Event occuring when save request is complete.
        /// </summary>
        public event EventHandler<StorageEventArgs> SaveComplete;

        /// <summary>
        /// Method use to call event SaveComplete
        /// </summary>
        /// <param name="e">StorageEventArgs contain a save request and the data corresponding</param>
        protected void OnSaveComplete(StorageEventArgs e)
        {
            if(SaveComplete != null)
            {
                // Raised on the thread that calls Save, not necessarily the game thread, so
                // handlers must not assume the update loop is running.
                SaveComplete(this, e);
            }
        }
        #endregion

        #region LoadError
        /// <summary>
        /// Event occuring when load request fail.
        /// </summary>
        public event EventHandler<StorageEventArgs> LoadError;
        /// <summary>
        /// Method use to call event LoadError
        /// </summary>
        /// <param name="e">StorageEventArgs contain a load request</param>
        protected void OnLoadError(StorageEventArgs e)
        {
            if(LoadError != null)
            {
                LoadError(this, e);
            }
        }
        #endregion

        #region SaveError
        /// <summary>
        /// Event occuring when save request fail.
        /// </summary>
        public event EventHandler<StorageEventArgs> SaveError;
        /// <summary>
        /// Method use to call event SaveError
        /// </summary>
        /// <param name="e">StorageEventArgs contain a save request object</param>
        protected void OnSaveError(StorageEventArgs e)
        {
            if(SaveError != null)
            {
                SaveError(this, e);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// <para>Constructor sets CurrentPlayerIndex (player one if none is given), the game name and the request lists.</para>
        /// <para>Global and player data are handled and sign-out is listened.</para>
        /// </summary>
        /// <param name="game"></param>
        /// <param name="currentPlayerIndex">Current player</param>
        public StorageManager(NNGame game, PlayerIndex? currentPlayerIndex) : base(game)
        {
            if (currentPlayerIndex == null)
            {
                // A null player index falls back to player one, so player data always has an owner
                // to check sign-in against.
                CurrentPlayerIndex = PlayerIndex.One;
            }
            else
            {
                CurrentPlayerIndex = currentPlayerIndex.Value;
            }
            GameName = game.Nom;

            SaveRequests = new List<SaveRequest>();
            LoadRequests = new List<LoadRequest>();
            HandleGlobal = true;
            HandlePlayer = true;

            // This static event holds a reference to the manager, so the manager stays reachable
            // until it is unsubscribed.
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
        }

        /// <summary>
        /// <para>Removes the requests of global data if they are not handled, and the requests of player data if they are not handled.</para>
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Once a device selection is cancelled the matching flag turns false, and from then on
            // every queued request of that kind is dropped each frame.
            if (!HandleGlobal)
            {
                if (IsSaveRequested)
                {
                    SaveRequests.RemoveAll(s => s.IsGlobalData);
                }
                if (IsLoadRequested)
                {
                    LoadRequests.RemoveAll(l => l.IsGlobalData);
                }
            }

            if (!HandlePlayer)
            {
                if (IsSaveRequested)
                {
                    SaveRequests.RemoveAll(s => ! s.IsGlobalData);
                }
                if (IsLoadRequested)
                {
                    LoadRequests.RemoveAll(l => !l.IsGlobalData);
                }
            }
        }

        #region OverrideMethod
        /// <summary>
        /// Event manager for StorageDevice.DeviceChanged.
        /// </summary>
        /// <param name="sender">Storage device object</param>
        /// <param name="e">Default argument</param>
        protected virtual void StorageDevice_DeviceChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event call when sign-out.
        /// </summary>
        /// <param name="sender">sign-out user</param>
        /// <param name="e">default argument.</param>
        protected virtual void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            // Lists are replaced rather than cleared, so code still holding the old list reference
            // keeps its requests.
            SaveRequests = new List<SaveRequest>();
            LoadRequests = new List<LoadRequest>();
        }
        #endregion

        /// <summary>
        /// <para>this function work for data wich the user wan to save directly from game engine.</para>
        /// <para>RequestToSave added to buffer.</para>
        /// </summary>
        /// <param name="objet">object to save (note: object need SavableAttribute to be saved.)</param>
        public void AddToSave(object objet)
        {
            if (objet == null)
                return;

            // vérifie que l'objet a bien l'attribut Savable.
            if (Attribute.IsDefined(objet.GetType(), typeof(SavableAttribute)))
            {
                SaveRequest saveRequest = new SaveRequest(objet);

                // Operator precedence groups this as (global and global handled) or (player and
                // player handled).
                if(saveRequest.IsGlobalData && HandleGlobal || !saveRequest.IsGlobalData && HandlePlayer)
                {
                    SignedInGamer signedInGamer = SignedInGamer.SignedInGamers[CurrentPlayerIndex];
                    // test user not guest or if is a global data (shared between user).
                    if ((signedInGamer != null && !signedInGamer.IsGuest) || saveRequest.IsGlobalData)
                    {
                        bool isNewRequest = true;
                        // Duplicate detection relies on SaveRequest equality; a request equal to
                        // one already queued is ignored.
                        if (IsSaveRequested)
                            isNewRequest = !SaveRequests.Contains(saveRequest);

                        if (isNewRequest)
                        {
                            // remove previous load requested.
                            if (IsLoadRequested)
                            {
                                // A pending load of the same file is dropped so the load does not
                                // run after this save and return stale data; only the first match
                                // is removed.
                                var loadRequestsExisting = LoadRequests.Where(unLoadRequest => unLoadRequest.FileName == saveRequest.FileName);
                                if (loadRequestsExisting.Any())
                                {
                                    LoadRequests.Remove(loadRequestsExisting.First());
                                }
                            }
                            SaveRequests.Add(saveRequest);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// <para>this function work for data wich the user wan to load directly from game engine.</para>
        /// <para>Load request added to buffer.</para>
        /// </summary>
        /// <param name="type">type to load (note: type need SavableAttribute to be loaded.)</param>
        public void AddToLoad(Type type)
        {
            if (type == null)
                return;

            // vérifie que l'objet a bien l'attribut Savable.
            if (Attribute.IsDefined(type, typeof(SavableAttribute)))
            {
                LoadRequest loadRequest = new LoadRequest(type);

                if (loadRequest.IsGlobalData && HandleGlobal || !loadRequest.IsGlobalData && HandlePlayer)
                {
                    SignedInGamer signedInGamer = SignedInGamer.SignedInGamers[CurrentPlayerIndex];
                    // test user not guest or if is a global data (shared between user).
                    bool isUserAllowed = (signedInGamer != null && !signedInGamer.IsGuest) || loadRequest.IsGlobalData;
                    // Unlike saving, a refused load is reported through LoadError with a "User not
                    // signed in" exception instead of being silently ignored.
                    if (isUserAllowed)
                    {
                        if (!LoadRequests.Contains(loadRequest))
                        {
                            LoadRequests.Add(loadRequest);
                        }
                    }
                    else
                    {
                        OnLoadError(new StorageEventArgs(loadRequest, null, new Exception("User not signed in")));
                    }
                }
            }
        }

        /// <summary>
        /// Deals with saving a game to a specified stream. Argument is for handle event message.
        /// </summary>
        /// <param name="stream">The stream on which to serialize the save game data.</param>
        /// <param name="saveRequest">Wich you want to handle (particularly for event)</param>
        protected void Save(System.IO.Stream stream, SaveRequest saveRequest)
        {
            // A single static lock serializes every save and load across all manager instances, so
            // only one serialization runs at a time.
            lock (lockObjet)
            {
                try
                {
                    // Disposing the stream inside the try means an exception from writing or
                    // closing is reported through SaveError.
                    using (stream)
                    {
                        SharpSerializer serializer = new SharpSerializer(true);
                        serializer.Serialize(saveRequest.Objet, stream);
                        stream.Close();
                    }
                    OnSaveComplete(new StorageEventArgs(saveRequest, saveRequest.Objet));
                }
                catch(Exception ex)
                {
                    OnSaveError(new StorageEventArgs(saveRequest, saveRequest.Objet, ex));
                }
            }
        }

        /// <summary>
        /// Deals with loading a game to a specified stream. Argument is for handle event message.
        /// </summary>
        /// <param name="stream"></param>
        protected void Load(System.IO.Stream stream, LoadRequest loadRequest)
        {
            lock (lockObjet)
            {
                object obj = null;
                try
                {
                    using (stream)
                    {
                        SharpSerializer deserializer = new SharpSerializer(true);
                        obj = deserializer.Deserialize(stream);
                    }
                    OnLoadComplete(new StorageEventArgs(loadRequest, obj));
                }
                catch (Exception ex)
                {
                    // If deserialization fails, obj is still null, so the error event carries no
                    // partial object.
                    OnLoadError(new StorageEventArgs(loadRequest, obj, ex));
                }
            }
        }

        /// <summary>
        /// <para>Draw for storage manager does nothing.</para>
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {

        }

        /// <summary>
        /// LoadContent for storage manager.
        /// </summary>
        protected override void LoadContent()
        {

        }

        #region Lock
        /// <summary>
        /// object to lock concurency.
        /// </summary>
        public static readonly object lockObjet = new object();
        #endregion
    }
}
