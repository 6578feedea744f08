/*
 * Fires while a graphic element shows a given sprite frame; it keeps no state and is evaluated
 * each time IsTriggered is read.
 */
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.Library.IA.Triggers
{
    public class TriggerFrameAnimation : Trigger
    {
        #region // Propriétés

        protected Element2DGraphique Element2DGraphique { get; set; }

        protected int IndexFrame { get; set; }

        #endregion

        #region // Propriétés de gestion

        public override bool IsTriggered
        {
            get
            {
                // Example: with IndexFrame 3 this is true only while frame 3 is shown; the graphic
                // element must be non-null.
                return Element2DGraphique.IndexTextureSpriteCourant == IndexFrame;
            }
        }
        #endregion

        #region // Constructeur

        public TriggerFrameAnimation(Element2DGraphique element2DGraphique, int indexFrame)
        {
            Element2DGraphique = element2DGraphique;
            IndexFrame = indexFrame;
        }
        #endregion
    }
}
