/*
 * Trigger that is true while an element's centre lies within a distance of a fixed point, edge
 * included; a null element never triggers.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public class TriggerPosition : Trigger
    {
        protected ElementPhysique ElementIA { get; set; }

        protected Vector2 Position { get; set; }

        protected float DistanceDeclenchement { get; set; }

        public override bool IsTriggered 
        {
            get
            {
                if (this.ElementIA != null
                    && Vector2.Distance(this.ElementIA.PositionCentre, this.Position) <= this.DistanceDeclenchement)
                {
                    return true;
                }

                return false;
            } 
        }

        public TriggerPosition(ElementPhysique elementIA, Vector2 position, float distanceDeclenchement)
        {
            this.ElementIA = elementIA;
            this.Position = position;
            this.DistanceDeclenchement = distanceDeclenchement;

            // Distances below 1 are raised to 1, so a distance of 0 or a negative value still
            // triggers within one unit.
            if (this.DistanceDeclenchement < 1)
            {
                this.DistanceDeclenchement = 1;
            }
        }
    }
}
