/*
 * Pages through a five-page story. Each page change first shows three transition images in turn,
 * for 150 ms each, before the page itself. SetPageActive clamps the target page to 0–4 and
 * restarts the transition at its first image. Update counts the timer down and steps
 * TransitionCourante through 0, 1, 2 and then null. Draw always shows the background and three
 * buttons, then either the current transition image or the page. Input is ignored while a
 * transition runs. On the last page, or on Cancel, StartGame sends "ShowCarte" for a new game or
 * "ShowMenus" otherwise, then resets to page 0.
 */
namespace ALRIMEX.SteamShooter.Process
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using ALRIMEX.Library.GamePlay.Templates;
    using ALRIMEX.Library.Input;
    using ALRIMEX.Library.Graphisme2D;
    using ALRIMEX.SteamShooter.Objets;
    using ALRIMEX.Library.Graphisme2D.Elements;

    #endregion


    /// <summary>
    /// Composant Processus de l'histoire.
    /// </summary>
    public class StoryProcessor : ALRIMEX.Library.GamePlay.GameElements.DrawableGameElementComponent
    {
        #region Properties

        /// <summary>
        /// Obtient le nom du style de dessin.
        /// </summary>
        /// <value>Le nom du style de dessin.</value>
        public override string DrawingParametersName
        {
            get { return "Transparent"; }
        }

        protected Element2DGraphique ElementFond { get; set; }

        protected Element2DGraphique ElementNext { get; set; }

        protected Element2DGraphique ElementBack { get; set; }

        protected Element2DGraphique ElementSkip { get; set; }
        protected List<Element2DGraphique> ElementsTransition { get; set; }
        protected List<Element2DGraphique> ElementsPage { get; set; }
        /// <summary>
        /// Index into ElementsPage, kept in 0–4 by SetPageActive.
        /// </summary>
        protected int PageCourante { get; set; }
        /// <summary>
        /// Null means no transition is running; otherwise it indexes ElementsTransition, from 0 to
        /// 2.
        /// </summary>
        protected int? TransitionCourante { get; set; }
        /// <summary>
        /// Time left on the current transition image.
        /// </summary>
        protected TimeSpan TempsTransition { get; set; }
        /// <summary>
        /// Chooses the destination in StartGame and is cleared there after one use.
        /// </summary>
        public bool IsNewGame { get; set; }

        /// <summary>
        /// Milliseconds per transition image, so a full page change takes about 450 ms.
        /// </summary>
        private float dureeTransition = 150;
        #endregion

        #region Constructors

        /// <summary>
        /// Initialise une nouvelle instance de la classe.
        /// </summary>
        /// <param name="game">Référence au jeu auquel ce composant est affecté.</param>
        public StoryProcessor(NNGame game)
            : base(game)
        { }

        #endregion


        protected override void LoadContent()
        {
            // Loads every .t2d file of Images\Story into the "Story" group; Initialize then
            // fetches them by name.
            this.ContentManager.GetDirectory<Texture2D>("Story", @"Images\Story", "*.t2d");
        }

        public override void Initialize()
        {
            base.Initialize();

            this.ElementFond = new Element2DGraphique(this.ContentManager.Get<Texture2D>("Fond01"));
            // The background is given depth 0.9, against 0.1 and 0.2 for the buttons and pages.
            this.ElementFond.Profondeur = 0.9F;

            this.ElementNext = new Element2DGraphique(this.ContentManager.Get<Texture2D>("Next01"), new Vector2(1065, 331), 0.1F);
            this.ElementBack = new Element2DGraphique(this.ContentManager.Get<Texture2D>("Previous01"), new Vector2(84, 331), 0.1F);
            this.ElementSkip = new Element2DGraphique(this.ContentManager.Get<Texture2D>("SkipStory01"), new Vector2(562, 644), 0.1F);

            this.ElementsTransition = new List<Element2DGraphique>();
            // i runs 1 to 3, loading PageTransition01-1 to -3 as indices 0 to 2, which matches the
            // limit of 2 checked in Update.
            for (int i = 1; i < 4; i++)
                this.ElementsTransition.Add(new Element2DGraphique(this.ContentManager.Get<Texture2D>("PageTransition01-" + i.ToString()), new Vector2(159, 53), 0.2F));

            this.ElementsPage = new List<Element2DGraphique>();
            // Loads Page00-01 to Page04-01 as indices 0 to 4, which is why SetPageActive clamps to
            // 4.
            for (int i = 0; i < 5; i++)
                this.ElementsPage.Add(new Element2DGraphique(this.ContentManager.Get<Texture2D>("Page0" + i.ToString() + "-01"), new Vector2(159, 53), 0.2F));

            // The story opens with a transition into page 0.
            this.SetPageActive(0);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (this.TransitionCourante != null)
            {
                this.TempsTransition -= gameTime.ElapsedGameTime;
                if (this.TempsTransition <= TimeSpan.Zero)
                {
                    // The timer restarts at the full 150 ms, so any time overshot past zero is
                    // dropped rather than carried over.
                    this.TempsTransition = TimeSpan.FromMilliseconds(this.dureeTransition);

                    // Trace: 0 after 150 ms becomes 1, then 2; at 2 the test fails and the value
                    // becomes null, so the page appears.
                    if (this.TransitionCourante < 2 && this.TransitionCourante != null)
                        this.TransitionCourante = this.TransitionCourante + 1;
                    else
                        this.TransitionCourante = null;
                }
            }
            
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // These four are drawn in every frame, including during transitions.
            this.ElementFond.Draw(spriteBatch);
            this.ElementBack.Draw(spriteBatch);
            this.ElementNext.Draw(spriteBatch);
            this.ElementSkip.Draw(spriteBatch);

            if (this.TransitionCourante != null)
                this.ElementsTransition[this.TransitionCourante.Value].Draw(spriteBatch);
            else
                this.ElementsPage[this.PageCourante].Draw(spriteBatch);
        }

        protected override void InputManager_InputCommandDown(object sender, InputCommandEventArgs e)
        {
            // Commands arriving while a transition runs are dropped, not queued.
            if (this.TransitionCourante == null)
                switch (e.Command)
                {
                    case "PrevMenu":
                        // On page 0 the index clamps back to 0, but the transition still replays.
                        this.SetPageActive(this.PageCourante - 1);
                        break;
                    case "Ok":
                    case "Cancel":
                    case "NextMenu":
                        // Cancel skips the story from any page; Ok and NextMenu only leave the
                        // story from page 4.
                        if (this.PageCourante == 4 || e.Command == "Cancel")
                            this.StartGame();
                        else
                            this.SetPageActive(this.PageCourante + 1);
                        break;
                    default:
                        break;
                }
        }

        protected override void InputManager_InputCommandUp(object sender, InputCommandEventArgs e)
        {
            
        }

        protected override void InputManager_VectorCommand(object sender, VectorCommandEventArgs e)
        {
            
        }

        protected void SetPageActive(int numero)
        {
            // The transition restarts even when the clamped page equals the current one.
            this.TempsTransition = TimeSpan.FromMilliseconds(this.dureeTransition);
            this.TransitionCourante = 0;
            if (numero > 4)
                numero = 4;
            if (numero < 0)
                numero = 0;
            this.PageCourante = numero;
        }

        protected void StartGame()
        {
            if (this.IsNewGame)
                this.OnCommand(new ALRIMEX.Library.GamePlay.GameElements.GameElementEventArgs("ShowCarte"));
            else
                this.OnCommand(new ALRIMEX.Library.GamePlay.GameElements.GameElementEventArgs("ShowMenus"));

            // Resetting here means a later pass through the story goes to the menus, and it
            // restarts at page 0.
            this.IsNewGame = false;
            this.SetPageActive(0);
        }
    }
}
