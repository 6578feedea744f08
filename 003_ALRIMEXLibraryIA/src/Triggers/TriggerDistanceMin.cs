/*
 * Fires once the travelled distance strictly exceeds the threshold, so reaching exactly the
 * threshold is not enough; Reinitialise makes it false again.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public class TriggerDistanceMin : TriggerDistance
    {
        #region // Propriétés de gestion

        public override bool IsTriggered
        {
            get
            {
                return DistanceParcouru > Distance;
            }
        }
        #endregion

        #region // Constructeur

        public TriggerDistanceMin(ElementPhysique elementIA, float distance)
            : base(elementIA,distance)
        {
        }
        #endregion
        
    }
}
