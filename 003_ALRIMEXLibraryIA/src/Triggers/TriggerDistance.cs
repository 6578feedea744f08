/*
 * Base for triggers that fire on distance travelled: Update adds the element's VitesseInstantanee
 * into DistanceParcouru each frame and Reinitialise sets it back to zero, while subclasses compare
 * the sum with Distance.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public abstract class TriggerDistance : Trigger
    {
        #region // Propriétés

        protected ElementPhysique ElementIA { get; set; }
        protected float Distance { get; set; }

        protected float DistanceParcouru { get; set; }
        #endregion

        #region // Constructeur

        public TriggerDistance(ElementPhysique elementIA, float distance)
        {
            this.ElementIA = elementIA;
            Distance = distance;
        }
        #endregion

        #region // Méthodes

        public override void Reinitialise()
        {
            DistanceParcouru = 0f;
        }

        public override void Update(GameTime gameTime)
        {
            if (ElementIA != null)
            {
                if (ElementIA.VitesseInstantanee != 0f)
                {
                    // The value is added as is, without scaling by elapsed time, so it counts as
                    // distance per Update.
                    DistanceParcouru += ElementIA.VitesseInstantanee;
                }
            }
        }
        #endregion
    }
}
