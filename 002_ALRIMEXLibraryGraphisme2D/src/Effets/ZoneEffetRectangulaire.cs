/*
 * Models an axis-aligned rectangle of width Largeur and height Hauteur, centred on a given point.
 * It picks random offsets inside the rectangle and selects the elements whose centre falls within
 * it.
 */
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D.Elements;
using System;
using System.Collections.Generic;

namespace ALRIMEX.Library.Graphisme2D.Effets
{
    public class ZoneEffetRectangulaire: ZoneEffet
    {
        #region Proprietes

        /// <summary>
        /// Sizes are not checked; with a negative size no element can satisfy the test in
        /// GetElementsInZone.
        /// </summary>
        public float Largeur {get; set;}
        public float Hauteur { get; set; }

        #endregion

        #region Constructeurs
        public ZoneEffetRectangulaire(float largeur, float hauteur)
            : base()
        {
            Largeur = largeur;
            Hauteur = hauteur;
        }
        #endregion

        #region Methodes
        public override List<Element2D> GetElementsInZone(Vector2 centreZone, List<Element2D> elements)
        {
            // A null or empty input gives null rather than an empty list, while a non-empty input
            // with no matches gives an empty list.
            List<Element2D> result = null;
            if (elements != null && elements.Count > 0)
            {
                result = new List<Element2D>();
                foreach (Element2D element in elements)
                {
                    // The zone is centred on centreZone; elements exactly on an edge count as inside.
                    Vector2 ecart = element.PositionCentre - centreZone;
                    if (Math.Abs(ecart.X) <= this.Largeur / 2 && Math.Abs(ecart.Y) <= this.Hauteur / 2)
                    {
                        result.Add(element);
                    }
                }
            }
            return result;
        }

        public override Vector2 GetRandomPositionInZone(Random random)
        {
            // The point is relative to the centre.
            float x = ((float)(random.NextDouble() - 0.5)) * Largeur;
            // NextDouble lies in [0, 1), so subtracting 0.5 and scaling gives [-H/2, H/2), e.g.
            // Hauteur 100 gives y in [-50, 50).
            float y = ((float)(random.NextDouble() - 0.5)) * Hauteur;
            return new Vector2(x, y);
        }
        #endregion
    }
}
