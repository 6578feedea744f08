/*
 * Base for speed triggers: it keeps the watched element and a threshold speed for subclasses to
 * compare against.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public abstract class TriggerVitesse : Trigger
    {
        protected ElementPhysique ElementIA { get; set; }

        protected float Vitesse { get; set; }

        public TriggerVitesse(ElementPhysique elementIA, float vitesse)
        {
            this.ElementIA = elementIA;
            this.Vitesse = vitesse;
        }
    }
}
