using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using ALRIMEX.Library.Base;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.GamePlay.Content;
using ALRIMEX.Library.GamePlay.Notifications;
using ALRIMEX.Library.GamePlay.Storage;
using ALRIMEX.Library.GamePlay.Drawing;
using ALRIMEX.Library.GamePlay.Sound;
using ALRIMEX.Library.Input;

namespace ALRIMEX.Library.GamePlay.Templates
{
    /// <summary>
    /// Jeu Template pour créer ses applications
    /// </summary>
    public abstract class NNGame :Game
    {
#region Propriétés
        /// <summary>
        /// Nom de l'application
        /// </summary>
        public abstract String Nom { get;}
        /// <summary>
        /// Jeu
        /// </summary>
        public Microsoft.Xna.Framework.GraphicsDeviceManager Graphics { get;  set; }
        /// <summary>
        /// SpriteBatch principale du jeu
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.SpriteBatch SpriteBatch { get;  set; }
        /// <summary>
        /// Zone morte pour l'initialisation des entrées
        /// </summary>
        public float InputDeadZone { get; set; }
        /// <summary>
        /// Gerstionnaire de contenu
        /// </summary>
        public ContentManager ContentManager { get { return (ContentManager)Services.GetService(typeof(ContentManager)); } }
        /// <summary>
        /// Gestionnaire de son
        /// </summary>
        public SoundManager SoundManager { get { return (SoundManager)Services.GetService(typeof(SoundManager)); } }
        /// <summary>
        /// Liste de gestionnaire d'entrées
        /// </summary>
        public List<InputManager> InputManagers { get { return (List<InputManager>)Services.GetService(typeof(List<InputManager>)); } }
        /// <summary>
        /// Gestionnaire d'élément de jeu
        /// </summary>
        public GameComponentManager GameComponentManager { get { return (GameComponentManager)Services.GetService(typeof(GameComponentManager)); } }
        /// <summary>
        /// Gestion d'écran de jeu
        /// </summary>
        public DrawingManager DrawingManager { get { return (DrawingManager)Services.GetService(typeof(DrawingManager)); } }
        /// <summary>
        /// Gestionnaire de notification
        /// </summary>
        public NotificationManager NotificationManager { get { return (NotificationManager)Services.GetService(typeof(NotificationManager)); } }
        /// <summary>
        /// Gestionnaire de sauvegarde ou de chargement de données
        /// </summary>
        public StorageManager StorageManager { get { return (StorageManager)Services.GetService(typeof(StorageManager)); } }
        /// <summary>
        /// Dictionnaire d'objet indexé par leur type contenant n'importe quel objet
        /// </summary>
        private Dictionary<Type,Object> Objets { get; set; }
        /// <summary>
        /// Active l'élément de jeu des services de gamer
        /// </summary>
        public bool ActivateGamerServicesComponent { get; set; }
        /// <summary>
        /// Mode d'essai du jeu
        /// </summary>
        public bool IsTrialMode { get { return this.ActivateGamerServicesComponent ? Guide.IsTrialMode : false; } }
        /// <summary>
        /// Zone du jeu
        /// </summary>
        public Rectangle Screen { get; set; }
        /// <summary>
        /// En attente d'une retour d'id sur la connection de l'utilisateur
        /// </summary>
        protected PlayerIndex? PlayerIndexPendingUnlock { get; set; }
        #endregion

        /// <summary>
        /// Constructeur
        /// </summary>
        public NNGame()
        {
            // Storage for SetObjet/GetObjet. It holds one object per type, keyed by the type
            // argument used, not the object's runtime type.
            this.Objets = new Dictionary<Type,Object>();

            // Chemin du dossier contenant les ressources du jeu
            this.Content.RootDirectory = "Content";
            //Taux initial de zone morte dans le pad
            this.InputDeadZone = .35f;

            // Fixed 1280x720 (720p) play area. It also sets the back buffer size below.
            Screen = new Rectangle(0, 0, 1280, 720);

            // Initialisation de la fenêtre du jeu en 720p
            this.Graphics = new GraphicsDeviceManager(this);
            this.Graphics.PreferredBackBufferWidth = Screen.Width;
            this.Graphics.PreferredBackBufferHeight = Screen.Height;
            // Applies the 720p back buffer size right away, before Initialize runs.
            this.Graphics.ApplyChanges();
        }
        /// <summary>
        /// Initialisation des managers 
        /// </summary>
        protected override void Initialize()
        {
            // Sign-in events are subscribed whether or not the gamer services component is active.
            // SignedIn drives the unlock retry and the storage loading.
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);

