/*
 * Groups two ElementPhysique objects with, for each, a list of collision shape name strings, all
 * held in private properties.
 */
using System.Collections.Generic;

namespace ALRIMEX.Library.IA.Collisions
{
    public class Collision
    {
        #region // Propriétés

        private ElementPhysique Element1 { get; set; }
        
        private List<string> CollisionsShapes1 { get; set; }

        private ElementPhysique Element2 { get; set; }

        private List<string> CollisionsShapes2 { get; set; }
        #endregion

        #region // Constructeurs

        public Collision()
        {
        }

        #endregion
    }
}
