/*
 * Shows a level's decor: the background and foreground of a Decor object, plus a ship, its shadow
 * and a door at fixed screen positions when the decor is the last one. SetDecor is the entry
 * point. It stores the decor, sets the foreground depth, and then creates or clears the three
 * extra elements according to isLastDecor. While the component is enabled, Update advances only
 * the background and foreground. While it is visible, Draw renders every part that is set. The
 * input handlers are empty, so the component only displays.
 */
namespace ALRIMEX.SteamShooter.Process
{
    #region Using directives

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using ALRIMEX.Library.GamePlay.GameElements;
    using ALRIMEX.Library.Graphisme2D;
    using ALRIMEX.Library.Graphisme2D.Elements;
    using ALRIMEX.Library.GamePlay.Templates;
    using ALRIMEX.SteamShooter.Objets;

    #endregion

    /// <summary>
    /// Processseur décor.
    /// </summary>
    public class DecorProcessor : ALRIMEX.Library.GamePlay.GameElements.DrawableGameElementComponent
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

        /// <summary>
        /// Liste des décors
        /// </summary>
        protected Decor Decor { get; set; }

        /// <summary>
        /// Vaisseau
        /// </summary>
        protected Element2DGraphique ElementVaisseau { get; set; }

        /// <summary>
        /// Ombre vaisseau
        /// </summary>
        protected Element2DGraphique ElementOmbreVaisseau { get; set; }

        /// <summary>
        /// Porte
        /// </summary>
        protected Element2DGraphique ElementPorte { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initialise une nouvelle instance de la classe.
        /// </summary>
        /// <param name="game">Référence au jeu auquel ce composant est affecté.</param>
        public DecorProcessor(NNGame game)
            : base(game)
        { }

        #endregion

        /// <summary>
        /// No content is loaded here; the ship, shadow and door textures are looked up by name only
        /// when SetDecor is called with isLastDecor true.
        /// </summary>
        protected override void LoadContent()
        {
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (this.IsVisible)
            {
                // Each part is null-checked on its own, so a missing decor or layer does not stop
                // the ship elements from drawing.
                if (this.Decor != null && this.Decor.Background != null)
                    this.Decor.Background.Draw(spriteBatch);

                if (this.Decor != null && this.Decor.Foreground != null)
                    this.Decor.Foreground.Draw(spriteBatch);

                if (this.ElementVaisseau != null)
                    this.ElementVaisseau.Draw(spriteBatch);

                if (this.ElementOmbreVaisseau != null)
                    this.ElementOmbreVaisseau.Draw(spriteBatch);

                if (this.ElementPorte != null)
                    this.ElementPorte.Draw(spriteBatch);
            }

        }

        public override void Update(GameTime gameTime)
        {
            // Only the two decor layers are updated; ship, shadow and door get no Update call
            // here, so their state stays as SetDecor left it.
            if (this.Enabled && this.Decor != null)
            {
                if (this.Decor.Background != null)
                    this.Decor.Background.Update(gameTime);

                if (this.Decor.Foreground != null)
                    this.Decor.Foreground.Update(gameTime);
            }

            // base.Update runs even when the component is disabled or has no decor.
            base.Update(gameTime);
        }

        protected override void InputManager_InputCommandDown(object sender, ALRIMEX.Library.Input.InputCommandEventArgs e)
        {
            
        }

        protected override void InputManager_InputCommandUp(object sender, ALRIMEX.Library.Input.InputCommandEventArgs e)
        {
           
        }

        protected override void InputManager_VectorCommand(object sender, ALRIMEX.Library.Input.VectorCommandEventArgs e)
        {
            
        }

        /// <summary>
        /// Accepts a null decor, which just blanks the layers. Calling SetDecor(d, false) after a
        /// last decor removes the ship, shadow and door created earlier.
        /// </summary>
        public void SetDecor(Decor decor, bool isLastDecor)
        {
            this.Decor = decor;

            // The foreground depth is forced to 0.35 whatever value the decor carried.
            if (this.Decor != null && this.Decor.Foreground != null)
                this.Decor.Foreground.Profondeur = 0.35f;

            if (isLastDecor)
            {
                this.ElementVaisseau = new Element2DGraphique(this.ContentManager.Get<Texture2D>("SpaceShip01"), new Vector2(936, 325), 0.85F);
                // The shadow shares the ship's position (936, 325) but has a slightly different
                // depth (0.854 against 0.85), so the two do not sit at equal depth.
                this.ElementOmbreVaisseau = new Element2DGraphique(this.ContentManager.Get<Texture2DSprites>("OmbreSpaceShip"), new Vector2(936, 325), 0.854F);
                this.ElementPorte = new Element2DGraphique(this.ContentManager.Get<Texture2DSprites>("Porte"), new Vector2(1087, 543), 0.8F);
                // Door animation is switched off, so it stays on its current sprite.
                this.ElementPorte.IsAnimationEnabled = false;
            }
            else
            {
                // Clearing is needed, or a later non-final decor would keep showing the ship and
                // door.
                this.ElementVaisseau = null;
                this.ElementOmbreVaisseau = null;
                this.ElementPorte = null;
            }
        }
    }
}
