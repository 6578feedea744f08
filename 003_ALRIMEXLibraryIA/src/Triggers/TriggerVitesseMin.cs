/*
 * Trigger that is true while the element's Vitesse is strictly above the threshold, read again
 * each time it is checked; an equal speed does not trigger.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public class TriggerVitesseMin : TriggerVitesse
    {
        public override bool IsTriggered 
        { 
            get
            {
                return this.ElementIA.Vitesse > this.Vitesse;
            }
        }

        public TriggerVitesseMin(ElementPhysique elementIA, float vitesse)
            :base(elementIA, vitesse)
        {

        }
    }
}
