/*
 * Fires while the element's speed stays strictly below the Vitesse threshold, so reaching the
 * threshold stops it firing.
 */
namespace ALRIMEX.Library.IA.Triggers
{
    using Microsoft.Xna.Framework;

    public class TriggerVitesseMax : TriggerVitesse
    {
        public override bool IsTriggered
        {
            get
            {
                return this.ElementIA.Vitesse < Vitesse;
            }
        }

        public TriggerVitesseMax(ElementPhysique elementIA, float vitesse)
            : base(elementIA, vitesse)
        {
        }
    }
}
