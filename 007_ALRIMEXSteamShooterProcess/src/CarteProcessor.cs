/*
 * Drives the level-selection map screen: it draws the map, moves a cursor between five decors, and
 * starts the chosen level or opens another screen. LoadContent registers the map textures, and
 * Initialize builds the background, path sprites, level labels, animated selector and hi-score
 * panel from them by name. InitializeMode must run before any navigation input, because it creates
 * ElementCurseur, which SetCurseur moves. SetCurseur is the single place that changes
 * DecorCourant, and it refreshes the label, hi-score rows and selector target with it. The current
 * game mode is read from, and written to, the shared object store on Game, which other processors
 * also use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.GamePlay.GameElements;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA;
using Microsoft.Xna.Framework.Input;
using ALRIMEX.SteamShooter.Objets;
using Microsoft.Xna.Framework.Input.Touch;
using ALRIMEX.Library.Input;
using ALRIMEX.Library.GamePlay.Templates;
using ALRIMEX.Library.IA.Actions;

namespace ALRIMEX.SteamShooter.Process
{
    public class CarteProcessor : DrawableGameElementComponent
    {
        #region Constructors

        public CarteProcessor(NNGame game): base(game){}

        #endregion

        #region Accessors

        public override string DrawingParametersName { get { return "Transparent"; } }

        protected Element2DGraphique ElementFond { get; set; }
        protected Element2DGraphique ElementCurseur { get; set; }
        protected Element2DGraphique ElementLibellesNiveaux { get; set; }
        protected Element2DGraphique ElementHiScores { get; set; }
        /// <summary>
        /// Selector whose movement is driven by its Actions list; SetSelecteur replaces that list
        /// so only one move target is active at a time.
        /// </summary>
        protected ElementIA ElementSelecteur { get; set; }
        /// <summary>
        /// Map paths keyed by decor number 1 to 5; InitializeMode switches each between its "Rouge"
        /// and "Normal" sprites.
        /// </summary>
        protected Dictionary<Int32, Element2DGraphique> Chemins { get; set; }
        /// <summary>
        /// Decor under the cursor, written only by SetCurseur; "Ok" sends it as the level to start,
        /// and the navigation commands read it to choose the neighbour.
        /// </summary>
        protected Int32 DecorCourant { get; set; }
        protected Boolean IsNiveau5Enable { get; set; }
        /// <summary>
        /// Blocks only the two navigation commands; "Ok", "Cancel", "Y" and "ReinitLevel" still run
        /// while locked.
        /// </summary>
        protected Boolean Locked { get; set; }
        /// <summary>
        /// Not cached: each mode-dependent branch reads the ModeJeux currently stored on Game, so a
        /// mode change elsewhere takes effect on the next draw or input.
        /// </summary>
        protected ModeJeux ModeJeuxCourant 
        {
            get 
            {
                return Game.GetObjet<ModeJeux>(false);
            }
            set
            {
                Game.SetObjet(value);
            }
        }

        #endregion

        #region Methods

        #region XNA Members



        protected override void LoadContent()
        {
            // Textures in the folder and the sprite sheets listed below go into the "Carte" group;
            // Initialize and Draw later fetch them by name only, so this loading must come first.
            ContentManager.GetDirectory<Texture2D>("Carte", @"Images\Carte", "*.t2d");
            ContentManager.Get<Texture2DSprites>("Carte", @"Images\Carte\Chemins01-01.t2ds");
            ContentManager.Get<Texture2DSprites>("Carte", @"Images\Carte\Chemins02-01.t2ds");
            ContentManager.Get<Texture2DSprites>("Carte", @"Images\Carte\Chemins03-01.t2ds");
            ContentManager.Get<Texture2DSprites>("Carte", @"Images\Carte\Chemins04-01.t2ds");
            ContentManager.Get<Texture2DSprites>("Carte", @"Images\Carte\Chemins05-01.t2ds");
            ContentManager.Get<Texture2DSprites>("Carte", @"Images\Carte\Label01.t2ds");
            ContentManager.Get<Texture2DSprites>("Carte", @"Images\Carte\HighScoresLevelIcones01.t2ds");
        }

        public override void Initialize()
        {
            base.Initialize();

            // The background sits at depth .9. The other elements use .89 down to .79, so each
            // layer has its own depth value.
            ElementFond = new Element2DGraphique(ContentManager.Get<Texture2D>("FondCarte"));
            ElementFond.Profondeur = .9f;

            Chemins = new Dictionary<int, Element2DGraphique>();
            // One sprite sheet per decor at a fixed screen position, all at depth .88.
            Chemins.Add(1, new Element2DGraphique(ContentManager.Get<Texture2DSprites>("Chemins01-01"), new Vector2(239, 248), .88f));
            Chemins.Add(2, new Element2DGraphique(ContentManager.Get<Texture2DSprites>("Chemins02-01"), new Vector2(602, 337), .88f));
            Chemins.Add(3, new Element2DGraphique(ContentManager.Get<Texture2DSprites>("Chemins03-01"), new Vector2(601, 168), .88f));
            Chemins.Add(4, new Element2DGraphique(ContentManager.Get<Texture2DSprites>("Chemins04-01"), new Vector2(288, 152), .88f));
            Chemins.Add(5, new Element2DGraphique(ContentManager.Get<Texture2DSprites>("Chemins05-01"), new Vector2(405, 425), .88f));
            
            ElementLibellesNiveaux = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("Label01"), Vector2.Zero, .81f);
            ElementSelecteur = new ElementIA();
            ElementSelecteur.AddOrUpdateComposant("Image", new Element2DGraphique(ContentManager.Get<Texture2D>("Selecteur01"), new Vector2(620,370), .8f));
            ElementSelecteur.SetPotentielMouvement(300, 300);

            ElementHiScores = new Element2DGraphique(ContentManager.Get<Texture2D>("HighScoresBackground01"));
            ElementHiScores.SetPosition(new Vector2(1060, 35), .79f);
            // Panel children: "Level" shows the decor icon, and each rank n from 1 to 5 has a
            // small-font name text "n" and a large-font value text "n1". SetCurseur rebuilds these
            // keys as (i + 1) and (i + 1) * 10 + 1.
            ElementHiScores.AddOrUpdateComposant("Level", new Element2DGraphique(ContentManager.Get<Texture2DSprites>("HighScoresLevelIcones01")), new Vector2(0, 52), -.01f);
            ElementHiScores.AddOrUpdateComposant("1", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial10"), "", new Color(135, 213, 248)), new Vector2(53, 176), -.01f);
            ElementHiScores.AddOrUpdateComposant("11", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial20"), "", new Color(25, 174, 241)), new Vector2(53, 196), -.01f);
            ElementHiScores.AddOrUpdateComposant("2", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial10"), "", new Color(135, 213, 248)), new Vector2(53, 258), -.01f);
            ElementHiScores.AddOrUpdateComposant("21", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial20"), "", new Color(25, 174, 241)), new Vector2(53, 278), -.01f);
            ElementHiScores.AddOrUpdateComposant("3", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial10"), "", new Color(135, 213, 248)), new Vector2(53, 340), -.01f);
            ElementHiScores.AddOrUpdateComposant("31", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial20"), "", new Color(25, 174, 241)), new Vector2(53, 360), -.01f);
            ElementHiScores.AddOrUpdateComposant("4", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial10"), "", new Color(135, 213, 248)), new Vector2(53, 422), -.01f);
            ElementHiScores.AddOrUpdateComposant("41", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial20"), "", new Color(25, 174, 241)), new Vector2(53, 442), -.01f);
            ElementHiScores.AddOrUpdateComposant("5", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial10"), "", new Color(135, 213, 248)), new Vector2(53, 504), -.01f);
            ElementHiScores.AddOrUpdateComposant("51", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial20"), "", new Color(25, 174, 241)), new Vector2(53, 524), -.01f);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Updating the selector advances the move action set by SetSelecteur, so the selector
            // glides toward its target instead of jumping.
            ElementSelecteur.Update(gameTime);
            ElementLibellesNiveaux.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            ElementFond.Draw(spriteBatch);
            ElementSelecteur.Draw(spriteBatch);
            foreach (Element2DGraphique cheminCourant in Chemins.Values)
                cheminCourant.Draw(spriteBatch);
            // Null until InitializeMode creates it, so the map can be drawn before a mode is set.
            if (ElementCurseur != null) ElementCurseur.Draw(spriteBatch);
            if (IsNiveau5Enable)
            {
                // Built anew each frame from the content cache, and only while level 5 is
                // available.
                Element2DGraphique elementLevel5 = new Element2DGraphique(ContentManager.Get<Texture2D>("Level05-01"), new Vector2(260, 110), .89f);
                elementLevel5.Draw(spriteBatch);
            }
            ElementLibellesNiveaux.Draw(spriteBatch);

            // Shown only in story mode, the only mode in which the "Y" command does anything.
            if (ModeJeuxCourant.TypePartie == TypePartie.Histoire)
            {
                Element2DGraphique elementNormal = new Element2DGraphique(ContentManager.Get<Texture2D>("ChooseLevelMenu01-A"), new Vector2(850, 540), .87f);
                Element2DGraphique elementReinit = new Element2DGraphique(ContentManager.Get<Texture2D>("ChooseLevelMenu01-B"), new Vector2(850, 570), .87f);
                Element2DGraphique elementUpgrade = new Element2DGraphique(ContentManager.Get<Texture2D>("ChooseLevelMenu01-Y"), new Vector2(850, 600), .87f);

                elementNormal.Draw(spriteBatch);
                elementReinit.Draw(spriteBatch);
                elementUpgrade.Draw(spriteBatch);
            }

            ElementHiScores.Draw(spriteBatch);
        }

        #endregion

        /// <summary>
        /// Maps menu commands to cursor moves, screen changes and level starts. Navigation follows
        /// a fixed map layout, and a direction with no neighbour leaves the cursor where it is.
        /// </summary>
        protected override void InputManager_InputCommandDown(object sender, InputCommandEventArgs e)
        {
            switch (e.Command)
            {
                case "ReinitLevel":
                    // Resets the component manager to this same "Carte" state.
                    Game.GameComponentManager.SetState("Carte");
                    break;
                case "UpDownMenu":
                    if (Locked) return;
                    // Negative value: 1 goes to 4, 2 goes to 3, 5 goes to 2; from 3 or 4 nothing
                    // happens.
                    if (e.Value < 0)
                    {
                        if (DecorCourant == 1)
                            SetCurseur(4);
                        else if (DecorCourant == 2)
                            SetCurseur(3);
                        else if (DecorCourant == 5)
                            SetCurseur(2);
                    }
                    else
                    {
                        // Positive value: 3 goes to 2 and 4 goes to 1. From 1 or 2 the cursor
                        // reaches 5 only when level 5 is enabled, so a hidden decor can't be
                        // selected.
                        if (DecorCourant == 3)
                            SetCurseur(2);
                        else if (DecorCourant == 4)
                            SetCurseur(1);
                        else if (DecorCourant == 1 && IsNiveau5Enable)
                            SetCurseur(5);
                        else if (DecorCourant == 2 && IsNiveau5Enable)
                            SetCurseur(5);
                    }
                    break;
                case "LeftRightMenu":
                    if (Locked) return;
                    // Negative value: 2 goes to 1, 3 goes to 4, 5 goes to 1; positive value: 1
                    // goes to 2, 4 goes to 3, 5 goes to 2.
                    if (e.Value < 0)
                    {
                        if (DecorCourant == 2)
                            SetCurseur(1);
                        else if (DecorCourant == 3)
                            SetCurseur(4);
                        else if (DecorCourant == 5)
                            SetCurseur(1);
                    }
                    else
                    {
                        if (DecorCourant == 1)
                            SetCurseur(2);
                        else if (DecorCourant == 4)
                            SetCurseur(3);
                        else if (DecorCourant == 5)
                            SetCurseur(2);
                    }
                    break;
                case "Cancel":
                    // Raises a "ShowMenus" command for the listener to handle; this component
                    // changes no state itself.
                    OnCommand(new GameElementEventArgs("ShowMenus"));
                    break;
                case "Ok":
                    // Each mode checks the saved Partie before raising its start command with
                    // DecorCourant. In story mode a finished decor is refused. In survival and
                    // time attack a decor is allowed once the story has ended or once that decor
                    // is finished. For example, with the story unfinished and only decor 1
                    // finished, a time-attack "Ok" on decor 2 does nothing.
                    switch (ModeJeuxCourant.TypePartie)
                    {
                        case TypePartie.Histoire:
                            if (Game.GetObjet<Partie>().DecorsFinis.Contains(DecorCourant))
                                break;
                            OnCommand(new GameElementEventArgs("StartLevelHistoire", DecorCourant));
                            break;
                        case TypePartie.Survival:
                            if (!Game.GetObjet<Partie>().IsStoryAlreadyEnded && !Game.GetObjet<Partie>().DecorsFinis.Contains(DecorCourant))
                                break;
                            OnCommand(new GameElementEventArgs("StartLevelSurvival", DecorCourant));
                            break;
                        case TypePartie.TimeAttack:
                            if (!Game.GetObjet<Partie>().IsStoryAlreadyEnded && !Game.GetObjet<Partie>().DecorsFinis.Contains(DecorCourant))
                                break;
                            OnCommand(new GameElementEventArgs("StartLevelTimeAttack", DecorCourant));
                            break;
                    }
                    break;
                case "Y":
                    // Switches to the "Upgrade" state first, then hands the current Partie to the
                    // upgrade component so it starts with that game's data.
                    if (ModeJeuxCourant.TypePartie == TypePartie.Histoire)
                    {
                        Game.GameComponentManager.SetState("Upgrade");
                        Game.GameComponentManager.GetComponent<UpgradeProcessor>().Initialise(Game.GetObjet<Partie>());
                    }
                    break;
            }
        }

        /// <summary>
        /// Key releases and vector input are ignored; only command presses drive this screen.
        /// </summary>
        protected override void InputManager_InputCommandUp(object sender, InputCommandEventArgs e) { }
        protected override void InputManager_VectorCommand(object sender, VectorCommandEventArgs e) {}

        #endregion

        /// <summary>
        /// Prepares the map for the stored mode and the given Partie. It must be called before
        /// navigation input, and again whenever the mode or progress changes, because path colours,
        /// locks and level-5 availability are computed only here.
        /// </summary>
        public void InitializeMode(Partie partie)
        {
            // Story mode follows the Partie flag alone; the other modes also open level 5 once the
            // story has ended.
            if (ModeJeuxCourant.TypePartie == TypePartie.Histoire)
                IsNiveau5Enable = partie.IsLevel5Enabled;
            else IsNiveau5Enable = partie.IsLevel5Enabled || partie.IsStoryAlreadyEnded;
            // The cursor is recreated on each call at a placeholder position, and SetCurseur moves
            // it at once.
            ElementCurseur = new Element2DGraphique(ContentManager.Get<Texture2D>("DestinationCurseur01"), new Vector2(600, 300), .82f);

            // The hi-score panel is shown in every mode except story.
            ElementHiScores.IsActive = !(ModeJeuxCourant.TypePartie == TypePartie.Histoire);

            if (ModeJeuxCourant.TypePartie == TypePartie.Histoire)
            {
                // SetCurseur aims the selector at sub-level 1, so the following call must come
                // after it to move the selector to the saved sub-level. For example, decor 3 at
                // sub-level 2 gives code 302.
                SetCurseur(partie.DecorCourant);
                SetSelecteur((partie.DecorCourant * 100) + partie.SousNiveauxCourant);
                // In story mode the player can change decor only at sub-level 1, outside level 6
                // and outside trial mode.
                Locked = partie.SousNiveauxCourant != 1 || partie.NiveauxCourant == 6 || Game.IsTrialMode;
            }
            else
            {
                // Other modes always start on decor 1.
                SetCurseur(1);
                Locked = Game.IsTrialMode;
            }

            // A path is drawn "Rouge" under exactly the conditions for which "Ok" refuses that
            // decor in the current mode, so its colour tells the player whether it can be started.
            foreach (KeyValuePair<Int32, Element2DGraphique> cheminCourant in Chemins)
            {
                if ((ModeJeuxCourant.TypePartie == TypePartie.Histoire && partie.DecorsFinis.Contains(cheminCourant.Key)) ||
                    (ModeJeuxCourant.TypePartie != TypePartie.Histoire && !partie.IsStoryAlreadyEnded && !partie.DecorsFinis.Contains(cheminCourant.Key)))
                    cheminCourant.Value.SetSpriteCourant("Rouge");
                else
                    cheminCourant.Value.SetSpriteCourant("Normal");
            }
            // The level-5 path is shown only when level 5 is enabled, which matches the
            // down-navigation check.
            if (Chemins.ContainsKey(5))
                Chemins[5].IsActive = IsNiveau5Enable;
        }

        /// <summary>
        /// Takes a code of decor * 100 + sub-level, such as 203 for decor 2, sub-level 3, which
        /// gives the target (855, 460). Any code not listed falls through with the target at
        /// Vector2.Zero.
        /// </summary>
        protected void SetSelecteur(Int32 decor)
        {
            Vector2 position = Vector2.Zero;

            switch (decor)
            {
                #region Case

                case 101:
                    position = new Vector2(481, 362);
                    break;
                case 102:
                    position = new Vector2(328, 326);
                    break;
                case 103:
                    position = new Vector2(320, 420);
                    break;
                case 201:
                    position = new Vector2(750, 375);
                    break;
                case 202:
                    position = new Vector2(860, 345);
                    break;
                case 203:
                    position = new Vector2(855, 460);
                    break;
                case 301:
                    position = new Vector2(733, 238);
                    break;
                case 302:
                    position = new Vector2(900, 190);
                    break;
                case 303:
                    position = new Vector2(814, 123);
                    break;
                case 401:
                    position = new Vector2(485, 275);
                    break;
                case 402:
                    position = new Vector2(343, 161);
                    break;
                case 403:
                    position = new Vector2(456, 135);
                    break;
                case 501:
                    position = new Vector2(629, 516);
                    break;
                case 502:
                    position = new Vector2(750, 586);
                    break;
                case 503:
                    position = new Vector2(560, 605);
                    break;
                case 601:
                    position = new Vector2(490, 535);
                    break;

                #endregion
            }


            // Clearing first ensures an earlier, unfinished move can't compete with the new
            // target.
            ElementSelecteur.Actions.Clear();
            ElementSelecteur.Actions.Add("Deplacement", new MovingActionPosition(position, true, 5, ElementSelecteur.MovingBehavior));
        }
        /// <summary>
        /// Makes decor the current decor. It moves the cursor and label, switches the label and
        /// panel icon sprites, refills the five hi-score rows for the current mode, and finally
        /// aims the selector at that decor's first sub-level.
        /// </summary>
        protected void SetCurseur(Int32 decor)
        {
            String libelle = "";
            DecorCourant = decor;
            switch (decor)
            {
                #region Case

                case 1:
                    ElementCurseur.SetPosition(new Vector2(238, 368));
                    ElementLibellesNiveaux.SetPosition(new Vector2(360, 418));
                    libelle = "Grotte";
                    break;
                case 2:
                    ElementCurseur.SetPosition(new Vector2(848, 436));
                    ElementLibellesNiveaux.SetPosition(new Vector2(800, 410));
                    libelle = "Tuyau";
                    break;
                case 3:
                    ElementCurseur.SetPosition(new Vector2(788, 170));
                    ElementLibellesNiveaux.SetPosition(new Vector2(740, 90));
                    libelle = "Temple";
                    break;
                case 4:
                    ElementCurseur.SetPosition(new Vector2(361, 159));
                    ElementLibellesNiveaux.SetPosition(new Vector2(530, 89));
                    libelle = "Hangar";
                    break;
                // Decor 6 shares decor 5's position and "Base" sprites.
                case 5:
                case 6:
                    ElementCurseur.SetPosition(new Vector2(471, 575));
                    ElementLibellesNiveaux.SetPosition(new Vector2(511, 575));
                    libelle = "Base";
                    break;
                    #endregion
            }
            // The label text doubles as the sprite name; for a decor outside 1 to 6 it stays
            // empty.
            ElementLibellesNiveaux.SetSpriteCourant(libelle);
            ElementHiScores.GetFirstOrDefaultComposant<Element2DGraphique>("Level").SetSpriteCourant(libelle);

            // Without a stored ScoresNiveaux the rows keep their previous texts.
            ScoresNiveaux scoresNiveaux = Game.GetObjet<ScoresNiveaux>(false);
            if (scoresNiveaux != null)
            {
                List<Score> scores = scoresNiveaux.GetScores(decor, ModeJeuxCourant);
                // Row i uses keys i + 1 and (i + 1) * 10 + 1; for example, i = 2 writes "3" and
                // "31". Ranks beyond the available scores are blanked.
                for (Int32 i = 0; i < 5; i++)
                {
                    if (scores != null && scores.Count > i)
                    {
                        // The cast type follows the mode. Story mode matches neither branch, so
                        // its rows keep their old texts, and the panel is hidden in that mode
                        // anyway.
                        if (ModeJeuxCourant.TypePartie == TypePartie.Survival)
                        {
                            ScoreInt score = (ScoreInt)scores[i];
                            ElementHiScores.GetFirstOrDefaultComposant<Element2DTexte>((i + 1).ToString()).Texte = score.NomJoueur;
                            ElementHiScores.GetFirstOrDefaultComposant<Element2DTexte>(((i + 1) * 10 + 1).ToString()).Texte = score.GetStringValue();
                        }
                        else if (ModeJeuxCourant.TypePartie == TypePartie.TimeAttack)
                        {
                            ScoreTimeSpan score = (ScoreTimeSpan)scores[i];
                            ElementHiScores.GetFirstOrDefaultComposant<Element2DTexte>((i + 1).ToString()).Texte = score.NomJoueur;
                            ElementHiScores.GetFirstOrDefaultComposant<Element2DTexte>(((i + 1) * 10 + 1).ToString()).Texte = score.GetStringValue();
                        }
                    }
                    else
                    {
                        ElementHiScores.GetFirstOrDefaultComposant<Element2DTexte>((i + 1).ToString()).Texte = "";
                        ElementHiScores.GetFirstOrDefaultComposant<Element2DTexte>(((i + 1) * 10 + 1).ToString()).Texte = "";
                    }
                }
            }
            // Aims the selector at sub-level 1 of the new decor, code decor * 100 + 1.
            SetSelecteur((decor * 100) + 1);
        }
    }
}
