/*
 * Stays triggered while the travelled distance is strictly below the limit; with a limit of 50 it
 * turns off once the sum reaches 50.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    public class TriggerDistanceMax : TriggerDistance
    {
        #region // Propriétés de gestion

        public override bool IsTriggered
        {
            get
            {
                return DistanceParcouru < Distance;
            }
        }
        #endregion

        #region // Constructeur

        public TriggerDistanceMax(ElementPhysique elementIA, float distance)
            : base(elementIA, distance)
        {
        }
        #endregion
    }
}
