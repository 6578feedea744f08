using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.SteamShooter.Process;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Input;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.GamePlay.Templates;
using ALRIMEX.Library.GamePlay.Success;
using ALRIMEX.Library.GamePlay.Storage;
using ALRIMEX.Library.GamePlay.Drawing;
using Microsoft.Xna.Framework.Media;
using ALRIMEX.Library.GamePlay.Content;

namespace ALRIMEX.SteamShooter.Game
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class SteamShooter : NNGame
    {
        #region Overrides de propriétés
        #region Nom
        public override string Nom
        {
            get { return "MilieAndTelly"; }
        }
        #endregion
        #endregion

        #region Propriétées
        #region SuccessProcesseur
        protected SuccessProcessor SuccessProcessor
        {
            get
            {
                return GetService<SuccessProcessor>();
            }
        }
        #endregion

        #region DelaiSaveSuccess
        protected TimeSpan DelaiSaveSuccess
        {
            get;
            set;
        }
        #endregion

        #region ModeJeuxCourant
        protected ModeJeux ModeJeuxCourant
        {
            get
            {
                return GetObjet<ModeJeux>();
            }
            set
            {
                SetObjet<ModeJeux>(value);
            }
        }
        #endregion
        #endregion

        #region Constructeurs
        #region SteamShooter()
        /// <summary>
        /// Constructeur
        /// </summary>
        public SteamShooter()
        {
            Content.RootDirectory = "Content";
            // 333333 ticks is about 33.3 ms per update (10,000,000 ticks per second / 333333 ≈
            // 30), so the game targets about 30 updates per second.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            DelaiSaveSuccess = TimeSpan.FromMinutes(1);
        }
        #endregion
        #endregion

        #region Initialisation
        #region Initialize()
        /// <summary>
        /// Initialisation standard avec des appels aux méthodes pour initialiser les manager avant le chargement des ressources
        /// </summary>
        protected override void Initialize()
        {
            // Assigned before base.Initialize() so the flag is set when the base initialization
            // runs.
            ActivateGamerServicesComponent = true;
            base.Initialize();

            //On initialise les contenus par défaut
            ContentManager.SetDefaultValue<SpriteFont>("Default\\SpriteFont");
            ContentManager.SetDefaultValue<Texture2D>("Default\\Texture2D");
            ContentManager.SetDefaultValue<Texture2DSprites>("Default\\Texture2DSprite");
            ContentManager.SetDefaultValue<SoundEffect>("Default\\SoundEffect");

            //On crée le processeur de succès et on le charge
            SuccessProcessor successProcessor = new SuccessProcessor(this);
            // The unlock handler is attached before the achievements are loaded, so any unlock
            // raised during loading is already saved.
            successProcessor.SuccesUnlocked += new EventHandler<SuccesEventArgs>(SuccessProcessor_SuccesUnlocked);
            // The SuccessProcessor property reads this service back on every access. The
            // registration must come before the Initialize call on the next line, or that property
            // returns null there.
            Services.AddService(typeof(SuccessProcessor), successProcessor);
            SuccessProcessor.Initialize();

            //On charge les succes
            SuccessProcessor.LoadSuccess(ContentManager.Get<List<Succes>>("Success", "Success\\Success"));

            //On charge les polices les plus tôt possible
            ContentManager.GetDirectory<SpriteFont>("Game", "SpriteFonts", "*.spritefont");

            //On set le state courant du gameComponentManager
            GameComponentManager.SetState("Intro");
        }
        #endregion
        #endregion

        #region Update
        #region Update()
        /// <summary>
        /// Update standard en appeant celui de la base
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Update(GameTime gameTime)
        {
            // The countdown only runs once storage exists, so a player who waits on the title screen
            // doesn't get achievements saved over before they are loaded.
            if (StorageManager != null)
                DelaiSaveSuccess -= gameTime.ElapsedGameTime;
            if ((DelaiSaveSuccess <=  TimeSpan.Zero) && StorageManager != null)
            {
                // Resetting to a full minute, instead of adding one, means a late frame pushes the
                // next save later rather than catching up.
                DelaiSaveSuccess = TimeSpan.FromMinutes(1);
                StorageManager.AddToSave(SuccessProcessor.GetValeurs());
            }

            base.Update(gameTime);
        }
        #endregion
        #endregion

        #region Dessin
        #region Draw()
        /// <summary>
        /// Dessin standard en appelant celui de la base
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            base.Draw(gameTime);
        }
        #endregion
        #endregion

        #region Chargement des données
        #region LoadContent()
        protected override void LoadContent()
        {
            base.LoadContent();
        }
        #endregion
        #endregion

        #region Méthodes protégées
        #region InitializeSoundManager()
        /// <summary>
        /// Méthode pour initialiser le SoundManager
        /// </summary>
        protected override void InitializeSoundManager()
        {
            base.InitializeSoundManager();
            //Prépare les sons auprès du content manager
            ContentManager.GetContent<Song>("Game", "Musiques\\NavigationTheme01");
            ContentManager.GetContent<Song>("Game", "Musiques\\Theme01");
        }
        #endregion

        #region InitializeGameComponentManager()
        /// <summary>
        /// Méthode pour initialiser les différents components du jeu ainsi que les différents états
        /// </summary>
        protected override void InitializeGameComponentManager()
        {
            base.InitializeGameComponentManager();
            GameComponentManager.AddGameComponent("IntroProcessor", new IntroProcessor(this));
            GameComponentManager.AddGameComponent("JoueurProcessor", new JoueurProcessor(this));
            GameComponentManager.AddGameComponent("DecorProcessor", new DecorProcessor(this));
            GameComponentManager.AddGameComponent("EnnemisProcessor", new EnnemisProcessor(this));
            GameComponentManager.AddGameComponent("NiveauProcessor", new NiveauProcessor(this));
            GameComponentManager.AddGameComponent("ObjetsBonusProcessor", new ObjetsBonusProcessor(this));
            GameComponentManager.AddGameComponent("MenusProcessor", new MenusProcessor(this));
            GameComponentManager.AddGameComponent("StoryProcessor", new StoryProcessor(this));
            GameComponentManager.AddGameComponent("CarteProcessor", new CarteProcessor(this));
            GameComponentManager.AddGameComponent("UpgradeProcessor", new UpgradeProcessor(this));
            GameComponentManager.AddGameComponent("AnimationFinProcessor", new AnimationFinProcessor(this));

            GameComponentManager.InitializeState("NiveauEnnemis", "NiveauProcessor", "JoueurProcessor", "DecorProcessor", "EnnemisProcessor");
            // Same as NiveauEnnemis plus AnimationFinProcessor. The StartLevelHistoire command
            // disables that processor right after entering this state.
            GameComponentManager.InitializeState("NiveauEnnemis6", "AnimationFinProcessor", "NiveauProcessor", "JoueurProcessor", "DecorProcessor", "EnnemisProcessor");
            GameComponentManager.InitializeState("NiveauBonus", "NiveauProcessor", "JoueurProcessor", "DecorProcessor", "ObjetsBonusProcessor");
            GameComponentManager.InitializeState("Intro", "IntroProcessor");
            GameComponentManager.InitializeState("MenuPrincipal", "MenusProcessor");
            GameComponentManager.InitializeState("Story", "StoryProcessor");
            GameComponentManager.InitializeState("Carte", "CarteProcessor");
            GameComponentManager.InitializeState("Upgrade", "UpgradeProcessor");
            // The end animation keeps EnnemisProcessor running alongside it.
            GameComponentManager.InitializeState("AnimationFin", "AnimationFinProcessor", "EnnemisProcessor");
        }
        #endregion

        #region InitializeDrawingManager()
        /// <summary>
        /// On initialise les paramètres de dessin pour Solide et Transparent
        /// </summary>
        protected override void InitializeDrawingManager()
        {
            base.InitializeDrawingManager();
            // Opaque sprites are sorted front to back with the default depth state. PointClamp
            // keeps texels unfiltered.
            DrawingManager.Parameters.Add(0, new DrawingParameters("Solide", BlendState.Opaque, SpriteSortMode.FrontToBack, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone) );
            // Alpha-blended sprites are sorted back to front so nearer sprites blend over farther
            // ones. The keys 0 and 1 identify these two parameter sets.
            DrawingManager.Parameters.Add(1, new DrawingParameters("Transparent", BlendState.AlphaBlend, SpriteSortMode.BackToFront, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone) );
        }
        #endregion

        #region InitializeInputManagers()
        /// <summary>
        /// On initialise les commandes inputs de chacuns des managers pour y inclure les commandes PreviousPage et NextPage ainsi que la gestion du curseur pour les menus.
        /// </summary>
        protected override void InitializeInputManagers()
        {
            base.InitializeInputManagers();

            // One 200 ms delay is shared by every command below, so a held button repeats at most
            // about five times per second.
            TimeSpan delai = TimeSpan.FromMilliseconds(200);

            foreach (InputManager inputManager in InputManagers)
            {
                // Thumbstick and D-pad are registered under the same command names, so either one
                // drives the menus.
                inputManager.InputCommands.Add(new InputCommandPad("UpDownMenu", Buttons.LeftThumbstickDown, Buttons.LeftThumbstickUp, delai));
                inputManager.InputCommands.Add(new InputCommandPad("LeftRightMenu", Buttons.LeftThumbstickRight, Buttons.LeftThumbstickLeft, delai));
                inputManager.InputCommands.Add(new InputCommandPad("UpDownMenu", Buttons.DPadDown, Buttons.DPadUp, delai));
                inputManager.InputCommands.Add(new InputCommandPad("LeftRightMenu", Buttons.DPadRight, Buttons.DPadLeft, delai));
                inputManager.InputCommands.Add(new InputCommandPad("Ok", Buttons.A, delai));
                inputManager.InputCommands.Add(new InputCommandPad("Y", Buttons.Y, delai));
                inputManager.InputCommands.Add(new InputCommandPad("Cancel", Buttons.B, delai));
                // LeftThumbstickLeft and the D-pad directions also feed PrevMenu and NextMenu. One
                // press can raise both a LeftRightMenu and a Prev/NextMenu command.
                inputManager.InputCommands.Add(new InputCommandPad("PrevMenu", Buttons.LeftThumbstickLeft, delai));
                inputManager.InputCommands.Add(new InputCommandPad("NextMenu", Buttons.LeftThumbstickRight, delai));
                inputManager.InputCommands.Add(new InputCommandPad("PrevMenu", Buttons.DPadLeft, delai));
                inputManager.InputCommands.Add(new InputCommandPad("NextMenu", Buttons.DPadRight, delai));
                inputManager.InputCommands.Add(new InputCommandPad("SwitchTypeDegats", Buttons.LeftShoulder, delai));
                inputManager.InputCommands.Add(new InputCommandPad("SwitchTypeDegats", Buttons.LeftStick, delai));
                inputManager.InputCommands.Add(new InputCommandPad("SwitchArme", Buttons.RightShoulder, delai));
                inputManager.InputCommands.Add(new InputCommandPad("SwitchArme", Buttons.RightStick, delai));
                inputManager.InputCommands.Add(new InputCommandPad("ActiveBouclierEnergie", Buttons.LeftTrigger, delai));
                inputManager.InputCommands.Add(new InputCommandPad("ActiveBouclierBalle", Buttons.RightTrigger , delai));
                inputManager.InputCommands.Add(new InputCommandPad("Start", Buttons.Start, delai));
                inputManager.InputCommands.Add(new InputCommandPad("Back", Buttons.Back, delai));
                inputManager.InputCommands.Add(new InputCommandPad("X", Buttons.X, delai));
            }
        }
        #endregion
        #endregion

        #region Méthodes de quand il y a un événement
        #region GameElementManager_Command(objet, evenement)
        /// <summary>
        /// On gère les commandes à traiter pour le début de partie, le choix de carte, la navigation dans les menu etc
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void GameElementManager_Command(object sender, GameElementEventArgs e)
        {
            // May be null when no game is loaded. Every case that reads it either checks for null
            // first or expects a Partie to be set already.
            Partie partie = GetObjet<Partie>(false);

            switch (e.Command)
            {
                case "Quit":
                    Exit();
                    break;

                case "BeginHistoire":
                    {
                        //On crée la nouvelle partie.
                        Difficulte difficulte = (Difficulte)e.Value;

                        ModeJeuxCourant = new ModeJeux(TypePartie.Histoire, difficulte);

                        Partie newPartie = new Partie(difficulte);

                        //On passe la sauvegarde du jeu si nécessaire d'un ancien à l'autre
                        if (partie != null)
                        {
                            // Carries the story-ended flag into the new game, so starting over
                            // keeps it.
                            newPartie.IsStoryAlreadyEnded = partie.IsStoryAlreadyEnded;
                        }

                        //On sauvegarde
                        StorageManager.AddToSave(newPartie);
                        SetObjet<Partie>(newPartie);

                        //On va au processeur de story
                        GameComponentManager.GetComponent<StoryProcessor>().IsNewGame = true;
                        GameComponentManager.SetState("Story");
                    }
                    break;
                case "ContinueHistoire":
                    if(partie != null)
                    {
                        ModeJeuxCourant = new ModeJeux(TypePartie.Histoire, partie.Difficulte);

                        // Re-enters this handler with the same sender. ShowCarte applies the
                        // difficulty of the mode just set.
                        GameElementManager_Command(sender, new GameElementEventArgs("ShowCarte"));
                    }
                    break;
                case "BeginSurvival":
                    // Survival requires an existing Partie even though its difficulty comes from
                    // e.Value. Without one, nothing happens.
                    if (partie != null)
                    {
                        ModeJeuxCourant = new ModeJeux(TypePartie.Survival, (Difficulte)e.Value);

                        GameElementManager_Command(sender, new GameElementEventArgs("ShowCarte"));
                    }
                    break;
                case "BeginTimeAttack":
                    // Same rule as survival: without a Partie the command is ignored.
                    if (partie != null)
                    {
                        ModeJeuxCourant = new ModeJeux(TypePartie.TimeAttack, (Difficulte)e.Value);

                        GameElementManager_Command(sender, new GameElementEventArgs("ShowCarte"));
                    }
                    break;
                case "InitPlayer":
                    // e.Value must be a boxed PlayerIndex here, or the cast throws.
                    Global.PlayerIndex = (PlayerIndex)e.Value;

                    //On retire les autres inputs manager possible
                    foreach (InputManager inputManager in InputManagers)
                    {
                        // Managers with no player index are deactivated too. Only the chosen
                        // player's manager stays active, and this handler never reactivates the
                        // others.
                        if((inputManager.PlayerIndex == null) || (inputManager.PlayerIndex.Value != Global.PlayerIndex))
                        {
                            inputManager.IsActive = false;
                        }
                    }

                    //On prépare le stockage du joueur, on charge ses données et on passe aux menus
                    InitializeStorageManager(Global.PlayerIndex);
                    LoadStorageDatas(Global.PlayerIndex);
                    GameElementManager_Command(sender, new GameElementEventArgs("ShowMenus"));
                    break;
                case "ShowMenus":
                    GameComponentManager.SetState("MenuPrincipal");
                    SoundManager.PlaySong("NavigationTheme01");

                    //On va chercher le processeur de menu, si jamais on vient de la carte pour retourner au menu
                    MenusProcessor menuProcessor = GameComponentManager.GetComponent<MenusProcessor>();
                    // Page 0 is selected every time, so coming back from the map always opens the
                    // first menu page.
                    menuProcessor.SetPageActive(0);
                    break;
                case "ShowCarte":
                    if (partie != null)
                    {
                        SoundManager.PlaySong("NavigationTheme01");

                        // Normal is the fallback when no game mode has been chosen yet.
                        Difficulte difficulte = Difficulte.Normal;
                        if(ModeJeuxCourant != null)
                        {
                            difficulte = ModeJeuxCourant.Difficulte;
                        }

                        // Applied before the map opens, so the globals are set before any level
                        // starts from it.
                        SetDifficulte(difficulte);

                        //On passe à la carte
                        GameComponentManager.SetState("Carte");
                        // Called after the state change, with the current Partie.
                        GameComponentManager.GetComponent<CarteProcessor>().InitializeMode(partie);
                    }
                    break;
                case "StartLevelHistoire":
                    //On change le decor si nécessaire
                    if (partie.DecorCourant != (int)e.Value)
                    {
                        partie.DecorCourant = (int)e.Value;
                        StorageManager.AddToSave(partie);
                    }

                    //On lance le niveau correspondant
                    if (partie.SousNiveauxCourant == 2)
                    {
                        GameComponentManager.SetState("NiveauBonus");
                    }
                    else if (partie.DecorCourant == 6)
                    {
                        GameComponentManager.SetState("NiveauEnnemis6");
                        GameComponentManager.GetComponent<AnimationFinProcessor>().Enabled = false;
                    }
                    else
                    {
                        // The "ANewJourney" achievement advances only on level 1 enemy levels,
                        // never in bonus levels or decor 6.
                        if (partie.NiveauxCourant == 1)
                        {
                            GetService<SuccessProcessor>().UpdateSuccessInteger("ANewJourney", 1);
                        }

                        GameComponentManager.SetState("NiveauEnnemis");
                    }

                    //On initialise le niveau
                    GameComponentManager.GetComponent<NiveauProcessor>().InitializeNiveau(partie.NiveauxCourant, partie.SousNiveauxCourant, partie.DecorCourant);
                    break;
                case "StartLevelSurvival":
                    //On lance le niveau correspondant
                    GameComponentManager.SetState("NiveauEnnemis");

                    //On initialise le niveau
                    GameComponentManager.GetComponent<NiveauProcessor>().InitializeNiveau((int)e.Value, 1, (int)e.Value);
                    break;
                case "StartLevelTimeAttack":
                    //On lance le niveau correspondant
                    GameComponentManager.SetState("NiveauEnnemis");

                    //On initialise le niveau
                    GameComponentManager.GetComponent<NiveauProcessor>().InitializeNiveau((int)e.Value, 1, (int)e.Value);
                    break;
                case "UnlockGame":
                    UnLockGame(Global.PlayerIndex);
                    break;
            }
        }
        #endregion

        #region SignedInGamer_SignedOut(objet, evenement)
        /// <summary>
        /// On retire le game control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            if (e != null)
            {
                // Only reacts when the active player signs out. Other gamers signing out are
                // ignored.
                if ((e.Gamer != null) && (e.Gamer.PlayerIndex == Global.PlayerIndex))
                {
                    //On réactive les contrôles si le joueur se déconnecte et on passe aux menus principaux
                    GameComponentManager.Enabled = true;
                    GameComponentManager.GetComponent<JoueurProcessor>().IsControlLocked = false;

                    GameElementManager_Command(sender, new GameElementEventArgs("ShowMenus"));

                    //On nettoie les trucs que profil actif peut avoir initialisé
                    SuccessProcessor.UpdateFromValeurs(null);
                    SetObjet<Partie>(null);
                    if (ModeJeuxCourant != null)
                    {
                        // Only the mode type is reset. The previous difficulty stays in the
                        // object.
                        ModeJeuxCourant.TypePartie = TypePartie.Histoire;
                    }
                }
            }
        }
        #endregion

        #region StorageManager_LoadComplete(objet, evenement)
        /// <summary>
        /// La méthode vérifie si ce qui est retourné par le loadstorage est conforme à ce qu'il devrait avoir pour chaque fichier voulu puis on initialise ou met à jour les variables en question si besoin est.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void StorageManager_LoadComplete(object sender, StorageEventArgs e)
        {
            switch (e.StorageRequest.FileName)
	        {
		        case "Success":
                    // A direct cast: a non-null object of another type throws here, while null is
                    // passed through.
                    SuccessProcessor.UpdateFromValeurs((ValeursSuccess)e.Objet);
                    break;
                case "Options":
                    // "as" turns an object of the wrong type into null. The stored options then
                    // become null and the volumes keep their previous values.
                    Options optionsPartie = e.Objet as Options;
                    SetObjet<Options>(optionsPartie);
                    
                    if(optionsPartie != null)
                    {
                        // XNA's MediaPlayer.Volume expects a value from 0 to 1.
                        MediaPlayer.Volume = optionsPartie.VolumeMusique;

                        // The sound manager may not exist yet when options load, so only the
                        // MediaPlayer volume is always applied.
                        if (SoundManager != null)
                        {
                            SoundManager.VolumeSongs = optionsPartie.VolumeMusique;
                            SoundManager.VolumeSoundEffects = optionsPartie.VolumeEffets;
                        }
                    }
                    break;
                case "Partie":
                    SetObjet<Partie>((Partie)e.Objet);
                    break;
                case "Scores":
                    SetObjet<ScoresNiveaux>((ScoresNiveaux)e.Objet);
                    break;
            }
        }

        #endregion

        #region StorageManager_LoadError(objet, evenement)
        /// <summary>
        /// La méthode initialise les variables en question si on a pas réussi à en sauvegarder une. Retourne une erreur si le type du fichier a charger ne correspond pas à ceux enregistrés
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void StorageManager_LoadError(object sender, StorageEventArgs e)
        {
            switch (e.StorageRequest.FileName)
	        {
		        case "Success":
                    SuccessProcessor.UpdateFromValeurs(null);
                    break;
                case "Options":
                    // Fallback options when loading fails. They are applied in memory but not
                    // queued for saving here.
                    Options nouvellesOptions = new Options(0.8f, 0.7f);
                    SetObjet<Options>(nouvellesOptions);
                    MediaPlayer.Volume = nouvellesOptions.VolumeMusique;
                    if (SoundManager != null)
                    {
                        SoundManager.VolumeSongs = nouvellesOptions.VolumeMusique;
                        SoundManager.VolumeSoundEffects = nouvellesOptions.VolumeEffets;
                    }
                    break;
                case "Partie":
                    // A failed load leaves no current game, which the commands that check partie
                    // for null rely on.
                    SetObjet<Partie>(null);
                    break;
                case "Scores":
                    SetObjet<ScoresNiveaux>(null);
                    break;
            }
        }
        #endregion

        #region StorageManager_SaveComplete(objet, evenement)
        /// <summary>
        /// Méthode vide n'ayant aucun sens dans le jeu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void StorageManager_SaveComplete(object sender, StorageEventArgs e)
        {
        }
        #endregion

        #region StorageManager_SaveError(objet, evenement)
        /// <summary>
        /// Méthode vide n'ayant aucun sens dans le jeu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void StorageManager_SaveError(object sender, StorageEventArgs e)
        {
        }
        #endregion

        #region SuccessProcessor_SuccesUnlocked(objet, evenement)
        /// <summary>
        /// Sauvegarde des proccessor quand un succès est gagné
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void SuccessProcessor_SuccesUnlocked(object sender, SuccesEventArgs e)
        {
            // Saves on every unlock, in addition to the periodic save in Update. StorageManager
            // must exist by the time an achievement unlocks.
            StorageManager.AddToSave(SuccessProcessor.GetValeurs());
        }
        #endregion
        #endregion        

        #region SetDifficulte(difficulte)
        /// <summary>
        /// Méthode pour contrôler les variables de la facon standard dépendament de la difficulté.
        /// </summary>
        /// <param name="difficulte"></param>
        protected void SetDifficulte(Difficulte difficulte)
        {
            // Any Difficulte value not listed leaves the globals as the previous call set them.
            switch (difficulte)
            {
                case Difficulte.Easy:
                    // Example: going from Easy to Normal raises enemy speed from 200 to 240 and
                    // enemy life from 33 to 53, and moves the base fire rate from -40 to -23.
                    Global.CadenceTirBase = -40;
                    Global.VitesseBaseEnnemis = 200;
                    Global.VieBaseEnnemis = 33;
                    break;

                case Difficulte.Normal:
                    Global.CadenceTirBase = -23;
                    Global.VitesseBaseEnnemis = 240;
                    Global.VieBaseEnnemis = 53;
                    break;

                case Difficulte.Hard:
                    Global.CadenceTirBase = -12;
                    Global.VitesseBaseEnnemis = 250;
                    Global.VieBaseEnnemis = 65;
                    break;
            }
        }
        #endregion

        #region LoadStorageDatas(playerIndex)
        protected override void LoadStorageDatas(PlayerIndex playerIndex)
        {
            // Requests for any player other than the active one are ignored.
            if (playerIndex == Global.PlayerIndex)
            {
                // Loading is only queued here. Each result comes back through
                // StorageManager_LoadComplete or StorageManager_LoadError, matched by file name.
                StorageManager.AddToLoad(typeof(Partie));
                StorageManager.AddToLoad(typeof(Options));
                StorageManager.AddToLoad(typeof(ScoresNiveaux));
                StorageManager.AddToLoad(typeof(ValeursSuccess));
            }
        }
        #endregion
    }
}
