/*
 * Fires when any of a list of target elements comes within a distance of the watched element,
 * optionally only if that element also faces the target. The check is made again on every read of
 * IsTriggered, and SetCibles can change the targets at any time.
 */
namespace ALRIMEX.Library.IA.Triggers
{
    using Microsoft.Xna.Framework;
    using ALRIMEX.Library.Graphisme2D.Elements;
    using System;
    using System.Collections.Generic;

    public class TriggerPositionElement : TriggerPosition
    {
        protected List<Element2D> Cibles { get; set; }

        protected bool DeclencheSeulementSiFaceCible { get; set; }

        public override bool IsTriggered
        {
            get
            {
                // With no element or no targets it is never triggered, and the first target that
                // qualifies ends the search.
                if (this.ElementIA != null && this.Cibles != null && this.Cibles.Count > 0)
                {
                    foreach (var item in this.Cibles)
                    {
                        var distance = Vector2.Distance(this.ElementIA.PositionCentre, item.PositionCentre);
                        // The limit is inclusive, so a target exactly at DistanceDeclenchement
                        // counts.
                        if (distance <= this.DistanceDeclenchement)
                        {
                            // GetAngle returns a signed angle in degrees in the range -180 to 180;
                            // a target within 5 degrees on either side counts as faced.
                            if (!DeclencheSeulementSiFaceCible || Math.Abs(GetAngle(item)) < 5)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        public TriggerPositionElement(ElementPhysique elementIA, float distanceDeclenchement, bool declencheSeulementSiFaceCible = false, List<Element2D> cibles = null)
            : base(elementIA, Vector2.Zero, distanceDeclenchement)
        {
            this.DistanceDeclenchement = distanceDeclenchement;
            this.DeclencheSeulementSiFaceCible = declencheSeulementSiFaceCible;
            this.Cibles = cibles;
        }

        /// <summary>
        /// Returns the target's bearing relative to AngleRad, in degrees. An element facing 0 rad
        /// with a target at offset (10, 0.5) gives about 2.9 degrees. It returns 180 when there is
        /// no element, so any facing check then fails.
        /// </summary>
        protected float GetAngle(Element2D cible)
        {
            if (this.ElementIA != null)
            {
                var dx = cible.PositionCentre.X - this.ElementIA.PositionCentre.X;
                var dy = cible.PositionCentre.Y - this.ElementIA.PositionCentre.Y;
                var theta = (float)Math.Atan2(dy, dx);

                return MathHelper.ToDegrees(MathHelper.WrapAngle(theta - this.ElementIA.AngleRad));
            }

            return 180;
        }

        public void SetCibles(List<Element2D> cibles)
        {
            this.Cibles = cibles;
        }
    }
}
