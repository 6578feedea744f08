/*
 * Draws game components in passes, one SpriteBatch Begin/End pair per entry of Parameters, taken
 * in ascending key order. SpriteBatch is created in LoadContent from the game's graphics device,
 * so the list overload of Draw needs LoadContent to have run first. Components are sorted by
 * DrawOrder. Each component is drawn only in a pass whose DrawingParameters.Name equals its
 * DrawingParametersName, so a component that matches no entry is never drawn.
 */
#region using Directives
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.GamePlay;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.GamePlay.Templates;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace ALRIMEX.Library.GamePlay.Drawing
{
    public class DrawingManager : GameElementService
    {
        #region Propriétés
        /// <summary>
        /// The key sets the pass order, lowest first. The value's Name is the string that
        /// components refer to.
        /// </summary>
        public Dictionary<int, DrawingParameters> Parameters { get; set; }
        /// <summary>
        /// Spritebatch du jeu
        /// </summary>
        public SpriteBatch SpriteBatch { get; set; }
        #endregion
        #region Constructors

        public DrawingManager(NNGame game)
        : base(game)
        {
            Parameters = new Dictionary<int, DrawingParameters>();
        }
        #endregion

        #region Heritages de GameElementService
        /// <summary>
        /// Chargement du contenu
        /// </summary>
        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(Game.GraphicsDevice);
        }

        /// <summary>
        /// Dessine l'interface du jeu
        /// </summary>
        /// <param name="gameTime">Time</param>
        public override void Draw(GameTime gameTime)
        {

        }


        #endregion
        #region Methodes Public

        /// <summary>
        /// Example: with entries {0: "A" with a transform matrix, 1: "B" without}, every "A"
        /// component is drawn in DrawOrder under the matrix and that batch is ended. Then every "B"
        /// component is drawn on top of them.
        /// </summary>
        public void Draw(GameTime gameTime, List<DrawableGameElementComponent> drawingGameElementComponent)
        {
            // A null or empty list opens no batch at all. An empty Parameters dictionary also
            // draws nothing.
            if (drawingGameElementComponent != null && drawingGameElementComponent.Count > 0)
            {
                List<DrawableGameElementComponent> gameElements = drawingGameElementComponent
                    .OrderBy((g) => { return g.DrawOrder; })
                    .ToList();

                var sortedParameters = Parameters
                    .OrderBy((p) => { return p.Key; });

                // Without a TransformationMatrix, the shorter Begin overload is used. With one,
                // the effect slot is passed as null and the matrix is applied to every sprite of
                // this pass.
                foreach (KeyValuePair<int, DrawingParameters> pair in sortedParameters)
                {
                    // Do you have a world view matrix to apply?
                    if (pair.Value.TransformationMatrix.HasValue)
                    {
                        // Apply the world view matrix to all 2D drawing using SpriteBatch
                        this.SpriteBatch.Begin(pair.Value.SpriteSortMode, pair.Value.BlendState, pair.Value.SamplerState, pair.Value.DepthStencilState, pair.Value.RasterizerState, null, pair.Value.TransformationMatrix.Value);
                    }
                    else
                    {
                        // Else draw things normally
                        this.SpriteBatch.Begin(pair.Value.SpriteSortMode, pair.Value.BlendState, pair.Value.SamplerState, pair.Value.DepthStencilState, pair.Value.RasterizerState);
                    }

                    foreach (DrawableGameElementComponent g in gameElements)
                    {
                        // The comparison is an exact, case-sensitive string match on the name.
                        if (g.DrawingParametersName == pair.Value.Name)
                        {
                            g.Draw(gameTime, this.SpriteBatch);
                        }
                    }

                    // Each pass ends its batch before the next Begin, since SpriteBatch will not
                    // accept a second Begin while one is still open.
                    this.SpriteBatch.End();

                }
            }
        }
        #endregion
    }
}
