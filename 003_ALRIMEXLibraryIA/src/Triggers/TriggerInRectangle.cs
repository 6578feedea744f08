/*
 * Fires while an element overlaps a fixed rectangle, as tested by the element's
 * IntersectRectangle, and never fires when the element is null.
 */
namespace ALRIMEX.Library.IA.Triggers
{
    using Microsoft.Xna.Framework;

    public class TriggerInRectangle : Trigger
    {
        protected ElementPhysique ElementIA { get; set; }

        /// <summary>
        /// An XNA Rectangle uses integer coordinates, so the area snaps to whole units.
        /// </summary>
        protected Rectangle Rectangle { get; set; }

        public override bool IsTriggered
        {
            get
            {
                if (this.ElementIA != null && this.ElementIA.IntersectRectangle(this.Rectangle))
                {
                    return true;
                }

                return false;
            }
        }

        public TriggerInRectangle(ElementPhysique elementIA, Rectangle rectangle)
        {
            this.ElementIA = elementIA;
            this.Rectangle = rectangle;
        }
    }
}