            if (ActivateGamerServicesComponent)
            {
                // Must be added before base.Initialize so the component is initialized with the
                // others. IsTrialMode reads Guide only when this flag is set.
                GamerServicesComponent gamer = new GamerServicesComponent(this);
                this.Components.Add(gamer);
            }

            // base.Initialize calls LoadContent, so SpriteBatch exists before the managers are
            // created. The managers do not exist yet while the Components are initialized.
            base.Initialize();

            // Creation order matters. Sound and input come before the game component manager, and
            // every service is registered before any manager's Initialize runs below, so managers
            // can look each other up.
            InitializeContentManager();
            InitializeSoundManager();
            InitializeInputManagers();
            InitializeGameComponentManager();
            InitializeDrawingManager();
            InitializeNotificationManager();

            // StorageManager is not created here. It is created only through
            // InitializeStorageManager with a player index, so it stays null until then.
            SoundManager.Initialize();      
            GameComponentManager.Initialize();
            DrawingManager.Initialize();
            NotificationManager.Initialize();
        }
        /// <summary>
        /// Charge le contenu de l'application
        /// </summary>
        protected override void LoadContent()
        {
            // Création d'un SpriteBatch, qui va être utilisé pour pour dessiner des textures.
            this.SpriteBatch = new SpriteBatch(GraphicsDevice);
        }
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Full unload: all loaders, libraries and default values are released.
            ContentManager.Unload();
        }
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Once the game is no longer in trial mode, the purchase went through, so the pending
            // sign-in unlock is dropped.
            if (PlayerIndexPendingUnlock != null && !IsTrialMode)
                PlayerIndexPendingUnlock = null;

            // Input is read before the component and drawing managers update, so components see
            // this frame's input.
            SoundManager.Update(gameTime);
            foreach (InputManager inputManager in InputManagers)
            {
                inputManager.Update(gameTime);
            }
            // Storage is optional and only exists once InitializeStorageManager has run for a
            // player.
            if(StorageManager != null)
            {
                StorageManager.Update(gameTime);
            }
            GameComponentManager.Update(gameTime);
            DrawingManager.Update(gameTime);
            NotificationManager.Update(gameTime);

            base.Update(gameTime);
        }
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            this.GraphicsDevice.Clear(Color.CornflowerBlue);
           
            // Only active drawable components are passed. Notifications are drawn afterwards so
            // they appear over the game.
            DrawingManager.Draw(gameTime, GameComponentManager.GetActiveDrawableComponents());
            NotificationManager.Draw(gameTime);

            base.Draw(gameTime);
        }

        /// <summary>
        /// Initialise le gestionnaire de contenu
        /// </summary>
        protected virtual void InitializeContentManager()
        {
            // Shares the XNA content service provider. Loaders created by this manager therefore
            // resolve the same services, for example the graphics device.
            ContentManager contentManager = new ContentManager(this.Content.ServiceProvider);
            Services.AddService(typeof(ContentManager), contentManager);
        }
        /// <summary>
        /// Initialise le gestionnaire de sons
        /// </summary>
        protected virtual void InitializeSoundManager()
        {
            // Registered directly under its type. Unlike AddService below, it is not enabled and
            // its commands are not hooked here.
            SoundManager soundManager = new SoundManager(this);
            Services.AddService(typeof(SoundManager), soundManager);
        }
        /// <summary>
        /// Initialise le gestionnaire d'élément de jeu
        /// </summary>
        protected virtual void InitializeGameComponentManager()
        {
            GameComponentManager gameComponentManager = new GameComponentManager(this);
            // The manager raises its own Command event, which hides the service's one that
            // AddService attaches to, so each command reaches GameElementManager_Command once.
            gameComponentManager.Command += new EventHandler<GameElementEventArgs>(GameElementManager_Command);

            AddService(gameComponentManager);
        }
        /// <summary>
        /// Initialise le gestionnaire d'affichage
        /// </summary>
        protected virtual void InitializeDrawingManager()
        {
            DrawingManager drawingManager = new DrawingManager(this);
            AddService(drawingManager);
        }
        /// <summary>
        /// Initialisation des gestionnaires d'entrées
        /// </summary>
        protected virtual void InitializeInputManagers()
        {
            List<InputManager> inputManagers = new List<InputManager>();

            // One pad per player slot, each with the dead zone set in the constructor and no
            // commands bound. A subclass overrides this to bind commands.
            inputManagers.Add(new InputManagerPad(PlayerIndex.One,InputDeadZone,new InputCommand[]{}));
            inputManagers.Add(new InputManagerPad(PlayerIndex.Two, InputDeadZone, new InputCommand[] { }));
            inputManagers.Add(new InputManagerPad(PlayerIndex.Three, InputDeadZone, new InputCommand[] { }));
            inputManagers.Add(new InputManagerPad(PlayerIndex.Four, InputDeadZone, new InputCommand[] { }));
            Services.AddService(typeof(List<InputManager>), inputManagers);
        }
        /// <summary>
        /// Initialise le Gestionnaire de notification
        /// </summary>
        protected virtual void InitializeNotificationManager()
        {
            NotificationManager notificationManager = new NotificationManager(this);
            AddService(notificationManager);
        }
        /// <summary>
        /// Initialisation du gestionnaire de stockage
        /// </summary>
        /// <param name="playerIndex">Player index</param>
        protected virtual void InitializeStorageManager(PlayerIndex playerIndex)
        {
            // Storage is per player. Its four results are routed to the abstract handlers, which a
            // subclass must implement.
            StorageManager storageManager = new StorageManagerStorageDevices(this, playerIndex);
            storageManager.LoadComplete +=new EventHandler<StorageEventArgs>(StorageManager_LoadComplete);
            storageManager.LoadError += new EventHandler<StorageEventArgs>(StorageManager_LoadError);
            storageManager.SaveComplete += new EventHandler<StorageEventArgs>(StorageManager_SaveComplete);
            storageManager.SaveError += new EventHandler<StorageEventArgs>(StorageManager_SaveError);

            // Adding a second storage manager for another player throws, because the service type
            // is already registered.
            Services.AddService(typeof(StorageManager), storageManager);
        }
        /// <summary>
        /// Evenement associé à la connection du gamer
        /// </summary>
        /// <param name="sender">Objet à l'origine de l'évenement</param>
        /// <param name="e">Argument de l'évenement</param>
        protected virtual void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            if (e != null && e.Gamer != null)
            {
                // Only a sign-in by the player who asked to unlock continues the unlock.
                if (PlayerIndexPendingUnlock.HasValue && e.Gamer.PlayerIndex == PlayerIndexPendingUnlock.Value)
                {
                    // Buying needs a Live profile that is not a guest. Otherwise the pending
                    // unlock is abandoned rather than retried.
                    if (!e.Gamer.IsGuest && e.Gamer.IsSignedInToLive)
                        UnLockGame(e.Gamer.PlayerIndex);
                    else
                        this.PlayerIndexPendingUnlock = null;
                }

                // Storage loading runs for any player who signs in, but only when a storage
                // manager exists.
                if (StorageManager != null)
                    LoadStorageDatas(e.Gamer.PlayerIndex);
            }
        }
        /// <summary>
        /// Gestionaire de service dans le cadre du jeu
        /// </summary>
        /// <param name="service">Service</param>
        protected void AddService(GameElementService service)
        {
            // Every service added this way is enabled and its commands go to
            // GameElementManager_Command. It is registered under its runtime type, so lookups must
            // use that exact type.
            service.Enabled = true;
            service.Command += new EventHandler<GameElementEventArgs>(GameElementManager_Command);
            Services.AddService(service.GetType(), service);
        }
        /// <summary>
        /// Gestionaire de service dans le cadre du jeu
        /// </summary>
        /// <typeparam name="T">T</typeparam>
        /// <returns>Service</returns>
        public T GetService<T>() where T : GameElementService
        {
            // Returns null when no service of exactly type T is registered.
            return (T)Services.GetService(typeof(T));
        }
        /// <summary>
        /// Retourne un objet au format utilisateur. Objet dela collection Objets
        /// </summary>
        /// <typeparam name="T">Type de l'objet</typeparam>
        /// <returns>Objet</returns>
        public T GetObjet<T>()
        {
            return this.GetObjet<T>(true);
        }
        /// <summary>
        /// Retourne un objet au format utilisateur. Objet dela collection Objets
        /// </summary>
        /// <typeparam name="T">Type de l'objet</typeparam>
        /// <returns>Objet</returns>
        public T GetObjet<T>(bool exceptionIfNotExist)
        {
            // Lookup by the static type argument. An object stored as a derived type is not found
            // through its base type.
            if (this.Objets.ContainsKey(typeof(T)))
                return (T)this.Objets[typeof(T)];
            else if (exceptionIfNotExist)
                throw new Exception(String.Format("Aucun objet de type {0} n'existe", typeof(T).Name));
            // Reached only when exceptionIfNotExist is false. A missing object then yields
            // default(T).
            return default(T);
        }
        /// <summary>
        /// Assigne un objet au format utilisateur. 
        /// Si la valeur objet est null, on tente d'enlever l'objet de la collection Objets.
        /// </summary>
        /// <typeparam name="T">Type de l'objet</typeparam>
        /// <param name="objet">Objet</param>
        public void SetObjet<T>(T objet)
        {
            // A null value removes the entry.
            if (objet != null)
                this.Objets.AddOrUpdate(typeof(T), objet);
            else if (Objets.ContainsKey(typeof(T)))
                Objets.Remove(typeof(T));
        }
        /// <summary>
        /// Déverouille le jeu ou réactive la période d'essai
        /// </summary>
        /// <param name="playerIndex">Index du joueur demandeur</param>
        protected void UnLockGame(PlayerIndex playerIndex)
        {
            // Indexed by the requesting pad. The result is null when nobody is signed in on that
            // pad.
            SignedInGamer owner = Gamer.SignedInGamers[playerIndex];

            if (owner == null || owner.IsGuest || !owner.IsSignedInToLive)
            {
                // Remembered so that SignedIn can retry the unlock after the sign-in screen, for
                // this player only.
                this.PlayerIndexPendingUnlock = playerIndex;
                // Asks for one Live-only profile, because the marketplace requires a signed-in
                // Live, non-guest account.
                Guide.ShowSignIn(1,true);
            }
            else
                Guide.ShowMarketplace(owner.PlayerIndex);
        }
        #region Evenements
        /// <summary>
        /// Evenement associé à la connection du gamer
        /// </summary>
        /// <param name="sender">Objet à l'origine de l'évenement</param>
        /// <param name="e">Argument de l'évenement</param>
        protected abstract void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e);
        /// <summary>
        /// Evenement associé au StorageManager
        /// </summary>
        /// <param name="sender">Objet à l'origine de l'évenement</param>
        /// <param name="e">Argument de l'évenement</param>
        protected abstract void StorageManager_LoadComplete(object sender, StorageEventArgs e);
        /// <summary>
        /// Evenement associé au StorageManager
        /// </summary>
        /// <param name="sender">Objet à l'origine de l'évenement</param>
        /// <param name="e">Argument de l'évenement</param>
        protected abstract void StorageManager_LoadError(object sender, StorageEventArgs e);
        /// <summary>
        /// Evenement associé au StorageManager
        /// </summary>
        /// <param name="sender">Objet à l'origine de l'évenement</param>
        /// <param name="e">Argument de l'évenement</param>
        protected abstract void StorageManager_SaveComplete(object sender, StorageEventArgs e);
        /// <summary>
        /// Evenement associé au StorageManager
        /// </summary>
        /// <param name="sender">Objet à l'origine de l'évenement</param>
        /// <param name="e">Argument de l'évenement</param>
        protected abstract void StorageManager_SaveError(object sender, StorageEventArgs e);
        /// <summary>
        /// Evenement associé aux gestionnaires d'élément de jeu
        /// </summary>
        /// <param name="sender">Objet à l'origine de l'évenement</param>
        /// <param name="e">Argument de l'évenement</param>
        protected abstract void GameElementManager_Command(object sender, GameElementEventArgs e);
        /// <summary>
        /// Chargement des données depuis le cloud
        /// </summary>
        /// <param name="playerIndex">Index du joueur associé</param>
        protected abstract void LoadStorageDatas(PlayerIndex playerIndex);
        #endregion
    }
}
