/*
 * Particle element: an ElementIA that has RecordTime and RecordDistance switched on from creation,
 * so DistanceParcouru builds up as it updates. Update and Draw only forward to the base.
 */
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D.Elements;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.IA.Collisions;

namespace ALRIMEX.Library.IA.GenerateursParticules
{
    public class Particule : ElementIA
    {
        public Particule()
            : base()
        {
            this.RecordTime = true;
            this.RecordDistance = true;
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            base.Update(gameTime, multiplicateurVitesse);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
