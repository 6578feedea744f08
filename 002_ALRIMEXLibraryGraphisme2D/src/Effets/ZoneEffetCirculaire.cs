/*
 * Circular effect zone of radius Rayon: it keeps elements by the distance of their PositionCentre
 * from a given centre and draws random offsets.
 */
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D.Elements;
using System;
using System.Collections.Generic;

namespace ALRIMEX.Library.Graphisme2D.Effets
{
    public class ZoneEffetCirculaire : ZoneEffet
    {
        public float Rayon { get; set; }
        public ZoneEffetCirculaire(float rayon)
        {
            Rayon = rayon;
        }

        public override List<Element2D> GetElementsInZone(Vector2 centreZone, List<Element2D> elements)
        {
            // Returns null, not an empty list, when the input is null or empty; a non-empty input
            // with no element in range gives an empty list.
            List<Element2D> result = null;
            if (elements != null && elements.Count > 0)
            {
                result = new List<Element2D>();
                foreach (Element2D element in elements)
                {
                    // The test is inclusive, so an element exactly Rayon away is kept.
                    if (Vector2.Distance(centreZone, element.PositionCentre) <= this.Rayon)
                    {
                        result.Add(element);
                    }
                }
            }
            return result;
        }

        public override Vector2 GetRandomPositionInZone(Random random)
        {
            // Each coordinate is uniform in [-Rayon, Rayon), so the point lies in the square
            // around the origin and can fall outside the circle near its corners; no centre is
            // added.
            float x = ((float)(random.NextDouble() * 2.0 - 1.0)) * Rayon;
            float y = ((float)(random.NextDouble() * 2.0 - 1.0)) * Rayon;
            return new Vector2(x, y);
        }
    }
}
