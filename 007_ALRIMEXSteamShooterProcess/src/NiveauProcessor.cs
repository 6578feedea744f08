/*
 * Runs one playable level of the shooter. It loads the shared and per-level content, builds the
 * HUD gauges and the pause and options menus, and on each frame counts level time, drains the
 * player's energy, resolves hits between the player, enemies, missiles and pollen, and decides
 * whether the level is won or lost. InitializeNiveau must follow LoadContent, because it writes to
 * the bars and menus created there, and it sets the Niveau object and level numbers that Update,
 * Draw and the input handler branch on. IsNiveauWin is the shared switch: null while playing, then
 * true from EndLevel or false from GameOver. Pausing disables the whole GameComponentManager,
 * which Draw and the input handler read to show and drive the pause menu.
 */
namespace ALRIMEX.SteamShooter.Process
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Input;
    using ALRIMEX.Library.GamePlay.GameElements;
    using ALRIMEX.Library.GamePlay.Templates;
    using ALRIMEX.Library.GamePlay.Sound;
    using ALRIMEX.Library.Graphisme2D;
    using ALRIMEX.Library.Graphisme2D.Menus;
    using ALRIMEX.Library.IA;
    using ALRIMEX.Library.IA.Actions;
    using ALRIMEX.Library.IA.Collisions;
    using ALRIMEX.Library.IA.GenerateursParticules;
    using ALRIMEX.Library.IA.Triggers;
    using ALRIMEX.Library.Input;
    using ALRIMEX.SteamShooter.Objets;
    using ALRIMEX.SteamShooter.Objets.Ennemis;
    using ALRIMEX.Library.Graphisme2D.Elements;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Composant de jeu représenetant le niveau 2D
    /// </summary>
    public class NiveauProcessor : ALRIMEX.Library.GamePlay.GameElements.DrawableGameElementComponent
    {
        #region Propriétes
        /// <summary>
        /// DrawingParametersName du composant de serialisation.
        ///  "Transparent"
        /// </summary>
        public override string DrawingParametersName
        {
            get
            {
                return "Transparent";
            }
        }
        /// <summary>
        /// Permet de definir le niveau ou l'on se trouve
        /// </summary>
        protected Niveau Niveau { get; set; }
        /// <summary>
        /// Permet de definir le niveau ou l'on se trouve
        /// </summary>
        protected int NumeroNiveau { get; set; }
        /// <summary>
        /// Numéro du décor à charger
        /// </summary>
        protected int NumeroDecor { get; set; }
        /// <summary>
        /// Permet de définir le numéro du sous-niveau dans le niveau dans
        /// lequel on se trouve
        /// </summary>
        protected int NumeroSousNiveau { get; set; }
        /// <summary>
        /// Barre d'energie
        /// </summary>
        protected Element2DGraphique ElementEnergyViewer { get; set; }
        /// <summary>
        /// Barre de force bouclier
        /// </summary>
        protected Element2DDestructible BarreBouclierEnergie { get; set; }
        /// <summary>
        /// Barre de cadence bouclier balle
        /// </summary>
        protected Element2DDestructible BarreBouclierBalle { get; set; }
        /// <summary>
        /// Menu de pause
        /// </summary>
        protected Menu MenuPause { get; set; }
        /// <summary>
        /// TempsRestant
        /// </summary>
        public TimeSpan TempsRestant { get; set; }
        /// <summary>
        /// Indique que le niveau a été gagné ou perdu par le joueur
        /// S'il est null, le niveau est encours
        /// </summary>
        protected bool? IsNiveauWin { get; set; }
        /// <summary>
        /// Element à afficher en fin de niveau pour indiquer ou sortie du niveau
        /// </summary>
        protected ElementIA ElementFin { get; set; }
        /// <summary>
        /// Temps passé sur le niveau
        /// </summary>
        protected TimeSpan TempsNiveau { get; set; }
        /// <summary>
        /// Date de la dernière mise à jour
        /// </summary>
        protected DateTime Ticks { get; set; }
        /// <summary>
        /// Mode de jeux courant
        /// </summary>
        protected ModeJeux ModeJeuxCourant
        {
            get
            {
                // Not cached in a field: every read and write goes through the game's shared
                // object store, so a mode chosen on another screen is seen here on the next
                // access.
                return this.Game.GetObjet<ModeJeux>(false);
            }
            set
            {
                this.Game.SetObjet<ModeJeux>(value);
            }
        }
        /// <summary>
        /// Numéro de la boucle en cours
        /// </summary>
        protected int NombreBoucle { get; set; }
        /// <summary>
        /// Energie du joueur à retablir sur le niveau
        /// </summary>
        protected float RegainVie { get; set; }
        /// <summary>
        /// Nombre d'ennemis détruits sur le niveau
        /// </summary>
        protected int NombreKill { get; set; }
        /// <summary>
        /// Menu des options
        /// </summary>
        protected Element2DOptions MenuOptions { get; set; }

        /// <summary>
        /// Trial-mode speech bubbles, consumed front-first by UpdateBulleJoueur. The list is only
        /// created in trial mode, so it stays null otherwise and the null check there skips it.
        /// </summary>
        protected List<BulleTelly> BulllesTrial { get; set; }

        /// <summary>
        /// Wall-clock gap between the two latest Update calls, measured with DateTime.Now rather
        /// than GameTime. It is only refreshed when a previous tick exists, so the first frame
        /// after a level start or a pause leaves it unchanged.
        /// </summary>
        protected TimeSpan LastFrame { get; set; }

        /// <summary>
        /// Impact effects keyed by the strings built in AddElementCollision. Update advances those
        /// without a parent and removes any whose animation has stopped. Draw draws only those
        /// without a parent.
        /// </summary>
        protected Dictionary<string, Element2DGraphique> ElementsCollision { get; set; }
        #endregion
        #region Constructeurs
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="game">Le jeu dans lequel s'exécute le composant.</param>
        public NiveauProcessor(NNGame game)
            : base(game)
        {
        }
        #endregion
        #region Méthodes
        /// <summary>
        /// Permet d'initializer le composant.
        /// </summary>
        public override void Initialize()
        {

            base.Initialize();
            // The trial bubbles are only queued in trial mode. UpdateBulleJoueur shows them one at
            // a time, in list order, once total game time passes seven minutes and no other bubble
            // is showing.
            if (this.Game.IsTrialMode)
            {
                this.BulllesTrial = new List<BulleTelly>();
                this.BulllesTrial.Add(new BulleTelly("You know, the trial ends\nin less than one minute.", TimeSpan.FromSeconds(4)));
                this.BulllesTrial.Add(new BulleTelly("I hope you'll buy my game.", TimeSpan.FromSeconds(3)));
                this.BulllesTrial.Add(new BulleTelly("I need you to\nget back my spaceship.", TimeSpan.FromSeconds(3)));
                this.BulllesTrial.Add(new BulleTelly("", TimeSpan.FromSeconds(2)));
                this.BulllesTrial.Add(new BulleTelly("I'm not kidding...", TimeSpan.FromSeconds(3)));
            }
            // Created here rather than per level, so impact effects left over when a new level
            // starts stay in it until their animation ends. AddElementCollision relies on it being
            // non-null.
            this.ElementsCollision = new Dictionary<string, Element2DGraphique>();
        }
        /// <summary>
        /// Charge le contenu du composant.
        /// </summary>
        protected override void LoadContent()
        {
            // Everything in the "NiveauFixe" group is used by every level, and no code here
            // unloads that group. Per-level assets go into the "Niveau" and "NiveauLevel" groups,
            // which InitializeNiveau unloads at each level start. Later code looks assets up by
            // bare name, such as "BarreBouclier" or "FxImpact", so these loads come first.
            this.ContentManager.GetDirectory<Texture2DSprites>("NiveauFixe", "Images\\Armes", "*.t2ds");
            this.ContentManager.GetDirectory<Texture2DSprites>("NiveauFixe", "Images\\Joueur", "*.t2ds");
            this.ContentManager.GetDirectory<Texture2D>("NiveauFixe", "Images\\Niveaux", "*.t2d");
            this.ContentManager.GetDirectory<Texture2DSprites>("NiveauFixe", "Images\\Niveaux", "*.t2ds");

            // Textures for the two shield gauges: "BarreBouclier" is the base texture and
            // "BarreBouclier2" is assigned as the full-bar texture.
            this.ContentManager.Get<Texture2D>("NiveauFixe", "Images\\BarreDeVie.t2d");
            this.ContentManager.Get<Texture2D>("NiveauFixe", "Images\\BarreBouclier.t2d");
            this.ContentManager.Get<Texture2D>("NiveauFixe", "Images\\BarreBouclier2.t2d");

            this.ContentManager.Get<Texture2D>("NiveauFixe", "Images\\Armes\\testCollision.t2d");

            // Death explosions and impact sprites. DetruitEnnemi picks the yellow or red death
            // sprite from the enemy's shield type, and AddElementCollision uses FxImpact with a
            // sprite per color.
            this.ContentManager.Get<Texture2DSprites>("NiveauFixe", "Images\\FxDeadJaune.t2ds");
            this.ContentManager.Get<Texture2DSprites>("NiveauFixe", "Images\\FxDeadRouge.t2ds");
            this.ContentManager.Get<Texture2DSprites>("NiveauFixe", "Images\\FxDeadVert.t2ds");
            this.ContentManager.Get<Texture2DSprites>("NiveauFixe", "Images\\FxImpact.t2ds");

            // Sons

            this.ContentManager.GetDirectory<SoundEffect>("NiveauFixe", "Sons", "*");

            // Positionnement des éléments

            Rectangle titleSafeArea = this.Game.GraphicsDevice.Viewport.TitleSafeArea;
            // The HUD frame sits at the top-left corner of the title-safe area with depth 0.15.
            // The two shield bars are attached to it as child components at offsets (53,56) and
            // (120,56), with a depth offset of -0.001 from the frame.
            this.ElementEnergyViewer = new Element2DGraphique(this.ContentManager.Get<Texture2D>("EnergyViewer02"), new Vector2(titleSafeArea.Left, titleSafeArea.Top), 0.15f);
            // A destructible element with 100 life serves as a gauge. Update copies the shield's
            // EnergyLeft into Vie each frame, and InitializeNiveau replaces VieMax with the
            // shield's EnergyMax, so the 100 only holds until the first level starts.
            this.BarreBouclierEnergie = new Element2DDestructible(100, this.ContentManager.Get<Texture2D>("BarreBouclier"), true, new Color(114, 241, 114), Color.White, Color.Transparent);
            this.BarreBouclierEnergie.TextureBarreDeViePleine = this.ContentManager.Get<Texture2D>("BarreBouclier2");
            this.ElementEnergyViewer.AddOrUpdateComposant("BarreBouclierEnergie", this.BarreBouclierEnergie, new Vector2(53, 56), -0.001f);
            this.BarreBouclierBalle = new Element2DDestructible(100, this.ContentManager.Get<Texture2D>("BarreBouclier"), true, new Color(114, 241, 114), Color.White, Color.Transparent);
            this.BarreBouclierBalle.TextureBarreDeViePleine = this.ContentManager.Get<Texture2D>("BarreBouclier2");
            this.ElementEnergyViewer.AddOrUpdateComposant("BarreBouclierBalle", this.BarreBouclierBalle, new Vector2(120, 56), -0.001f);

            Texture2D textureMenu = this.ContentManager.Get<Texture2D>("GamePause01");
            // Three entries stacked in one column at rows 0 to 2. SetGamePause and
            // InitializeNiveau select Point(0,0) to put the cursor back on Continue, and
            // MenuPause_Command switches on these same three labels.
            this.MenuPause = new Menu(this.ContentManager.Get<Texture2D>("GamePause01"), new Vector2(454, 80), new ElementMenu[]{new ElementMenu("Continue", new Point(0, 0)),
                                                                                                                                           new ElementMenu("Options", new Point(0, 1)), 
                                                                                                                                           new ElementMenu("Quit", new Point(0, 2))});
            // Centres the menu on the title-safe area using integer halves of the texture. For
            // example, a 400x300 texture in a safe area centred at (640,360) lands at (440,210).
            this.MenuPause.SetPosition(new Vector2(titleSafeArea.Center.X - (textureMenu.Width / 2), titleSafeArea.Center.Y - (textureMenu.Height / 2)), 0.15f);
            this.MenuPause.InitialiseSelection(this.ContentManager.Get<Texture2D>("SelecteurMenu01"), new Vector2(0, 0), Color.White);
            // Although it is activated here, InitializeNiveau turns the menu off at each level
            // start, and SetGamePause turns it on and off with the pause state.
            this.MenuPause.IsActive = true;
            this.MenuPause.DoitBoucler = true;
            // With CloseOnOk, validating an entry through MenuPause.Ok closes the menu. The chosen
            // entry arrives in MenuPause_Command through the Command event wired on the next line.
            this.MenuPause.CloseOnOk = true;
            this.MenuPause.Command += new EventHandler<MenuEventArgs>(this.MenuPause_Command);
            Texture2D textureOptions = this.ContentManager.Get<Texture2D>("Options01");
            // Unlike the pause menu, the options panel is centred on the full screen size from
            // Global, not on the title-safe area. It receives the sound manager and the shared
            // Options object, which the Cancel and Start handlers later queue for saving.
            this.MenuOptions = new Element2DOptions(textureOptions, new Vector2((Global.ScreenWidth - textureOptions.Width) / 2, (Global.ScreenHeight - textureOptions.Height) / 2), 0.0015f, this.ContentManager.Get<Texture2DSprites>("OptionsSelecteurs01"), this.Game.GetService<SoundManager>(), this.Game.GetObjet<Options>(false));
            // Hidden until the pause menu's Options entry activates it. SetGamePause hides it
            // again whenever the pause state changes.
            this.MenuOptions.IsActive = false;
            // The white backdrop and the Back label are child components drawn with the panel,
            // offset from its corner.
            this.MenuOptions.AddOrUpdateComposant("Fond", new Element2DGraphique(this.ContentManager.Get<Texture2D>("EcranBlanc02")), new Vector2(-25, -50), 0.003f);
            this.MenuOptions.AddOrUpdateComposant("Back", new Element2DGraphique(this.ContentManager.Get<Texture2D>("Back01")), new Vector2(-70, 255), 0.0025f);
        }
        /// <summary>
        /// Effectue les opérations d'Update du composant.
        /// </summary>
        /// <param name="gameTime">Temps de jeu.</param>
        public override void Update(GameTime gameTime)
        {
            if (this.Enabled)
            {
                // Opening the system guide forces a pause. While the guide stays open this runs
                // every frame, so the menu selection and the level clock are reset again on each
                // frame.
                if (Guide.IsVisible)
                {
                    this.SetGamePause(true);
                }
                // Fetched once and reused for the whole frame: the timing, HUD, energy drain and
                // end branches all read the same processor.
                JoueurProcessor joueurProcessor = this.Game.GameComponentManager.GetComponent<JoueurProcessor>();

                // The level clock uses wall time. Ticks equal to DateTime.MinValue means there is
                // no previous frame, which is the case after InitializeNiveau and after every
                // SetGamePause. For example, frames at 10.000 s and 10.016 s add 16 ms to
                // TempsNiveau, while a pause of any length adds nothing.
                DateTime lastTicks = this.Ticks;
                this.Ticks = DateTime.Now;
                if (lastTicks != DateTime.MinValue)
                {
                    this.LastFrame = this.Ticks - lastTicks;
                    this.TempsNiveau += this.LastFrame;
                    // "MilieAddict" receives every frame's duration. "Coward" only receives frames
                    // in which either player shield is active.
                    this.Game.GetService<SuccessProcessor>().UpdateSuccessTemporel("MilieAddict", this.Ticks - lastTicks);
                    if (joueurProcessor.Joueur.BouclierBalle.IsActive || joueurProcessor.Joueur.BouclierEnergie.IsActive)
                    {
                        this.Game.GetService<SuccessProcessor>().UpdateSuccessTemporel("Coward", this.Ticks - lastTicks);
                    }
                }

                // The HUD gauges and impact effects only exist on enemy levels. Bonus levels skip
                // them both here and in Draw.
                if (this.Niveau is NiveauEnnemis)
                {
                    if (this.BarreBouclierBalle != null && joueurProcessor != null && joueurProcessor.Joueur != null && joueurProcessor.Joueur.BouclierBalle != null)
                    {
                        // The cast truncates: an EnergyLeft of 57.9 shows as 57.
                        this.BarreBouclierBalle.Vie = (int)joueurProcessor.Joueur.BouclierBalle.EnergyLeft;
                    }
                    if (this.BarreBouclierEnergie != null && joueurProcessor != null && joueurProcessor.Joueur != null && joueurProcessor.Joueur.BouclierEnergie != null)
                    {
                        this.BarreBouclierEnergie.Vie = (int)joueurProcessor.Joueur.BouclierEnergie.EnergyLeft;
                    }
                    this.ElementEnergyViewer.Update(gameTime);
                    // The finished keys are collected first and removed afterwards, because
                    // removing entries from a Dictionary while a foreach is enumerating it throws
                    // InvalidOperationException. Effects with a parent are not updated here, only
                    // checked for a stopped animation.
                    if (this.ElementsCollision != null && this.ElementsCollision.Count > 0)
                    {
                        List<string> itemsToRemove = new List<string>();
                        foreach (KeyValuePair<string, Element2DGraphique> elementCollision in this.ElementsCollision)
                        {
                            if (elementCollision.Value.Parent == null)
                            {
                                elementCollision.Value.Update(gameTime);
                            }
                            if (!elementCollision.Value.IsAnimationEnabled)
                            {
                                itemsToRemove.Add(elementCollision.Key);
                            }
                        }
                        if (itemsToRemove.Count > 0)
                        {
                            foreach (string itemToRemove in itemsToRemove)
                            {
                                // A parented effect is detached from its parent under the same key
                                // it has in this dictionary, before the dictionary entry itself is
                                // dropped.
                                if (this.ElementsCollision[itemToRemove].Parent != null)
                                {
                                    this.ElementsCollision[itemToRemove].Parent.RemoveComposant(itemToRemove);
                                }
                                this.ElementsCollision.Remove(itemToRemove);
                            }
                        }
                    }
                }

                // The whole gameplay block runs only while the level is undecided. Once EndLevel
                // or GameOver sets IsNiveauWin, only the else branch below runs.
                if (!this.IsNiveauWin.HasValue)
                {
                    this.UpdateBulleJoueur(gameTime);

                    // baisse de l'energie

                    if (this.ModeJeuxCourant.TypePartie != TypePartie.Survival)
                    {
                        // Energy drains one unit per second of game time in every mode except
                        // Survival. For example, 120 energy lasts two minutes, less the 0.3 lost
                        // for each frame with contact in UpdateCollisionsMilie.
                        joueurProcessor.EnergieRestante -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    }

                    // récupération de la vie
                    if (this.ModeJeuxCourant.TypePartie == TypePartie.TimeAttack)
                    {
                        // Time Attack regeneration is counted per Update call, not per second. At
                        // 0.024 per frame, one life point comes back about every 42 frames.
                        // Subtracting 1 instead of resetting keeps the remainder, so 1.008
                        // continues from 0.008.
                        this.RegainVie += 0.024f;
                        if (this.RegainVie > 1)
                        {
                            this.RegainVie--;
                            joueurProcessor.Joueur.Vie++;
                        }
                    }

                    // On se trouve sur un niveau avec ennemis...
                    if (this.Niveau is NiveauEnnemis)
                    {
                        EnnemisProcessor ennemisProcessor = this.Game.GameComponentManager.GetComponent<EnnemisProcessor>();

                        // Order matters within the frame: the player's shots are applied first,
                        // then enemies whose life has run out are destroyed, then the player's own
                        // hits and contacts are checked.
                        this.UpdateCollisionsEnnemis(gameTime);

                        if (ennemisProcessor.Ennemis != null && ennemisProcessor.Ennemis.Count > 0)
                        {
                            foreach (Ennemi ennemi in ennemisProcessor.Ennemis)
                            {
                                // On a boss, only the turrets are checked for destruction here. A
                                // turret with no life and no "Chute" action yet is passed to
                                // DetruitEnnemi, which adds "Chute", so each turret is destroyed
                                // once.
                                if (ennemi is EnnemiBoss)
                                {
                                    Dictionary<string, EnnemiTourelle> tourelles = ennemi.GetComposants<EnnemiTourelle>();
                                    if (tourelles != null && tourelles.Count > 0)
                                    {
                                        foreach (EnnemiTourelle tourelle in tourelles.Values)
                                        {
                                            if (tourelle.Vie <= 0 && !tourelle.Actions.ContainsKey("Chute"))
                                            {
                                                this.DetruitEnnemi(tourelle);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For each enemy older than three minutes, the counter is
                                    // incremented once on every frame for as long as the enemy
                                    // stays alive.
                                    if (ennemi.DureeExistance > TimeSpan.FromMinutes(3))
                                    {
                                        this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("MiliePet", 1);
                                    }
                                    // The "Chute" guard keeps a dying enemy from being destroyed
                                    // again while it falls: DetruitEnnemi both zeroes Vie and adds
                                    // that action.
                                    if (ennemi.Vie <= 0 && !ennemi.Actions.ContainsKey("Chute"))
                                    {
                                        this.DetruitEnnemi(ennemi);
                                    }
                                }
                            }
                        }

                        this.UpdateCollisionsMilie(gameTime);

                        // on checke si on a fini la partie
                        if (this.NumeroNiveau == 6 && ennemisProcessor.Ennemis != null && ennemisProcessor.Ennemis.Count > 0 && !((EnnemiBoss)ennemisProcessor.Ennemis.First()).IsTourellesAlive && !ennemisProcessor.Ennemis.First().IsInAction)
                        {
                            EndLevel();
                            
                            
                        }
                        // prochain groupe d'ennemis ou pas ai que le dernier est détruit
                        else if (!ennemisProcessor.IsEnnemisLeft)
                        {
                            // Niveau survival, on relache le même niveau avec les ennemis puissants
                            if (this.ModeJeuxCourant.TypePartie == TypePartie.Survival)
                            {
                                // Each survival loop reloads the level from disk, so the waves
                                // start fresh, and the loop count passes to InitializeEnnemis,
                                // which skips boss content reloading after the first pass.
                                this.NombreBoucle++;
                                // The fresh level object matters because InitializeEnnemis edits
                                // the level in place: it appends the boss wave and shifts the
                                // missile counts by difficulty. Without the unload, those changes
                                // could build up from loop to loop. The path keeps the mapped
                                // number: Survival level 8, sub-level 2 gives
                                // "Niveaux\802.Elements". The Niveau property itself keeps the
                                // first object.
                                this.ContentManager.Unload("NiveauLevel");
                                Niveau niveau = this.ContentManager.Get<Niveau>("NiveauLevel", string.Format("Niveaux\\{0}{1}.Elements", this.NumeroNiveau, this.NumeroSousNiveau.ToString("00")));
                                this.InitializeEnnemis(niveau as NiveauEnnemis, this.ModeJeuxCourant.Difficulte, this.NombreBoucle);
                            }
                            else
                            {
                                this.EndLevel();
                            }
                        }
                        // Mourrussitte
                        else if (this.Game.GameComponentManager.GetComponent<JoueurProcessor>().EnergieRestante <= 0 && Global.CanDie)
                        {
                            this.GameOver();
                        }
                    }
                        // On se trouve sur un niveau bonus !
                    else if (this.Niveau is NiveauBonus)
                    {
                        // Bonus levels count down in game time and end four seconds after the
                        // counter reaches zero. For example, a 60-second level ends at 64 s. A
                        // bonus level is never lost.
                        this.TempsRestant -= gameTime.ElapsedGameTime;
                        if (this.TempsRestant <= TimeSpan.FromSeconds(-4))
                        {
                            this.EndLevel();
                        }
                        this.UpdateCollisionsMilie(gameTime);
                        this.UpdateCollisionsPollen(gameTime);
                    }
                }
                else
                {
                    // After the outcome is decided, the player's speech bubble is cleared every
                    // frame and only the end banner keeps animating.
                    joueurProcessor.Joueur.SetBulleTelly(null);
                    this.ElementFin.Update(gameTime);
                }

                base.Update(gameTime);
            }
        }
        /// <summary>
        /// Dessine le composant.
        /// </summary>
        /// <param name="gameTime">Temps de jeu.</param>
        /// <param name="spriteBatch"></param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draw does not test Enabled, so the HUD, the end banner and the menus are still drawn
            // while the component manager is disabled by a pause.
            Rectangle titleSafeArea = this.Game.GraphicsDevice.Viewport.TitleSafeArea;
            JoueurProcessor joueurProcessor = this.Game.GameComponentManager.GetComponent<JoueurProcessor>();
            if (this.Niveau is NiveauEnnemis)
            {
                this.ElementEnergyViewer.Draw(spriteBatch);
                if (this.ElementsCollision != null && this.ElementsCollision.Count > 0)
                {
                    foreach (KeyValuePair<string, Element2DGraphique> elementCollision in this.ElementsCollision)
                    {
                        if (elementCollision.Value.Parent == null)
                        {
                            elementCollision.Value.Draw(spriteBatch);
                        }
                    }
                }
                // Affichage d'énergie sous forme de nombre
                spriteBatch.DrawString(this.Game.ContentManager.Get<SpriteFont>("Arial20"), Math.Round(joueurProcessor.EnergieRestante).ToString("###"), new Vector2(titleSafeArea.Left + 90, titleSafeArea.Top + 11), Color.White);
            }
            // ElementFin is only set by SetElementFin, which both end paths call after setting
            // IsNiveauWin, so it exists whenever this test passes.
            if (this.IsNiveauWin.HasValue)
            {
                this.ElementFin.Draw(spriteBatch);
            }
            // Affichage du menu de pause
            if (!this.Game.GameComponentManager.Enabled)
            {
                this.MenuPause.Draw(spriteBatch);
            }
            // Drawn on every frame whatever its IsActive state. The input handlers decide when the
            // panel responds.
            this.MenuOptions.Draw(spriteBatch);
        }
        /// <summary>
        /// Evènement click sur pad
        /// </summary>
        /// <param name="sender">L'expéditeur.</param>
        /// <param name="e">
        ///     Permet de récupérer la commande, l'action ...
        /// </param>
        protected override void InputManager_InputCommandDown(object sender, InputCommandEventArgs e)
        {
            // "Ok" has two roles. After the level ends, it picks the next screen. While the game
            // is paused, it validates the pause menu.
            switch (e.Command)
            {
                case "Ok":
                    // le niveau est terminé ?
                    if (this.IsNiveauWin.HasValue)
                    {
                        // on a perdu ?
                        if (!this.IsNiveauWin.Value)
                        {
                            // on relance le niveau
                            switch (this.ModeJeuxCourant.TypePartie)
                            {
                                case TypePartie.Histoire:
                                    this.OnCommand(new GameElementEventArgs("StartLevelHistoire", this.NumeroDecor));
                                    break;
                                case TypePartie.Survival:
                                    this.OnCommand(new GameElementEventArgs("StartLevelSurvival", this.NumeroDecor));
                                    break;
                                case TypePartie.TimeAttack:
                                    this.OnCommand(new GameElementEventArgs("StartLevelTimeAttack", this.NumeroDecor));
                                    break;
                            }
                        }
                        else if (this.ModeJeuxCourant.TypePartie == TypePartie.Histoire && this.NumeroNiveau == 5 && this.NumeroSousNiveau == 3)
                        {
                            // on enchaine directement sur le dernier niveau de l'histoire
                            this.OnCommand(new GameElementEventArgs("StartLevelHistoire", 6));
                        }
                        else
                        {
                            // on retourne à la selection des niveaux
                            this.OnCommand(new GameElementEventArgs("ShowCarte"));
                        }
                    }
                    // on est en état pause, on valide le menu
                    else if (!this.Game.GameComponentManager.Enabled)
                    {
                        this.MenuPause.Ok();
                    }
                    break;
                // After a loss, Cancel returns to the map. After a win it does nothing. While the
                // options panel is open, Cancel closes it, reactivates the pause menu and queues
                // the options for saving.
                case "Cancel":
                    // le niveau est terminé ?
                    if (this.IsNiveauWin.HasValue)
                    {
                        // on a perdu, on retourne à la carte
                        if (!this.IsNiveauWin.Value)
                        {
                            this.OnCommand(new GameElementEventArgs("ShowCarte"));
                        }
                    }
                    else if (this.MenuOptions.IsActive)
                    {
                        this.MenuOptions.IsActive = false;
                        this.MenuPause.IsActive = true;
                        this.Game.StorageManager.AddToSave(this.MenuOptions.Options);
                    }
                    break;
                // Start toggles the pause by passing the current Enabled state as the pause flag:
                // a running manager (true) pauses and a paused one (false) resumes. Start is
                // ignored once the level is decided, and each toggle queues the options for
                // saving.
                case "Start":
                    if (!this.IsNiveauWin.HasValue)
                    {
                        this.SetGamePause(this.Game.GameComponentManager.Enabled);
                        this.Game.StorageManager.AddToSave(this.MenuOptions.Options);
                    }
                    break;
                // Vertical navigation only works while paused, and it goes to the options panel
                // when that is open, otherwise to the pause menu. A zero value counts as downward.
                case "UpDownMenu":
                    if (!this.Game.GameComponentManager.Enabled)
                    {
                        if (this.MenuOptions.IsActive)
                        {
                            if (e.Value < 0)
                            {
                                this.MenuOptions.SetNextElement(-1);
                            }
                            else
                            {
                                this.MenuOptions.SetNextElement(1);
                            }
                        }
                        else
                        {
                            if (e.Value < 0)
                            {
                                this.MenuPause.Up();
                            }
                            else
                            {
                                this.MenuPause.Down();
                            }
                        }
                    }
                    break;
                // Changes the selected option by 0.1 in the direction of the stick. It is only
                // gated by the panel being active, and the panel can only become active from the
                // pause menu.
                case "LeftRightMenu":
                    if (this.MenuOptions.IsActive)
                    {
                        if (e.Value < 0)
                        {
                            this.MenuOptions.UpdateValue(-0.1f);
                        }
                        else
                        {
                            this.MenuOptions.UpdateValue(0.1f);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Evènement lâche sur pad
        /// </summary>
        /// <param name="sender">L'expéditeur.</param>
        /// <param name="e">
        ///     Permet de récupérer la commande, l'action ...
        /// </param>
        protected override void InputManager_InputCommandUp(object sender, InputCommandEventArgs e)
        {
        }
        /// <summary>
        /// Evènement Directionnel du pad directionnel
        /// </summary>
        /// <param name="sender">L'expéditeur.</param>
        /// <param name="e">
        ///     Permet de récupérer la commande, l'action ...
        /// </param>
        protected override void InputManager_VectorCommand(object sender, VectorCommandEventArgs e)
        {
        }
        /// <summary>
        /// Evènement de déconnexion d'une manette
        /// </summary>
        /// <param name="sender">L'expéditeur.</param>
        /// <param name="e">
        ///     Permet de récupérer la manette déconnectée
        /// </param>
        protected override void InputManager_Disconnected(object sender, InputEventArgs e)
        {
            // Only the controller at Global.PlayerIndex pauses the game when it disconnects.
            // Nothing here resumes the game when it reconnects.
            if (e.PlayerIndex.HasValue)
            {
                // si c'est le joueur0 qui se deconnecte
                if (e.PlayerIndex.Value == Global.PlayerIndex)
                {
                    // on se met en pause si c'est la manette du joueur qui s'est deconnecté
                    this.SetGamePause(true);
                }
            }
        }
        /// <summary>
        /// Permet de mettre en pause le jeu
        /// </summary>
        /// <param name="isEnPause"></param>
        private void SetGamePause(bool isEnPause)
        {
            // Once the level is decided this does nothing, so the end screen cannot be paused.
            // Each call puts the cursor back on Continue and closes the options panel, so resuming
            // from inside the options also hides them.
            if (!this.IsNiveauWin.HasValue)
            {
                // test pour la gestion du vol d'une manette en cours de jeux
                this.MenuPause.SelectElement(new Point(0, 0));
                // Pausing disables every component through the manager and locks the player's
                // controls. Resuming reverses both steps.
                this.Game.GameComponentManager.Enabled = !isEnPause;
                // The level clock starts again after the pause, which is not level time.
                this.Ticks = DateTime.MinValue;
                (this.Game.GameComponentManager.GetComponent<JoueurProcessor>()).IsControlLocked = isEnPause;
                this.MenuPause.IsActive = isEnPause;
                this.MenuOptions.IsActive = false;
            }
        }

        /// <summary>
        /// Permet d'updater la bulle de l'entity joueur avec des evenements générés par le niveau en cours si elles sont nulles
        /// </summary>
        private void UpdateBulleJoueur(GameTime gameTime)
        {
            // The trial bubble takes priority. It is shown only when no bubble is active, the game
            // is a trial, bubbles remain and more than seven minutes of total game time have
            // passed since the game started, not since the level started. Each bubble is removed
            // once shown.
            JoueurProcessor joueurProcessor = this.Game.GameComponentManager.GetComponent<JoueurProcessor>();
            if (!joueurProcessor.Joueur.IsBulleTellyActive && this.Game.IsTrialMode && this.BulllesTrial != null && this.BulllesTrial.Count > 0 && gameTime.TotalGameTime > TimeSpan.FromMinutes(7))
            {
                joueurProcessor.Joueur.SetBulleTelly(this.BulllesTrial[0]);
                this.BulllesTrial.RemoveAt(0);
            }
            // The active-bubble state is read again after the trial step, so a wave or bonus
            // bubble is only offered when nothing is showing yet.
            if (!joueurProcessor.Joueur.IsBulleTellyActive)
            {
                if (this.Niveau is NiveauEnnemis)
                {
                    EnnemisProcessor ennemisProcessor = this.Game.GameComponentManager.GetComponent<EnnemisProcessor>();

                    if (ennemisProcessor.VaguesEnnemis != null && ennemisProcessor.VaguesEnnemis.Count() > 0)
                    {
                        // Only the active wave whose number equals the processor's current wave
                        // supplies bubbles. Its first bubble is removed from the wave once shown,
                        // so each bubble plays once in list order.
                        VagueEnnemis vagueActive = ennemisProcessor.VaguesEnnemis.FirstOrDefault(v => v.Active && v.Numero == ennemisProcessor.NumeroVagueCourante);
                        if (vagueActive != null && vagueActive.BullesTelly != null && vagueActive.BullesTelly.Count > 0)
                        {
                            BulleTelly bulle = vagueActive.BullesTelly.First();
                            joueurProcessor.Joueur.SetBulleTelly(bulle);
                            vagueActive.BullesTelly.Remove(bulle);
                        }
                    }
                }
                else
                {
                    // NiveauBonus
                    NiveauBonus niveau = (NiveauBonus)this.Niveau;
                    if (niveau.BulleTelly != null)
                    {
                        joueurProcessor.Joueur.SetBulleTelly(niveau.BulleTelly);
                        niveau.BulleTelly = null;
                    }
                }
            }
        }

        /// <summary>
        /// Permet d'initializer le niveau.
        /// </summary>
        public void InitializeNiveau(int numeroNiveau, int numeroSousNiveau, int numeroDecor)
        {
            // nNiveau selects the level data file and becomes NumeroNiveau. nDecor only selects
            // the .Decor file. The unmapped numeroDecor becomes NumeroDecor and drives the
            // background images, the restart commands and the score tables. For example, Time
            // Attack level 2, sub-level 1, decor 2 reads "Niveaux\1301.Elements",
            // "Niveaux\1301.Decor" and "Images\Backgrounds\200".
            int nNiveau = numeroNiveau;
            int nDecor = numeroDecor;
            // Survival hides both shield gauges.
            this.BarreBouclierBalle.IsActive = !(this.ModeJeuxCourant.TypePartie == TypePartie.Survival);
            this.BarreBouclierEnergie.IsActive = !(this.ModeJeuxCourant.TypePartie == TypePartie.Survival);
            if (this.ModeJeuxCourant.TypePartie == TypePartie.Survival)
            {

                // on map le niveau en 7,8,9 et les decors en 7,8,9 pour les autres voir actions suivantes
                nNiveau += 6;
                nDecor += 6;
                // The HUD frame texture is replaced at each level start: EnergyViewer01 for
                // Survival, EnergyViewer02 for every other mode.
                this.ElementEnergyViewer.Texture = new Texture2DSprites(this.ContentManager.Get<Texture2D>("EnergyViewer01"));
            }
            else if (this.ModeJeuxCourant.TypePartie == TypePartie.TimeAttack)
            {
                // on map le niveau en 12,13,14 et les decors en 12,13,14 pour les autres voir actions suivantes
                nNiveau += 11;
                nDecor += 11;
                this.ElementEnergyViewer.Texture = new Texture2DSprites(this.ContentManager.Get<Texture2D>("EnergyViewer02"));
            }
            else
            {
                this.ElementEnergyViewer.Texture = new Texture2DSprites(this.ContentManager.Get<Texture2D>("EnergyViewer02"));
            }

            // Cas particulier du niveau de démo !!!
            if (this.Game.IsTrialMode)
            {
                // In trial mode the level data and the background set are forced to 1, while the
                // .Decor file still follows nDecor.
                nNiveau = 1;
                numeroDecor = 1;
            }
            this.Game.GetService<SoundManager>().PlaySong("Theme01");
            // Both level groups are released before anything is loaded, and Niveau is cleared in
            // the meantime, so no code reads the previous level's object while the new one loads.
            this.ContentManager.Unload("Niveau");
            this.ContentManager.Unload("NiveauLevel");
            this.Niveau = null;
            this.MenuPause.SelectElement(new Point(0, 0));
            this.MenuPause.IsActive = false;
            this.MenuOptions.IsActive = false;

            this.NumeroNiveau = nNiveau;
            this.NumeroSousNiveau = numeroSousNiveau;
            this.NumeroDecor = numeroDecor;
            // Per-level state is reset here. Ticks at DateTime.MinValue makes the first Update add
            // no time, and NombreKill and TempsNiveau start the Survival and Time Attack scores
            // from zero.
            this.IsNiveauWin = null;
            this.TempsNiveau = TimeSpan.Zero;
            this.Ticks = DateTime.MinValue;
            this.NombreKill = 0;
            this.RegainVie = 0;

            // The background folder name is the decor number followed by "03" for sub-level 3 and
            // "00" otherwise: decor 2 gives "200" or "203".
            string numerosDecorsNiveaux = numeroDecor + (NumeroSousNiveau == 3 ? "03" : "00");
            this.ContentManager.GetDirectory<Texture2D>("Niveau", @"Images\Backgrounds\" + numerosDecorsNiveaux, @"*.t2d");
            // An overlay sprite sheet per sub-level is loaded except for decor 4 sub-level 1 and
            // decor 6. For decor 3, sub-level 2, the path is
            // "Images\Backgrounds\Objets\300\ol_subLevel02_level03.t2ds".
            if (!(NumeroDecor == 4 && NumeroSousNiveau == 1))
            {
                if (NumeroDecor != 6)
                {
                    this.ContentManager.Get<Texture2DSprites>("Niveau", string.Format(@"Images\Backgrounds\Objets\{0}00\ol_subLevel0{1}_level0{0}.t2ds", this.NumeroDecor, this.NumeroSousNiveau));
                }
            }
            // Shared background textures are skipped on sub-level 3 and on decor 6.
            if (this.NumeroSousNiveau != 3 && NumeroDecor != 6)
            {
                this.ContentManager.GetDirectory<Texture2D>("Niveau", @"Images\Backgrounds\Communs", @"*.t2d");
            }
            // The level data goes into the "NiveauLevel" group, which the Survival loop can unload
            // and reload alone. The decor goes into "Niveau" with the background images. SetDecor
            // receives true only for decor 6.
            this.Niveau = this.ContentManager.Get<Niveau>("NiveauLevel", string.Format(@"Niveaux\{0}{1}.Elements", this.NumeroNiveau, this.NumeroSousNiveau.ToString("00")));
            Decor decor = this.ContentManager.Get<Decor>("Niveau", string.Format(@"Niveaux\{0}{1}.Decor", nDecor, this.NumeroSousNiveau.ToString("00")));
            this.Game.GameComponentManager.GetComponent<DecorProcessor>().SetDecor(decor, numeroDecor == 6);

            // On se trouve sur un niveau avec ennemis...
            if (this.Niveau is NiveauEnnemis)
            {
                this.ContentManager.GetDirectory<Texture2DSprites>("Niveau", @"Images\Ennemis", "*.t2ds");
                // Loop count 0 makes InitializeEnnemis load the boss sprite sheets on this first
                // pass.
                this.InitializeEnnemis(this.Niveau as NiveauEnnemis, this.ModeJeuxCourant.Difficulte, 0);
            }
            // On se trouve sur un niveau bonus !
            else
            {
                this.ContentManager.GetDirectory<Texture2DSprites>("Niveau", @"Images\NiveauBonus", "*.t2ds");
                this.Game.GameComponentManager.GetComponent<ObjetsBonusProcessor>().InitializeNiveau(this.Niveau as NiveauBonus);
            }

            JoueurProcessor joueurProcessor = this.Game.GameComponentManager.GetComponent<JoueurProcessor>();
            // Bonus levels pass 1 as the energy to gain. Enemy levels use the level's
            // EnergieDispo, plus a decor bonus on sub-level 3: decor 3 with EnergieDispo 100 gives
            // 390, and decors 5 and 6 add nothing.
            int energieAGagner = 1;
            if (this.Niveau is NiveauEnnemis)
            {
                energieAGagner = ((NiveauEnnemis)this.Niveau).EnergieDispo;

                //on gagne de l'energie lorsque l'on termine le niveau Le Milieu et L'industrie
                if (NumeroSousNiveau == 3)
                {
                    switch (NumeroDecor)
                    {
                        case 1:
                            energieAGagner += 230;
                            break;
                        case 2:
                            energieAGagner += 210;
                            break;
                        case 3:
                            energieAGagner += 290;
                            break;
                        case 4:
                            energieAGagner += 240;
                            break;
                        default:
                            break;
                    }
                }
            }

            // The player receives the unmapped level number, the shared Partie and the computed
            // energy. The first argument is true only on sub-level 2.
            joueurProcessor.InitializeJoueur(numeroSousNiveau == 2, this.Game.GetObjet<Partie>(false), numeroNiveau, energieAGagner);

            if (this.Niveau is NiveauBonus)
            {
                NiveauBonus niveauBonus = (NiveauBonus)this.Niveau;
                // Bonus levels start their countdown from the level's duration in seconds, which
                // Update decrements.
                this.TempsRestant = TimeSpan.FromSeconds(niveauBonus.DureeNiveau);
            }
            else
            {
                // The gauge maxima are read after InitializeJoueur has prepared the player for
                // this level, so they follow the current shield capacity.
                this.BarreBouclierEnergie.VieMax = (int)joueurProcessor.Joueur.BouclierEnergie.EnergyMax;
                this.BarreBouclierBalle.VieMax = (int)joueurProcessor.Joueur.BouclierBalle.EnergyMax;
            }
        }

        /// <summary>
        /// Permet d'initialiser les infirmations des ennemis à partir du niveau.
        /// </summary>
        /// <param name="niveau">Le niveau</param>
        protected void InitializeEnnemis(NiveauEnnemis niveau, Difficulte difficulte, int nombreBoucle)
        {
            // Ajout manuelle du niveau de propulsion du boss
            if ((this.NumeroSousNiveau == 3 && this.NumeroNiveau != 5) || this.NumeroDecor == 6)
            {
                // A boss wave is appended on sub-level 3 of every level except level 5, and on
                // decor 6. Its file name is the decor, then "0", then the sub-level: decor 2,
                // sub-level 3 reads "Niveaux\203.Boss". It sits in the "NiveauLevel" group with
                // the level data.
                VagueEnnemis vagueBoss = this.ContentManager.Get<VagueEnnemis>("NiveauLevel", string.Format(@"Niveaux\{0}0{1}.Boss", this.NumeroDecor, this.NumeroSousNiveau));
                if (niveau.VaguesEnnemis != null && niveau.VaguesEnnemis.Count > 0)
                {
                    // The boss wave is numbered one above the highest existing wave, so it comes
                    // last: waves 1 to 4 make it wave 5. With no waves it becomes wave 1.
                    vagueBoss.Numero = niveau.VaguesEnnemis.Max(v => v.Numero) + 1;
                }
                else
                {
                    vagueBoss.Numero = 1;
                }
                if (vagueBoss.GroupesEnnemis != null && vagueBoss.GroupesEnnemis.Count > 0)
                {
                    foreach (GroupeEnnemis groupe in vagueBoss.GroupesEnnemis)
                    {
                        if (groupe.TemplatesEnnemi != null && groupe.TemplatesEnnemi.Count > 0)
                        {
                            foreach (TemplateEnnemi template in groupe.TemplatesEnnemi)
                            {
                                // Boss weapons take the mapped level number, so a Survival run on
                                // decor 2 arms them at level 8.
                                template.NiveauArme = this.NumeroNiveau;
                            }
                        }
                    }
                }
                niveau.VaguesEnnemis.Add(vagueBoss);
            }

            // On charge le contenu pour les boss
            if (nombreBoucle == 0)
            {
                foreach (VagueEnnemis vague in niveau.VaguesEnnemis)
                {
                    foreach (GroupeEnnemis groupe in vague.GroupesEnnemis)
                    {
                        if (groupe.TemplatesBoss != null && groupe.TemplatesBoss.Count > 0)
                        {
                            foreach (TemplateBoss templateBoss in groupe.TemplatesBoss)
                            {
                                this.LoadContentBoss(templateBoss.Type);
                            }
                        }
                    }
                }
            }

            // Difficulty only changes missile groups, in place, and the boss wave just appended is
            // included. Easy removes two simultaneous missiles and a ninth of the cycle count (18
            // becomes 16). Hard adds two missiles and a seventh (14 becomes 16). Normal leaves the
            // values as loaded.
            foreach (VagueEnnemis vague in niveau.VaguesEnnemis)
            {
                foreach (GroupeEnnemis groupe in vague.GroupesEnnemis)
                {
                    if (groupe is GroupeEnnemisMissile)
                    {
                        GroupeEnnemisMissile groupeMissile = groupe as GroupeEnnemisMissile;
                        // Initialisation de la difficulté lordre des baddasses est équilibré à très sensé
                        if (difficulte == Difficulte.Easy)
                        {
                            groupeMissile.NombreMissilesSimultanes -= 2;
                            groupeMissile.NombreCycleEnnemis -= groupeMissile.NombreCycleEnnemis / 9;
                        }
                        else if (difficulte == Difficulte.Hard)
                        {
                            groupeMissile.NombreMissilesSimultanes += 2;
                            groupeMissile.NombreCycleEnnemis += groupeMissile.NombreCycleEnnemis / 7;
                        }
                    }
                }
            }
            // The processor receives the final list, including the boss wave and the difficulty
            // changes.
            this.Game.GameComponentManager.GetComponent<EnnemisProcessor>().SetVaguesEnnemis(niveau.VaguesEnnemis);
        }

        /// <summary>
        /// Each boss type maps to its sprite sheets in the "Niveau" group, which InitializeNiveau
        /// releases at the next level start. Any other type name throws, so every TemplateBoss type
        /// in the level data must be one of these five.
        /// </summary>
        private void LoadContentBoss(string typeBoss)
        {
            switch (typeBoss)
            {
                case "SlidingTank":
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\SlidingTank.t2ds");
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\SlidingTank-2.t2ds");
                    break;
                case "BallTank":
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\BallTank.t2ds");
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\JetPackBallTank.t2ds");
                    break;
                case "ExoSkeleton":
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\ExoSkeleton.t2ds");
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\JetPackExoSkeleton.t2ds");
                    break;
                case "FlyingTank":
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\FlyingTank.t2ds");
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\FlyingTankBouclier01.t2ds");
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\FlyingTankBouclier02.t2ds");
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\JetPackFlyingTank.t2ds");
                    break;
                case "MadProfessor":
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\MadProfessor.t2ds");
                    this.ContentManager.Get<Texture2DSprites>("Niveau", @"Images\Ennemis\Boss\JetPackMadProfessor.t2ds");
                    break;
                default:
                    throw new Exception("Type d'ennemi non géré");
            }
        }


        private void UpdateCollisionsEnnemis(GameTime gameTime)
        {
            // Works out the damage done by the player's shots. Targets come from
            // GetEnnemisCiblable(false). Each live projectile of both weapons is recorded with
            // weapon number 1 or 2, so the damage can later be read from Arme1 or Arme2.
            if (!this.IsNiveauWin.HasValue)
            {
                List<ElementPhysique> elements = new List<ElementPhysique>();
                EnnemisProcessor ennemisProcessor = this.Game.GameComponentManager.GetComponent<EnnemisProcessor>();
                List<Ennemi> ennemis = ennemisProcessor.GetEnnemisCiblable(false);
                if (ennemis != null && ennemis.Count > 0)
                {
                    foreach (Ennemi ennemi in ennemis)
                    {
                        elements.Add(ennemi);
                    }
                }

                Joueur joueur = this.Game.GameComponentManager.GetComponent<JoueurProcessor>().Joueur;
                Dictionary<Munition, int> munitions = new Dictionary<Munition, int>();
                if (joueur.Arme1.Particules != null && joueur.Arme1.Particules.Count > 0)
                {
                    joueur.Arme1.Particules.ForEach(p => munitions.Add((Munition)p, 1));
                }
                if (joueur.Arme2.Particules != null && joueur.Arme2.Particules.Count > 0)
                {
                    joueur.Arme2.Particules.ForEach(p => munitions.Add((Munition)p, 2));
                }

                // on check les collisions avec le ennemis si il y en a un boss avec boulier
                Ennemi boss = ennemisProcessor.Ennemis.FirstOrDefault(e => e is FlyingTank);
                if (boss != null)
                {
                    FlyingTank bossTank = (FlyingTank)boss;
                    foreach (KeyValuePair<Munition, int> munition in munitions)
                    {
                        if ((munition.Key.TypeDegat == TypeDegat.Energie && bossTank.BouclierRouge.IsActive && munition.Key.IsInCollision(bossTank.BouclierRouge))
                            || (munition.Key.TypeDegat == TypeDegat.Balle && bossTank.BouclierJaune.IsActive && munition.Key.IsInCollision(bossTank.BouclierJaune)))
                        {
                            munition.Key.IsActive = false;
                            this.Game.SoundManager.PlaySoundEffect("ShieldImpact01");
                        }
                    }
                }

                if (elements != null && elements.Count > 0)
                {
                    if (munitions.Count > 0)
                    {
                        foreach (KeyValuePair<Munition, int> munition in munitions)
                        {
                            if (munition.Key.IsActive)
                            {
                                Dictionary<ElementPhysique, bool> peutEtreCollision = munition.Key.IsInCollision(elements);
                                if (peutEtreCollision != null && peutEtreCollision.Count > 0)
                                {
                                    // On prend que les ennemis vivants...
                                    var ennemisTouches = peutEtreCollision.Where(e => e.Value && ((Ennemi)e.Key).Vie > 0);
                                    if (ennemisTouches.Any())
                                    {
                                        munition.Key.IsActive = false;
                                        Ennemi ennemiTouche = (Ennemi)ennemisTouches.First().Key;
                                        if (ennemiTouche.EstVulnerable)
                                        {
                                            // Damage applies only if the enemy is vulnerable and
                                            // its shield type differs from the shot's damage type.
                                            // For example, a Balle shot from weapon 2 hitting an
                                            // enemy whose shield is Energie removes Arme2.Degats
                                            // and spawns an impact effect. Any other case only
                                            // plays the shield sound.
                                            if (ennemiTouche.TypeBouclier != munition.Key.TypeDegat)
                                            {
                                                ennemiTouche.Vie -= (munition.Value == 1 ? joueur.Arme1.Degats : joueur.Arme2.Degats);
                                                this.AddElementCollision(ennemiTouche, munition.Key);
                                            }
                                            else
                                            {
                                                this.Game.SoundManager.PlaySoundEffect("ShieldImpact01");
                                            }
                                        }
                                        else
                                        {
                                            this.Game.SoundManager.PlaySoundEffect("ShieldImpact01");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Permet de checker les collisions des ennemis et du milieu avec le joueur
        /// </summary>
        /// <param name="gameTime"></param>
        private void UpdateCollisionsMilie(GameTime gameTime)
        {
            // Handles everything that can hurt or slow the player. On enemy levels these are
            // contact with targetable enemies, enemy missiles and enemy weapon projectiles. On
            // bonus levels it is contact with bonus objects.
            JoueurProcessor joueurProcessor = (JoueurProcessor)this.Game.GameComponentManager.GetComponent("JoueurProcessor");
            List<ElementPhysique> elements = new List<ElementPhysique>();
            if (this.Niveau is NiveauEnnemis)
            {
                EnnemisProcessor ennemisProcessor = this.Game.GameComponentManager.GetComponent<EnnemisProcessor>();
                List<Ennemi> ennemis = ennemisProcessor.GetEnnemisCiblable(true);
                if (ennemis != null && ennemis.Count > 0)
                {
                    ennemis.ForEach(e => elements.Add(e));
                }

                // on check les collision avec les missiles des ennemis
                if (ennemisProcessor.Missiles != null && ennemisProcessor.Missiles.Count > 0)
                {
                    foreach (ObjetPercutableMissile missile in ennemisProcessor.Missiles)
                    {
                        bool estCollisionBouclier = false;
                        bool estCollision = false;
                        // Energie missiles are checked against BouclierBalle and every other type
                        // against BouclierEnergie. While the matching shield is active only the
                        // shield is tested, so the player's body cannot be hit by that damage type
                        // at all.
                        if (missile.TypeDegat == TypeDegat.Energie)
                        {
                            if (joueurProcessor.Joueur.BouclierBalle.IsActive)
                            {
                                estCollisionBouclier = missile.IsInCollision(joueurProcessor.Joueur.BouclierBalle);
                            }
                            else
                            {
                                estCollision = missile.IsInCollision(joueurProcessor.Joueur);
                            }
                        }
                        else
                        {
                            if (joueurProcessor.Joueur.BouclierEnergie.IsActive)
                            {
                                estCollisionBouclier = missile.IsInCollision(joueurProcessor.Joueur.BouclierEnergie);
                            }
                            else
                            {
                                estCollision = missile.IsInCollision(joueurProcessor.Joueur);
                            }
                        }
                        if (estCollisionBouclier)
                        {
                            this.Game.SoundManager.PlaySoundEffect("ShieldImpact01");
                            missile.IsActive = false;
                        }
                        else if (estCollision)
                        {
                            // A missile hit stuns the player for 400 ms and deals 20 plus 4 per
                            // missile level: level 3 deals 32. If that formula gives zero or less,
                            // 24 is used instead.
                            joueurProcessor.Joueur.TempsIncapaciteRestante = TimeSpan.FromMilliseconds(400);
                            int degats = 20 + (missile.Niveau * 4);
                            joueurProcessor.Joueur.Vie -= degats > 0 ? degats : 24;
                            missile.IsActive = false;
                        }
                    }
                }

                // on check les collisions faites par les projectiles d'armes des ennemis avec le joueur
                List<Arme> armesEnnemis = ennemisProcessor.GetArmes();
                foreach (Arme arme in armesEnnemis)
                {
                    if (arme != null && arme.Particules != null && arme.Particules.Count > 0)
                    {
                        foreach (Particule particule in arme.Particules)
                        {
                            Munition projectile = (Munition)particule;
                            bool estCollisionBouclier = false;
                            bool estCollision = false;
                            // Enemy weapon projectiles use the same shield mapping as missiles,
                            // but they deal the firing weapon's Degats.
                            if (projectile.TypeDegat == TypeDegat.Energie)
                            {
                                if (joueurProcessor.Joueur.BouclierBalle.IsActive)
                                {
                                    estCollisionBouclier = projectile.IsInCollision(joueurProcessor.Joueur.BouclierBalle);
                                }
                                else
                                {
                                    estCollision = projectile.IsInCollision(joueurProcessor.Joueur);
                                }
                            }
                            else
                            {
                                if (joueurProcessor.Joueur.BouclierEnergie.IsActive)
                                {
                                    estCollisionBouclier = projectile.IsInCollision(joueurProcessor.Joueur.BouclierEnergie);
                                }
                                else
                                {
                                    estCollision = projectile.IsInCollision(joueurProcessor.Joueur);
                                }
                            }
                            if (estCollisionBouclier)
                            {
                                projectile.IsActive = false;
                                this.Game.SoundManager.PlaySoundEffect("ShieldImpact01");
                            }
                            else if (estCollision)
                            {
                                joueurProcessor.Joueur.Vie -= arme.Degats;
                                projectile.IsActive = false;
                                // The player is not an Ennemi, so AddElementCollision shows this
                                // impact with the "Vert" sprite.
                                this.AddElementCollision(joueurProcessor.Joueur, projectile);
                            }
                        }
                    }
                }

                // On test la bagnole si elle est mortette...
                if (joueurProcessor.Joueur.Vie <= 0 && Global.CanDie)
                {
                    this.GameOver();
                }
            }
            else if (this.Niveau is NiveauBonus)
            {

                ObjetsBonusProcessor objetsProcessor = this.Game.GameComponentManager.GetComponent<ObjetsBonusProcessor>();
                if (objetsProcessor.Objets != null && objetsProcessor.Objets.Count > 0)
                {
                    objetsProcessor.Objets.ForEach(o => elements.Add(o));
                }
            }

            // Any contact on an enemy level costs 0.3 energy once per frame, however many elements
            // are touched. Each contact also sets a stun: 300 ms of the stronger incapacity for
            // missiles and 800 ms of the normal one for everything else.
            Dictionary<ElementPhysique, List<string>> collisions = joueurProcessor.Joueur.GetCollisions(elements);
            if (collisions != null && collisions.Count > 0)
            {
                if (this.Niveau is NiveauEnnemis)
                {
                    // baisse d'energie sur choc
                    joueurProcessor.EnergieRestante -= (0.3f);

                }
                foreach (var c in collisions)
                {
                    // Cas particulier du missile
                    if (c.Key is ObjetPercutableMissile)
                    {
                        joueurProcessor.Joueur.TempsSuperIncapaciteRestante = TimeSpan.FromMilliseconds(300);
                    }
                    else
                    {
                        // Cas général
                        joueurProcessor.Joueur.TempsIncapaciteRestante = TimeSpan.FromMilliseconds(800);
                    }
                }
            }
        }

        private void UpdateCollisionsPollen(GameTime gameTime)
        {
            // Bonus levels only: weapon 1 collects pollen. GetCollisions tags each overlap with
            // strings, and the first tag decides between catching and attracting.
            JoueurProcessor joueurProcessor = (JoueurProcessor)this.Game.GameComponentManager.GetComponent("JoueurProcessor");
            Joueur joueur = joueurProcessor.Joueur;
            ObjetsBonusProcessor objetsProcessor = this.Game.GameComponentManager.GetComponent<ObjetsBonusProcessor>();
            List<ElementPhysique> elements = new List<ElementPhysique>();
            if (objetsProcessor.Pollens != null && objetsProcessor.Pollens.Count > 0)
            {
                foreach (ObjetPollen o in objetsProcessor.Pollens)
                {
                    elements.Add(o);
                }
            }
            ObjetPollen pollen;
            // check des collisions avec l'arme 1
            Dictionary<ElementPhysique, List<string>> collisions = joueur.Arme1.GetCollisions(elements);
            if (collisions != null && collisions.Count > 0)
            {
                foreach (KeyValuePair<ElementPhysique, List<string>> c in collisions)
                {
                    pollen = (ObjetPollen)c.Key;
                    // A pollen already pulled in and touching the "SurArme" zone is caught: its
                    // energy goes to the bonus processor, which EndLevel adds to Partie.Pollens.
                    // It is removed from Pollens, which is a separate collection from the
                    // collision dictionary being enumerated.
                    if (pollen.IsAttracted && c.Value != null && c.Value.Count > 0 && c.Value.First() == "SurArme")
                    {
                        objetsProcessor.Energie += pollen.Energie;
                        objetsProcessor.Pollens.Remove(pollen);
                        this.Game.SoundManager.PlaySoundEffect("CatchPollenCaps01");
                    }
                    else
                    {
                        // Si le joueur tire avec l'arme 1, on initialise le mouvement d'attrait de cette arme
                        if (joueur.ElementGraphiqueArme.SpriteCourant.Nom == "ArmeTirOn")
                        {
                            pollen.IsAttracted = true;
                            pollen.Actions.Clear();
                            pollen.SetPotentielMouvement(null, 780, null);
                            pollen.Actions.Add("Suis", new MovingActionPositionElement(joueur.Arme1, false, null, pollen.MovingBehavior, null, null));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// permet d'initializer les opérations de fin lors de la mort
        /// </summary>
        private void GameOver()
        {
            // IsNiveauWin must be set before GetAndSaveScore, which reads it to choose the loss
            // scores, and before the end banner, which Update and Draw only touch once it is set.
            this.IsNiveauWin = false;
            this.GetAndSaveScore();
            JoueurProcessor joueurProcessor = this.Game.GameComponentManager.GetComponent<JoueurProcessor>();
            joueurProcessor.IsControlLocked = true;
            joueurProcessor.Joueur.Actions.Clear();
            // The player's actions are replaced by a single fall that keeps its horizontal
            // direction and moves downward until it passes 500 pixels below the screen.
            joueurProcessor.Joueur.Actions.Add("Chute", new MovingActionDirection(new Vector2(joueurProcessor.Joueur.Direction.X, 1), joueurProcessor.Joueur.MovingBehavior, null, false, new TriggerLimiteY(joueurProcessor.Joueur, null, Global.ScreenHeight + 500)));

            this.SetElementFin(false);
        }
        /// <summary>
        /// permet de terminer la partie, dans ce cas on lance l'animation de fin de niveau
        /// </summary>
        private void EndLevel()
        {
            // Set before the score is saved, for the same reason as in GameOver. It also stops
            // Update from calling EndLevel again.
            this.IsNiveauWin = true;
            this.GetAndSaveScore();
            JoueurProcessor joueurProcessor = this.Game.GameComponentManager.GetComponent<JoueurProcessor>();
            Partie partie = this.Game.GetObjet<Partie>(false);
            if (this.ModeJeuxCourant.TypePartie == TypePartie.Histoire && partie != null)
            {
                if (this.Niveau is NiveauEnnemis)
                {
                    // Story progress: on an enemy level, finishing with less than 10 energy
                    // unlocks "JustInTime". Sub-level 1 advances to the next sub-level. Any other
                    // sub-level moves to the next level at sub-level 1 and marks the current decor
                    // as finished, except when the next level is 6, which switches the decor to 6.
                    if (joueurProcessor.EnergieRestante < 10)
                    {
                        this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("JustInTime", 1);
                    }
                    if (this.NumeroSousNiveau == 1)
                    {
                        partie.SousNiveauxCourant++;
                    }
                    else
                    {
                        partie.NiveauxCourant++;
                        partie.SousNiveauxCourant = 1;
                        if (partie.NiveauxCourant == 6)
                        {
                            partie.DecorCourant = 6;
                        }
                        else
                        {
                            partie.DecorsFinis.Add(partie.DecorCourant);
                        }
                    }
                    // Finishing level 6 ends the story and marks decor 5 as finished as well.
                    if (this.NumeroNiveau == 6)
                    {
                        partie.IsStoryAlreadyEnded = true;
                        partie.DecorsFinis.Add(5);
                    }
                }
                else if (this.Niveau is NiveauBonus)
                {
                    // A bonus level advances the sub-level and banks the pollen energy collected
                    // during it, both in Partie and in "FlowerPower".
                    partie.SousNiveauxCourant++;
                    ObjetsBonusProcessor objetsBonusProcessor = this.Game.GameComponentManager.GetComponent<ObjetsBonusProcessor>();
                    partie.Pollens += objetsBonusProcessor.Energie;
                    this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("FlowerPower", objetsBonusProcessor.Energie);
                }
                // The updated Partie is both queued for saving and stored back in the shared
                // object store, so later screens read the new progress.
                this.Game.StorageManager.AddToSave(partie);
                this.Game.SetObjet<Partie>(partie);
            }
            // Level 6 only exists in story mode, since the other modes map to 7 and above. It
            // plays the closing animation instead of the level exit, and no end banner is set.
            if (this.NumeroNiveau == 6)
            {

                if (partie != null)
                {
                    // "DontUpgrade" requires all six upgrade levels in Partie to still be zero.
                    if (partie.NiveauArmeHome == 0 && partie.NiveauArmeMulti == 0 && partie.NiveauBoucliers == 0 && partie.NiveauEnergie == 0 && partie.NiveauSpeArmeHome == 0 && partie.NiveauSpeArmeMulti == 0)
                    {
                        this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("DontUpgrade", 1);
                    }
                    // The difficulty achievements add up: Normal also gives the Easy one, and
                    // Hard gives all three.
                    switch (partie.Difficulte)
                    {
                        case Difficulte.Easy:
                            this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("SaveTelly", 1);
                            break;
                        case Difficulte.Normal:
                            this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("SaveTelly", 1);
                            this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("PhoneCall", 1);
                            break;
                        case Difficulte.Hard:
                            this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("SaveTelly", 1);
                            this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("PhoneCall", 1);
                            this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("ATrueRider", 1);
                            break;
                        default:
                            break;
                    }
                }

                // Cas de la fin d'histoire on gère le prof en dernier pour expliquer tout et on lui tire dessus 
                EnnemisProcessor ennemisProcessor = this.Game.GameComponentManager.GetComponent<EnnemisProcessor>();
                // The first enemy is passed to the ending animation as the MadProfessor, and the
                // component manager switches to the "AnimationFin" state.
                this.Game.GameComponentManager.GetComponent<AnimationFinProcessor>().InitializeElements(joueurProcessor.Joueur.Position, ennemisProcessor.Ennemis.First() as MadProfessor);
                this.Game.GameComponentManager.SetState("AnimationFin");
            }
            else
            {
                joueurProcessor.IsControlLocked = true;
                // Level exit script: it starts at once through the manual trigger, moves the
                // player to the screen centre, waits two seconds, then flies right until past
                // ScreenWidth plus 1000. Controls are locked first, so input cannot fight the
                // script.
                ActionScript sortieScript = new ActionScript(true);
                sortieScript.Triggers.Add(new TriggerManuelSwitch(true));
                sortieScript.AddAction(new MovingActionPosition(new Vector2(Global.ScreenWidth / 2, Global.ScreenHeight / 2), true, 10, joueurProcessor.Joueur.MovingBehavior));
                sortieScript.AddAction(new MovingActionNull(joueurProcessor.Joueur.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(2))));
                sortieScript.AddAction(new MovingActionDirection(new Vector2(1, 0), joueurProcessor.Joueur.MovingBehavior, null, false, new TriggerLimiteX(joueurProcessor.Joueur, null, Global.ScreenWidth + 1000)));
                joueurProcessor.Joueur.Actions.Add("Sortie", sortieScript);

                this.SetElementFin(true);
            }
        }
        private void SetElementFin(bool isWin)
        {
            // Builds the end banner, "LevelCompleted01" for a win or "GameOver01" for a loss, and
            // replaces any previous ElementFin.
            Element2DGraphique elementFin = null;
            Texture2DSprites texturesFin = null;
            if (isWin)
            {
                texturesFin = new Texture2DSprites(this.ContentManager.Get<Texture2D>("LevelCompleted01"));

            }
            else
            {
                texturesFin = new Texture2DSprites(this.ContentManager.Get<Texture2D>("GameOver01"));

            }
            // The banner's default sprite starts with an alpha of 0 and a fade time of -2.
            texturesFin.Sprites["Default"].CouleurAlphaBase = 0;
            texturesFin.Sprites["Default"].TempsFadeBase = -2;
            elementFin = new Element2DGraphique(texturesFin);
            this.ElementFin = new ElementIA();
            // Centred horizontally at the top of the screen: a 600-pixel sprite on a 1280-wide
            // screen sits at x = 340.
            this.ElementFin.SetPosition(new Vector2((Global.ScreenWidth - elementFin.Texture.TaileSprite.X) / 2, 0));
            this.ElementFin.AddOrUpdateComposant("ElementGraphique", elementFin);
        }

        private void DetruitEnnemi(Ennemi ennemi)
        {
            // Every destroyed enemy, turrets included, counts toward NombreKill, which is the
            // Survival score. Vie is forced to 0, so turrets destroyed through their boss stay
            // dead.
            this.NombreKill++;
            ennemi.Vie = 0;
            // Particularité des tourelless
            if (ennemi is EnnemiTourelle)
            {
                ennemi.Actions.Clear();
                // A turret falls together with its parent, then detaches through
                // ChangeParentAction and keeps falling until Y reaches 2000. The "Chute" key is
                // what the destruction checks in Update test.
                ennemi.SetPotentielMouvement(400, 400, 90);
                ActionScript sortieParentChute = new ActionScript(true);
                // ça commence quand on le spécifie
                sortieParentChute.Triggers.Add(new TriggerManuelSwitch(true));
                // on fait tomber le parent
                sortieParentChute.AddAction(new MovingActionDirection(new Vector2(0, 1), ennemi.MovingBehavior));
                // on change le parent
                sortieParentChute.AddAction(new ChangeParentAction(ennemi, null));
                // on fait tomber l'élement
                sortieParentChute.AddAction(new MovingActionDirection(new Vector2(0, 1), ennemi.MovingBehavior, null, false, new TriggerLimiteY(ennemi, null, 2000)));
                ennemi.Actions.Add("Chute", sortieParentChute);
                this.Game.SoundManager.PlaySoundEffect("PnjDies01");
            }
            else
            {
                // Only regular enemies count for "GarbageCollector". The explosion color follows
                // the shield type: Energie gives the yellow sprite and any other type the red one.
                this.Game.GetService<SuccessProcessor>().UpdateSuccessInteger("GarbageCollector", 1);
                // on ajoute l'explosion
                Element2DGraphique elementExplosion = new Element2DGraphique(this.ContentManager.Get<Texture2DSprites>(ennemi.TypeBouclier == TypeDegat.Energie ? "FxDeadJaune" : "FxDeadRouge"));
                ennemi.ElementGraphique.AddOrUpdateComposant("Dead", elementExplosion, null, -0.003f);
                // A new dictionary replaces every running action with the single "Chute" fall,
                // which keeps the enemy's horizontal direction.
                ennemi.Actions = new Dictionary<string, TriggeredAction>();
                ennemi.Actions.Add("Chute", new MovingActionDirection(new Vector2(ennemi.Direction.X, 1), ennemi.MovingBehavior));
                this.Game.SoundManager.PlaySoundEffect("PnjDies01");
            }
        }

        /// <summary>
        /// Enregistre le score dans le storage
        /// </summary>
        protected void GetAndSaveScore()
        {
            // Scores are only recorded for a signed-in player at Global.PlayerIndex who is not a
            // guest. Otherwise nothing is saved.
            SignedInGamer signedInGamer = Gamer.SignedInGamers[Global.PlayerIndex];
            // test si la signeIn gamer n'est pas guest et on met sont GamerTag sinon, on met "-----" dans le GamerTag
            string gamer = "-----";
            if (signedInGamer != null && !signedInGamer.IsGuest)
            {
                gamer = signedInGamer.Gamertag;
                // On met le TimeAttack dans les scores
                if (this.IsNiveauWin.HasValue)
                {
                    // The score table is created on first use and stored in the shared object
                    // store before entries are added to it.
                    ScoresNiveaux score = this.Game.GetObjet<ScoresNiveaux>(false);
                    if (score == null)
                    {
                        score = new ScoresNiveaux();
                        this.Game.SetObjet<ScoresNiveaux>(score);
                    }
                    // on a gagné
                    if (this.IsNiveauWin.Value)
                    {
                        switch (this.ModeJeuxCourant.TypePartie)
                        {

                            // Only two results are scored, both keyed by the unmapped NumeroDecor
                            // and the difficulty: a Time Attack win records TempsNiveau, the
                            // wall-clock time with pauses excluded, and a Survival loss records
                            // NombreKill. Story results queue the table without adding anything.
                            case TypePartie.TimeAttack:
                                score.AddScoreTimeAttack(this.NumeroDecor, this.ModeJeuxCourant.Difficulte, gamer, this.TempsNiveau);
                                break;
                            default:
                                break;
                        }
                    }
                        // on a perdu
                    else
                    {
                        switch (this.ModeJeuxCourant.TypePartie)
                        {
                            case TypePartie.Survival:
                                score.AddScoreSurvival(this.NumeroDecor, this.ModeJeuxCourant.Difficulte, gamer, this.NombreKill);
                                break;
                            default:
                                break;
                        }
                    }
                    this.Game.StorageManager.AddToSave(score);
                }
            }
        }

        protected void MenuPause_Command(object sender, MenuEventArgs e)
        {
            switch (e.Command)
            {

                // Continue resumes through SetGamePause. Options only opens the panel while the
                // pause menu stays active, and Cancel later closes the panel again.
                case "Continue":
                    this.SetGamePause(false);
                    break;
                case "Options":
                    this.MenuOptions.IsActive = true;
                    break;
                case "Quit": // envoyer signal de sortie vers menu principal
                    // Quitting Survival counts as a loss, so the kills are scored before leaving.
                    if (this.ModeJeuxCourant.TypePartie == TypePartie.Survival)
                    {
                        this.IsNiveauWin = false;
                        this.GetAndSaveScore();
                    }
                    // The manager is re-enabled and the controls unlocked here rather than through
                    // SetGamePause, because SetGamePause does nothing once IsNiveauWin has been
                    // set, as it just was for Survival.
                    this.Game.GameComponentManager.Enabled = true;
                    this.Game.GameComponentManager.GetComponent<JoueurProcessor>().IsControlLocked = false;
                    this.OnCommand(new GameElementEventArgs("ShowCarte"));
                    break;
                default:
                    break;
            }
        }

        protected void AddElementCollision(ObjetVolant objetVolant, Munition munition)
        {
            // The impact color follows the target: "Vert" for the player, and for an enemy "Jaune"
            // or "Rouge" from its shield type.
            string typeBouclier = "Vert";
            if (objetVolant is Ennemi)
            {
                Ennemi ennemi = (Ennemi)objetVolant;
                typeBouclier = ennemi.TypeBouclier == TypeDegat.Energie ? "Jaune" : "Rouge";
            }

            string key = "";
            do
            {
                // The key mixes the clock ticks with the current count, and the loop retries until
                // the key added below is unused, so two impacts created in the same tick never
                // collide on Dictionary.Add.
                key = "Collision" + DateTime.Now.Ticks.ToString() + this.ElementsCollision.Count;
            } while (this.ElementsCollision.ContainsKey(key + "Pos"));
            // The impact effect is stored without a parent, so Update animates it and Draw draws
            // it directly until its animation stops and Update removes it.
            Element2DGraphique elementExplosion = new Element2DGraphique(this.ContentManager.Get<Texture2DSprites>("FxImpact"));
            elementExplosion.SetSpriteCourant(typeBouclier);

            // The shot's first collision shape is cast to a circle and used to place the impact.
            CollisionCircle collisionWithEnnemi = (CollisionCircle)munition.CollisionHandler.Shapes.First().Value;
            Element2DGraphique elementGraphique = munition.GetFirstOrDefaultComposant<Element2DGraphique>();

            // The impact is pushed 40 pixels ahead along the shot, or 120 pixels for the listed
            // boss projectiles.
            Vector2 offsetPosition = new Vector2(40, 0);
            if (elementGraphique != null && (elementGraphique.SpriteCourant.Nom == "BalleSlidingTank" || elementGraphique.SpriteCourant.Nom == "EnergieSlidingTank" || elementGraphique.SpriteCourant.Nom == "BalleFlyingTank" || elementGraphique.SpriteCourant.Nom == "EnergieFlyingTank" || elementGraphique.SpriteCourant.Nom == "BalleSkeleton" || elementGraphique.SpriteCourant.Nom == "EnergieSkeleton" || elementGraphique.SpriteCourant.Nom == "BalleBallTank" || elementGraphique.SpriteCourant.Nom == "EnergieBallTank"))
            {
                offsetPosition = new Vector2(120, 0);
            }

            // The offset from the shot's centre to its collision shape, plus the forward push, is
            // rotated by the shot's angle and added back to the centre, then shifted by (70,70).
            // For example, with Position (100,200), shape offset (10,10), centre (110,210) and
            // angle 0, the vector is (40,0), giving (80,140). At a quarter turn it becomes (0,40),
            // giving (40,180).
            Vector2 positionImpact = munition.Position + collisionWithEnnemi.PositionRelative - munition.PositionCentre + offsetPosition;
            positionImpact = Vector2.Transform(positionImpact, Matrix.CreateRotationZ(munition.AngleRad));
            Vector2 positionImpactRelative = munition.PositionCentre + positionImpact - new Vector2(70, 70);
            // The depth is set 0.01 below the target's Profondeur.
            elementExplosion.SetPosition(positionImpactRelative, objetVolant.Profondeur - 0.01f);
            this.ElementsCollision.Add(key + "Pos", elementExplosion);

        }
        #endregion
    }
}
