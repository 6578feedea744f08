/*
 * Shows a logo for the first ten seconds of accumulated update time, then a start screen, and on a
 * command press after that hands over to the game with an "InitPlayer" command. LoadContent loads
 * the assets into the "Intro" group. Initialize builds the two elements from them by name. Update
 * plays the logo sound once and accumulates TempsLogo. IsInLogo, derived from TempsLogo, decides
 * which element is updated and drawn and whether input is accepted; presses during the logo are
 * ignored.
 */
namespace ALRIMEX.SteamShooter.Process
{
    #region Using directives

    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Graphics;
    using ALRIMEX.Library.GamePlay.Templates;
    using ALRIMEX.SteamShooter.Objets;
    using ALRIMEX.Library.Input;
    using ALRIMEX.Library.GamePlay.Sound;
    using ALRIMEX.Library.Graphisme2D.Elements;
    using ALRIMEX.Library.Graphisme2D;

    #endregion

    /// <summary>
    /// Processeur d'intro.
    /// </summary>
    public class IntroProcessor : ALRIMEX.Library.GamePlay.GameElements.DrawableGameElementComponent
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

        protected Element2DGraphique ElementLogo { get; set; }
        protected Element2DGraphique ElementStart { get; set; }

        protected bool IsInLogo
        {
            // Strict comparison: after 600 updates of 1/60 s, TempsLogo reaches exactly 10 s and
            // the start screen takes over.
            get { return this.TempsLogo < TimeSpan.FromSeconds(10); }
        }

        /// <summary>
        /// Only grows; nothing shown resets it, so once past ten seconds the logo does not return.
        /// </summary>
        protected TimeSpan TempsLogo { get; set; }

        /// <summary>
        /// Guards the logo sound so it plays on the first Update only.
        /// </summary>
        protected bool IsSoundStart { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Initialise une nouvelle instance de la classe.
        /// </summary>
        /// <param name="game">Référence au jeu auquel ce composant est affecté.</param>
        public IntroProcessor(NNGame game)
            : base(game)
        {
            this.TempsLogo = new TimeSpan();
        }

        #endregion

        protected override void LoadContent()
        {
            // Loading under the "Intro" group ties these assets to the single Unload("Intro") done
            // when leaving the start screen.
            this.ContentManager.Get<Texture2DSprites>("Intro", @"Images\Logo.t2ds");
            this.ContentManager.GetContent<SoundEffect>("Intro", @"Sons\Logo");
            this.ContentManager.GetContent<Texture2D>("Intro", @"Images\EcranAccueil01.t2d");
        }

        public override void Initialize()
        {
            // The elements are built after base.Initialize and read the assets loaded in
            // LoadContent by their short names.
            base.Initialize();
            Texture2DSprites tlogo = this.ContentManager.Get<Texture2DSprites>("Logo");
            // Centers the sprite: with a screen width of 1280 and a sprite width of 400, X = (1280
            // - 400) / 2 = 440.
            this.ElementLogo = new Element2DGraphique(tlogo, new Vector2((Global.ScreenWidth - tlogo.TaileSprite.X) / 2F, (Global.ScreenHeight - tlogo.TaileSprite.Y) / 2F), 0.1F);

            this.ElementStart = new Element2DGraphique(this.ContentManager.Get<Texture2D>("EcranAccueil01"), Vector2.Zero, 0.1F);
        }

        public override void Update(GameTime gameTime)
        {
            if (!this.IsSoundStart)
            {
                this.Game.GetService<SoundManager>().PlaySoundEffect("Logo");
                this.IsSoundStart = true;
            }
            
            base.Update(gameTime);

            // Elapsed game time is added before the IsInLogo test, so the switch to the start
            // screen happens in the same frame the threshold is crossed.
            this.TempsLogo = this.TempsLogo.Add(gameTime.ElapsedGameTime);

            if (this.IsInLogo)
                this.ElementLogo.Update(gameTime);
            else
                this.ElementStart.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (this.IsInLogo)
            {
                // Only the logo phase clears the screen, to white; the start screen is drawn at
                // the origin without a clear.
                this.Game.GraphicsDevice.Clear(Color.White);
                this.ElementLogo.Draw(spriteBatch);
            }
            else
                this.ElementStart.Draw(spriteBatch);

        }

        protected override void InputManager_InputCommandDown(object sender, InputCommandEventArgs e)
        {
            if (!this.IsInLogo)
            {
                // Both volumes are set to zero before the intro content is unloaded and the game
                // takes over.
                this.Game.GetService<SoundManager>().VolumeSongs = 0;
                this.Game.GetService<SoundManager>().VolumeSoundEffects = 0;
                this.ContentManager.Unload("Intro");
                // The player index comes from the sending InputManager, with PlayerIndex.One used
                // when it has none. It is passed as a float, so PlayerIndex.Two becomes 1 and then
                // 1f.
                this.OnCommand(new ALRIMEX.Library.GamePlay.GameElements.GameElementEventArgs("InitPlayer", (float)Convert.ToInt32(((InputManager)sender).PlayerIndex == null ? PlayerIndex.One : ((InputManager)sender).PlayerIndex)));
            }
        }

        protected override void InputManager_InputCommandUp(object sender, InputCommandEventArgs e)
        {
            
        }

        protected override void InputManager_VectorCommand(object sender, VectorCommandEventArgs e)
        {
           
        }
    }
}
