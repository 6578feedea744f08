/*
 * Runs the front-end menu screens: Initialize builds every menu and picture, and an integer page
 * number held in PageMenuActif decides which menu gets input and what Draw shows each frame. Input
 * commands move the selection or change the page, and menu items reach MenuPrincipal_Command,
 * which either changes the page or raises a named command through OnCommand so other components
 * can start, continue or quit a game. PageMenuActif and IndexSousPages are the shared state, and
 * every page change goes through SetPageActive. Initialize must run before Update or Draw, since
 * both use menus built there.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.GamePlay.Templates;
using ALRIMEX.Library.GamePlay.Sound;
using ALRIMEX.Library.GamePlay.Storage;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.Graphisme2D.Menus;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Input;
using ALRIMEX.SteamShooter.Objets;

namespace ALRIMEX.SteamShooter.Process
{
    /// <summary>
    /// Screen component that owns all menu pages; page numbers used here are 0 main, 1 story, 2
    /// extra modes, 3 how to play, 4 options, 6 success, 8 trial, 10 new game difficulty, 20
    /// survival difficulty and 21 time attack difficulty.
    /// </summary>
    public class MenusProcessor : DrawableGameElementComponent
    {
        #region niveau jeu
        public override String DrawingParametersName { get { return "Transparent"; } }
        #endregion

        #region fond
        protected Element2DGraphique FondMenus { get; set; }
        protected Element2DGraphique Milie { get; set; }
        /// <summary>
        /// Drawn on every page except 0 and 8, alongside Cancel, which returns to an earlier page.
        /// </summary>
        protected Element2DGraphique BoutonBack { get; set; }
       
        #endregion

        #region warning

        /// <summary>
        /// Shown on page 10 only while the story menu's Continue item is enabled.
        /// </summary>
        protected Element2DGraphique ElementWarning { get; set; }
        
        #endregion
        #region menu de navigation

        public Menu MenuPrincipal { get; set; }
        public Menu MenuStory { get; set; }
        protected Menu MenuLevel { get; set; }
        protected Menu MenuExtrasModes { get; set; }
        /// <summary>
        /// Null until the Options item is chosen; it is rebuilt on each such choice and read by
        /// Draw and the arrow handlers on page 4.
        /// </summary>
        protected Element2DOptions MenuOptions { get; set; }
        

        /// <summary>
        /// Starts at 0, so the main menu is the first page shown; change it only through
        /// SetPageActive so the menus' IsActive flags stay in step.
        /// </summary>
        protected int PageMenuActif { get; set; }
        /// <summary>
        /// Sub-page within a page: 0 to 1 on page 3 and 0 to 2 on page 6, reset to 0 on every page
        /// change.
        /// </summary>
        protected int IndexSousPages { get; set; }

        /// <summary>
        /// The Next and Previous arrows are drawn only on pages 3 and 6, the two pages that have
        /// sub-pages.
        /// </summary>
        protected Element2DGraphique ElementNext { get; set; }
        protected Element2DGraphique ElementPrevious { get; set; }
        /// <summary>
        /// Drawn only on page 8, the trial page reached from Quit in trial mode.
        /// </summary>
        protected Element2DGraphique ElementTrial { get; set; }
        protected Element2DTexte ElementLanreza { get; set; }
        
        /// <summary>
        /// Pages 10, 20 and 21 share MenuLevel, so the difficulty handlers read PageMenuActif to
        /// tell which mode to start; pages 3, 4, 6 and 8 give null, and input on them goes to
        /// page-specific handling instead.
        /// </summary>
        protected Menu MenuActif
        {
            get
            {
                switch (PageMenuActif)
                {
                    case 0:
                        return MenuPrincipal;
                    case 1:
                        return MenuStory;
                    case 2:
                        return MenuExtrasModes;
                    case 10:
                    case 20:
                    case 21:
                        return MenuLevel;
                }

                return null;
            }
        }
        #endregion

#region Success 

        protected Element2DGraphique SuccessBackground { get; set; }
        protected Element2DGraphique SuccessTitres { get; set; }
        protected Texture2DSprites SuccessPoints { get; set; }

        protected int PageCouranteSuccess { get; set; }

#endregion

        #region constructeurs par default

        public MenusProcessor(NNGame game) : base(game) { }

        #endregion
        /// <summary>
        /// Looks the service up on every access; the as cast yields null when no StorageManager
        /// service is registered.
        /// </summary>
        protected StorageManager StorageManager
        {
            get { return (Game.Services.GetService(typeof(StorageManager))) as StorageManager; }
        }
        #region read/write content

        /// <summary>
        /// Requests the menu textures and the option selector sprite sheet under the "Menus" group
        /// before Initialize and Draw look them up by name.
        /// </summary>
        protected override void LoadContent()
        {
            ContentManager.GetDirectory<Texture2D>("Menus", "Images\\Menus", "*.t2d");
            ContentManager.Get<Texture2DSprites>("Menus", "Images\\Menus\\OptionsSelecteurs01.t2ds");
           
        }
        #endregion

        #region Méthodes

        public override void Initialize()
        {
            // Base initialization runs first; everything below fetches content by name through
            // ContentManager.
            base.Initialize();

            #region Création des objets

            FondMenus = new Element2DGraphique(ContentManager.Get<Texture2D>("FondNavigation01"), Vector2.Zero, 0.003f);
            Milie = new Element2DGraphique(ContentManager.Get<Texture2D>("IllustrationMilie01"), new Vector2(950, 135), 0.001f);
            BoutonBack = new Element2DGraphique(ContentManager.Get<Texture2D>("Back01"), new Vector2(320, 610), 0.002f);
            
            ElementNext = new Element2DGraphique(ContentManager.Get<Texture2D>("NextMenus01"), new Vector2(1120, 315), 0.001f);
            ElementPrevious = new Element2DGraphique(ContentManager.Get<Texture2D>("PreviousMenus01"), new Vector2(327, 315), 0.001f);
            ElementTrial = new Element2DGraphique(ContentManager.Get<Texture2D>("BandeAnnonceDemo01"), Vector2.Zero, 0.001f);
            // Null when no game object exists; the menu items below test for that before reading
            // its members.
            Partie currentGame = Game.GetObjet<Partie>(false);
            // Items sit on a single column, with the Point giving the row used by GetElementAt;
            // the enabled state of ExtrasModes and Unlock set here is only a start value, since
            // Update recomputes both every frame.
            MenuPrincipal = new Menu(ContentManager.Get<Texture2D>("MainMenuActif01"), new Vector2(475, 80),new[]
                                       {
                                           new ElementMenu("Story", new Point(0, 0)),
                                           new ElementMenu("ExtrasModes", new Point(0, 1), currentGame!=null && currentGame.DecorsFinis!=null && currentGame.DecorsFinis.Count>0),
                                           new ElementMenu("HowToPlay", new Point(0, 2)),
                                           new ElementMenu("Options", new Point(0, 3)),
                                           new ElementMenu("Unlock", new Point(0, 4),false),
                                           new ElementMenu("Success", new Point(0, 5)),
                                           new ElementMenu("Quit", new Point(0, 6))
                                       });
            MenuPrincipal.InitialiseDisabled(ContentManager.Get<Texture2D>("MainMenuInactif01"),Vector2.Zero,Color.White);
            // The selector image is offset by (-160, -28) from the selected item; all four menus
            // use the same texture and offset.
            MenuPrincipal.InitialiseSelection(ContentManager.Get<Texture2D>("SelecteurMenu01"),new Vector2(-160,-28), Color.White);
            // Only the main menu starts active, to match PageMenuActif's starting value of 0.
            MenuPrincipal.IsActive = true;
            MenuPrincipal.SetPosition(new Vector2(530, 95));
            // Unlike the three sub-menus, the main menu has DoitBoucler false; all four keep
            // CloseOnOk false.
            MenuPrincipal.DoitBoucler = false;
            MenuPrincipal.CloseOnOk = false;
            // All four menus send their Command events to one handler, which dispatches on the
            // item name.
            MenuPrincipal.Command+=MenuPrincipal_Command;

            MenuExtrasModes = new Menu(ContentManager.Get<Texture2D>("GameModeMenuActif01"), new Vector2(475, 80),new[]
            {
                     new ElementMenu("Survival", new Point(0, 0)),
                                           new ElementMenu("TimeAttack", new Point(0, 1))
            });
            MenuExtrasModes.InitialiseDisabled(ContentManager.Get<Texture2D>("GameModeMenuInactif01"), Vector2.Zero,
                                               Color.White);
            MenuExtrasModes.InitialiseSelection(ContentManager.Get<Texture2D>("SelecteurMenu01"),
                                                new Vector2(-160, -28), Color.White);
            MenuExtrasModes.SetPosition(new Vector2(530, 175));
            MenuExtrasModes.DoitBoucler = true;
            MenuExtrasModes.CloseOnOk = false;
            MenuExtrasModes.Command += MenuPrincipal_Command;

            MenuStory = new Menu(ContentManager.Get<Texture2D>("TheStoryMenuActif01"), new Vector2(475, 80), new[]
                                       {
                                           new ElementMenu("NewGame", new Point(0, 0)),
                                           new ElementMenu("Continue", new Point(0, 1),currentGame!=null),
                                           new ElementMenu("Watch", new Point(0, 2))
                                       });
            MenuStory.InitialiseDisabled(ContentManager.Get<Texture2D>("TheStoryMenuInactif01"),Vector2.Zero,Color.White);
            MenuStory.InitialiseSelection(ContentManager.Get<Texture2D>("SelecteurMenu01"),new Vector2(-160,-28), Color.White);
            MenuStory.SetPosition(new Vector2(530, 175));
            MenuStory.DoitBoucler = true;
            MenuStory.CloseOnOk = false;
            MenuStory.Command += MenuPrincipal_Command;

            // Difficulty menu reused for the story, survival and time attack pages.
            MenuLevel = new Menu(ContentManager.Get<Texture2D>("LevelMenuActif01"), new Vector2(475, 80), new[]
                                       {
                                           new ElementMenu("Easy", new Point(0, 0)),
                                           new ElementMenu("Normal", new Point(0, 1)),
                                           new ElementMenu("Hard", new Point(0, 2))
                                       });
            MenuLevel.InitialiseDisabled(ContentManager.Get<Texture2D>("LevelMenuInactif01"), Vector2.Zero,
                                               Color.White);
            MenuLevel.InitialiseSelection(ContentManager.Get<Texture2D>("SelecteurMenu01"),
                                                new Vector2(-160, -28), Color.White);
            MenuLevel.SetPosition(new Vector2(530, 175));
            MenuLevel.DoitBoucler = true;
            MenuLevel.CloseOnOk = false;
            MenuLevel.Command += MenuPrincipal_Command;
            #region warning
            ElementWarning = new Element2DGraphique(ContentManager.Get<Texture2D>("WarningMessage01"));
            // Placed lower than the menus so it appears below the difficulty list.
            ElementWarning.SetPosition(new Vector2(400, 440),0.0025f);
            #endregion

             #region success
            
            SuccessTitres = new Element2DGraphique(ContentManager.Get<Texture2D>("TitreSuccess01"), new Vector2(390.0f, 40.0f), 0.001f);

            PageCouranteSuccess = 0;

            #endregion

            // Text line drawn at the bottom left of every page.
            ElementLanreza =new Element2DTexte(ContentManager.Get<SpriteFont>("Arial16"), "games-blog.example", Color.White);
            ElementLanreza.SetPosition(new Vector2(100, 692),0.0f);
            #endregion
        }

        /// <summary>
        /// Item availability is recomputed each frame because the game object can appear or change
        /// while the menus are shown.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            Partie currentGame = Game.GetObjet<Partie>(false);
            // Unlock is selectable only in trial mode.
            MenuPrincipal.GetElementAt(new Point(0, 4)).IsEnabled = Game.IsTrialMode; ;
            // Continue needs a game that is not at level 6 sub-level 2 or later: level 6 sub-level
            // 1 gives true, level 6 sub-level 2 gives false, level 5 sub-level 3 gives true.
            MenuStory.GetElementAt(new Point(0,1)).IsEnabled = currentGame != null && (currentGame.NiveauxCourant !=6 || currentGame.SousNiveauxCourant < 2);
            // Since && binds tighter than ||, this reads as (finished decors present and
            // non-empty) or story already ended, all of it only outside trial mode and with a game
            // present.
            MenuPrincipal.GetElementAt(new Point(0,1)).IsEnabled = !Game.IsTrialMode && (currentGame!=null && (currentGame.DecorsFinis!=null && currentGame.DecorsFinis.Count>0 || currentGame.IsStoryAlreadyEnded));
           // Only the menu of the current page is updated, so inactive menus ignore time-based
           // changes.
           if (MenuActif!=null)
                MenuActif.Update(gameTime);
        }

        /// <summary>
        /// Draws the background and text line first, then layers that depend on the page, then the
        /// active menu, then each page's own content; the page pictures are built anew from content
        /// on every call.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            FondMenus.Draw(spriteBatch);

            ElementLanreza.Draw(spriteBatch);
            // The illustration appears on the main menu, story, extra modes and the three
            // difficulty pages.
            if (new[] {0, 1, 10, 2, 20, 21}.Contains(PageMenuActif))
            {
              
                Milie.Draw(spriteBatch);
            }

            if (PageMenuActif != 0 && PageMenuActif !=8)
            {
              
                BoutonBack.Draw(spriteBatch);

            }
            if (PageMenuActif == 3 || PageMenuActif == 6)
            {
               
                ElementNext.Draw(spriteBatch);
                ElementPrevious.Draw(spriteBatch);
            }

            if (MenuActif != null)
                MenuActif.Draw(spriteBatch);

            switch (PageMenuActif)
            {
                case 10:
                    {
                        var titreNouveauJeu = new Element2DGraphique(ContentManager.Get<Texture2D>("TitreStartPlaying01"), new Vector2(390.0f, 40.0f), 0.001f);
                        titreNouveauJeu.Draw(spriteBatch);
                        // The warning appears only when an existing game could still be continued.
                        if (MenuStory.GetElementAt(new Point(0, 1)).IsEnabled)
                            ElementWarning.Draw(spriteBatch);
                        break;
                    }
                // The story page and the survival and time attack difficulty pages reuse the same
                // title, without the warning.
                case 1:
                case 20:
                case 21:
                    {
                        var  titreStoryNew = new Element2DGraphique(ContentManager.Get<Texture2D>("TitreStartPlaying01"), new Vector2(390.0f, 40.0f), 0.001f);
                        titreStoryNew.Draw(spriteBatch);
                        break;
                    }

                case 3:
                    {
                        var titreHowToPlay = new Element2DGraphique(ContentManager.Get<Texture2D>("TitreHowToPlay01"), new Vector2(390.0f, 40.0f), 0.001f);
                        titreHowToPlay.Draw(spriteBatch);
                        // Sub-page 0 shows the controller picture and sub-page 1 the screen
                        // picture.
                        if (IndexSousPages == 0)
                        {

                            var manette = new Element2DGraphique(ContentManager.Get<Texture2D>("Manette01"), new Vector2(400.0f, 120.0f), 0.001f);
                            manette.Draw(spriteBatch);
                        }
                        else
                        {
                            var ecran = new Element2DGraphique(ContentManager.Get<Texture2D>("HowToEcran02"), new Vector2(400.0f, 140.0f), 0.001f);
                            ecran.Draw(spriteBatch);
                        }



                        break;
                    }

                case 4:
                    {
                        var titreOptions = new Element2DGraphique(ContentManager.Get<Texture2D>("TitreOptions01"), new Vector2(390.0f, 40.0f), 0.001f);
                        titreOptions.Draw(spriteBatch);
                        // Relies on MenuOptions having been built by the Options command before
                        // page 4 was set.
                        MenuOptions.Draw(spriteBatch);

                        break;
                    }

                case 6:
                    {
                        SuccessTitres.Draw(spriteBatch);

                        var titreSuccess = new Element2DGraphique(ContentManager.Get<Texture2D>("TitreSuccess01"), new Vector2(390.0f, 40.0f), 0.001f);
                        titreSuccess.Draw(spriteBatch);

                        // GetValeurs is called before Success is read, on every frame that page 6
                        // is shown.
                        var successManager = Game.GetService<SuccessProcessor>();
                        successManager.GetValeurs();

                        var successPoint = ContentManager.Get<Texture2DSprites>("Success");
                        var cadreImage = ContentManager.Get<Texture2D>("CadreIllustrationSuccess01");

                        var positionTotale = new Vector2(480.0f, 120.0f);
                        var interPositionY = 0;
                        // Five entries per sub-page: sub-page 2 reads indices 10 to 14. With
                        // sub-pages 0 to 2, Success needs at least 15 entries, or ElementAt
                        // throws.
                        for (int i = IndexSousPages*5; i <= 4+IndexSousPages*5; i++)
                        {
                            var element = successManager.Success.ElementAt(i);
                            var successImage = new Element2DGraphique(successPoint);
                            // The frame is attached as a component offset by (-6, -6) so it
                            // surrounds the icon.
                            successImage.AddOrUpdateComposant("Cadre", new Element2DGraphique(cadreImage), new Vector2(-6.0f, -6.0f), 0.0001f);

                            // Rows are 110 pixels apart: row k sits at y = 120 + 110k, so the
                            // fifth row is at y = 560.
                            successImage.SetPosition(positionTotale + new Vector2(0.0f, interPositionY), 0.001f);
                            // Sprite name is the entry's key, with "Off" appended while the entry
                            // is locked.
                            successImage.SetSpriteCourant(element.Key + (element.Value.EstUnlock ? "" : "Off"));
                            successImage.Draw(spriteBatch);


                            // Title sits 120 pixels right of the icon and the description 40
                            // pixels below the title, both in the same blue.
                            var success = new Element2DTexte(ContentManager.Get<SpriteFont>("Arial20"), element.Value.Titre);
                            success.Couleur = new Color(25, 174, 241);
                            success.SetPosition(positionTotale + new Vector2(120.0f, interPositionY), 0.001f);
                            success.Draw(spriteBatch);

                            var successText = new Element2DTexte(ContentManager.Get<SpriteFont>("Arial14"),
                                                                 element.Value.Description);
                            successText.Couleur = new Color(25, 174, 241);
                            successText.SetPosition(positionTotale + new Vector2(120.0f, interPositionY + 40.0f),
                                                    0.001f);
                            successText.Draw(spriteBatch);
                            interPositionY += 110;
                        }
                        break;
                        
                    }
                case 8:
                    {
                        
                        ElementTrial.Draw(spriteBatch);
                        break;
                    }
            }
        }
        #endregion

        #region Evenements

        /// <summary>
        /// Turns input commands into navigation: the arrow commands go to the helpers below, Cancel
        /// steps back a page, Ok goes to the active menu, and Y works only on the trial page.
        /// </summary>
        protected override void InputManager_InputCommandDown(object sender, InputCommandEventArgs e)
        {
            switch (e.Command)
            {
                case "UpDownMenu":
                    UpDownMenu(e.Value);
                    break;
                case "LeftRightMenu":
                    LeftRightMenu(e.Value);
                    break;
                    
                   
                case "Cancel":
                    {
                        // Cancel from the new game difficulty page goes back to the story page;
                        // from any other page, including survival and time attack difficulty, it
                        // returns to the main menu.
                        if (PageMenuActif == 10)
                        {
                            SetPageActive(1);
                        
                        }
                        else
                        {
                            if (PageMenuActif == 4)
                            {
                                // Leaving the options page saves the edited options before the
                                // page changes.
                                Game.StorageManager.AddToSave(MenuOptions.Options);
                              
                               
                            }
                            SetPageActive(0);
                        }
                        break;
                    }

                case "Ok":
                    {
                        // With no active menu, Ok does something only on page 8, where it raises
                        // Quit.
                        if (MenuActif != null)
                            MenuActif.Ok();
                        else if (PageMenuActif == 8)
                            OnCommand(new GameElementEventArgs("Quit"));
                        break;
                    }
                case "Y":
                {
                    // On the trial page Y raises UnlockGame, the same command as the main menu's
                    // Unlock item.
                    if (PageMenuActif == 8)
                            OnCommand(new GameElementEventArgs("UnlockGame"));
                    break;
                }
            }
        }

        /// <summary>
        /// Releases are ignored; all menu actions fire on press.
        /// </summary>
        protected override void InputManager_InputCommandUp(object sender, InputCommandEventArgs e) { }

        protected override void InputManager_VectorCommand(object sender, VectorCommandEventArgs e) 
        {
            
        }

        #endregion

        #region menu principal

        /// <summary>
        /// A negative value moves up and anything else, zero included, moves down; on the options
        /// page it moves the options selection by one step instead, and other pages with no menu
        /// ignore it.
        /// </summary>
        protected void UpDownMenu(float valeur)
        {
            if (MenuActif != null)
            {
                if (valeur < 0)
                    MenuActif.Up();
                else
                    MenuActif.Down();
            }
            else
            {
                if (PageMenuActif == 4)
                {
                    if (valeur < 0)
                        MenuOptions.SetNextElement(-1);
                    else
                        MenuOptions.SetNextElement(+1);

                    
                }
            }
        }

        /// <summary>
        /// Left and right cycle sub-pages with wrap-around: on page 3, left from 0 gives -1, which
        /// becomes 1; on page 6, right from 2 gives 3, which becomes 0. On the options page they
        /// change the selected value by 0.1.
        /// </summary>
        protected void LeftRightMenu(float valeur)
        {
            if (PageMenuActif == 3)
            {
                if (valeur < 0)
                    IndexSousPages--;
                else
                    IndexSousPages++;
                if (IndexSousPages < 0)
                    IndexSousPages = 1;
                if (IndexSousPages > 1)
                    IndexSousPages = 0;
            }
            else
            {
                if (PageMenuActif == 4)
                {
                    if (valeur < 0)
                        MenuOptions.UpdateValue(-0.1f);
                    else
                        MenuOptions.UpdateValue(0.1f);

                }
                else
                {
                    if (PageMenuActif == 6)
                    {
                        if (valeur < 0)
                            IndexSousPages--;
                        else
                            IndexSousPages++;
                        if (IndexSousPages < 0)
                            IndexSousPages = 2;
                        if (IndexSousPages > 2)
                            IndexSousPages = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Single handler for every menu's items: navigation items call SetPageActive, and actions
        /// raise a named command through OnCommand for other components to act on.
        /// </summary>
        protected void MenuPrincipal_Command(object sender, MenuEventArgs e)
        {
            switch (e.Command)
            {
                case "Story":
                    SetPageActive(1);
                    // After entering the story page the cursor starts on Continue when it is
                    // enabled, otherwise on NewGame.
                    var continueElement = MenuStory.GetElementAt(new Point(0,1));
                    if (continueElement.IsEnabled)
                    {
                        MenuStory.SelectElement(continueElement);
                    }
                    else
                    {
                        MenuStory.SelectElement(MenuStory.GetElementAt(new Point(0, 0)));
                    }
                    break;
                case "ExtrasModes":
                        SetPageActive(2);
                    break;
                case "Survival":
                    SetPageActive(20);
                    break;
                case "TimeAttack":
                    SetPageActive(21);
                    break;
                case "HowToPlay":
                    SetPageActive(3);
                    break;
                case "Options":
                    // Options is rebuilt from the current Options object and sound manager before
                    // the page switch, so page 4 never draws a null element.
                    MenuOptions = new Element2DOptions(ContentManager.Get<Texture2D>("Options01"),
                                                       new Vector2(390.0f, 175.0f), 0.0015f,
                                                       ContentManager.Get<Texture2DSprites>("OptionsSelecteurs01"),
                                                       Game.GetService<SoundManager>(),
                                                       Game.GetObjet<Options>(false));
                    SetPageActive(4);
                    break;
                    case "Unlock":
                        OnCommand(new GameElementEventArgs("UnlockGame"));

                    break;
                case "Success":
                    SetPageActive(6);
                    break;
                case "Quit":
                    // In trial mode Quit first shows the trial page; Ok there raises Quit and Y
                    // raises UnlockGame.
                    if (Game.IsTrialMode)
                        SetPageActive(8);
                    else
                        OnCommand(new GameElementEventArgs("Quit"));
                    break;
                case "NewGame":
                    SetPageActive(10);
                    break;
                case "Continue":
                    OnCommand(new GameElementEventArgs("ContinueHistoire"));
                    break;
                    case "Watch":
                    // Watch switches the component manager's state directly instead of raising a
                    // command.
                    Game.GameComponentManager.SetState("Story");
                    break;
                // Easy, Normal and Hard pass difficulty 0, 1 and 2. Page 20 starts survival, page
                // 21 time attack, and any other page, in practice 10, starts the story.
                case "Easy":
                    {
                        switch (PageMenuActif)
                        {
                            case 20:
                                OnCommand(new GameElementEventArgs("BeginSurvival", 0));
                                break;
                            case 21:
                                OnCommand(new GameElementEventArgs("BeginTimeAttack", 0));
                                break;
                            default:
                                OnCommand(new GameElementEventArgs("BeginHistoire", 0));
                                break;
                        }

                    } break;
                    case "Normal":
                    {
                        switch (PageMenuActif)
                        {
                            case 20:
                                OnCommand(new GameElementEventArgs("BeginSurvival", 1));
                                break;
                            case 21:
                                OnCommand(new GameElementEventArgs("BeginTimeAttack", 1));
                                break;
                            default:
                                OnCommand(new GameElementEventArgs("BeginHistoire", 1));
                                break;
                        }

                    } break;
                    case "Hard":
                    {
                        switch (PageMenuActif)
                        {
                            case 20:
                                OnCommand(new GameElementEventArgs("BeginSurvival", 2));
                                break;
                            case 21:
                                OnCommand(new GameElementEventArgs("BeginTimeAttack", 2));
                                break;
                            default:
                                OnCommand(new GameElementEventArgs("BeginHistoire", 2));
                                break;
                        }

                    } break;

            }
        }


        /// <summary>
        /// The order matters: since MenuActif is derived from PageMenuActif, the old menu must be
        /// switched off before the number changes and the new one switched on after. Going from 10
        /// to 20, both MenuLevel, the menu is switched off and back on, so it stays active.
        /// </summary>
        public void SetPageActive(int numero)
        {
            // Every page opens on its first sub-page.
            IndexSousPages = 0;
            if (MenuActif != null) 
                MenuActif.IsActive = false;
            
            PageMenuActif = numero;

            if (MenuActif != null) 
                MenuActif.IsActive = true;
        }
        #endregion
        
    }
}
