/*
 * Gates an AI trigger on the horizontal position of a physics element: the constructor stores the
 * element and two optional bounds once, and IsTriggered reads the element's current Position.X on
 * every call, so the result follows the element as it moves.
 */
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Triggers
{
    /// <summary>
    /// True while the element's X lies within the optional bounds, both inclusive; a null bound is
    /// ignored and a null element gives false.
    /// </summary>
    public class TriggerLimiteX : Trigger
    {
        #region // Propriétés

        protected ElementPhysique ElementIA { get; set; }

        protected float? LimiteMin { get; set; }
        protected float? LimiteMax { get; set; }
        #endregion

        #region // Propriétés de gestion

        public override bool IsTriggered
        {
            get
            {
                if (ElementIA != null)
                {
                    if (LimiteMin != null)
                    {
                        // The strict less-than keeps the bound itself inside: with LimiteMin 10, X
                        // = 10 passes and X = 9.9 fails.
                        if (ElementIA.Position.X < LimiteMin.Value)
                        {
                            return false;
                        }
                    }

                    if (LimiteMax != null)
                    {
                        // If LimiteMin is greater than LimiteMax, no X can pass both checks, so
                        // the trigger stays false.
                        if (ElementIA.Position.X > LimiteMax.Value)
                        {
                            return false;
                        }
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        #region // Constructeur

        public TriggerLimiteX(ElementPhysique elementIA, float? limiteMin, float? limiteMax)
        {
            this.ElementIA = elementIA;
            LimiteMin = limiteMin;
            LimiteMax = limiteMax;
        }

        #endregion
    }
}
