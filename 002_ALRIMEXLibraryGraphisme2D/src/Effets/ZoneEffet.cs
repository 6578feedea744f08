/*
 * Abstract effect zone: subclasses select the elements lying inside it around a given centre and
 * draw random positions within it.
 */
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D.Elements;
using System;
using System.Collections.Generic;

namespace ALRIMEX.Library.Graphisme2D.Effets
{
    public abstract class ZoneEffet
    {
        public abstract List<Element2D> GetElementsInZone(Vector2 centreZone, List<Element2D> elements);
        public abstract Vector2 GetRandomPositionInZone(Random random);
    }
}
