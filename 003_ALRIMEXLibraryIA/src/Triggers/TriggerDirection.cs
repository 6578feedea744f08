/*
 * Fires while a physical element faces a given direction, comparing vectors rather than angles.
 */
using Microsoft.Xna.Framework;
using System;

namespace ALRIMEX.Library.IA.Triggers
{
    public class TriggerDirection : Trigger
    {
        #region // Propriétés

        protected ElementPhysique ElementIA { get; set; }
        
        public Vector2 Direction { get; set; }

        #endregion

        #region // Propriétés de gestion

        public override bool IsTriggered
        {
            get
            {
                if (ElementIA != null)
                {
                    // Fires when the two vectors differ by less than 0.0001 in length; with no
                    // element it never fires.
                    return (ElementIA.Direction - Direction).Length() < 0.0001f;
                }
                else
                {
                    return false;
                }
            }
        }
	
        #endregion

        #region // Constructeur

        public TriggerDirection(ElementPhysique elementIA, Vector2 direction)
        {
            // The target is normalized first, so (2,0) and (1,0) describe the same direction and
            // both match an element facing (1,0).
            direction.Normalize();

            this.ElementIA = elementIA;
            Direction = direction;
        }

        #endregion
    }
}
