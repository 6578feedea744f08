/*
 * Adds a physics service to the game through GameElementService without behaviour of its own. The
 * constructor only forwards the game, Draw and LoadContent are empty overrides, and Update is
 * inherited unchanged.
 */
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.GamePlay.Templates;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.Library.GamePlay.Physic
{
    public class PhysicManager:GameElementService
    {
        #region Constructeurs
        public PhysicManager(NNGame game):base(game)
        {
        }
        #endregion

        #region Game Methods

        public override void Draw(GameTime gameTime)
        {
        }
        #endregion

        #region Méthodes

        protected override void LoadContent()
        {
        }
        #endregion
    }
}
