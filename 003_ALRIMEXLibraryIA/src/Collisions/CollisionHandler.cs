/*
 * Holds the named collision shapes of one physical element and tests them against the shapes of
 * other elements. Each test pairs every shape of this element with every shape of the other one
 * and calls IsInCollision on this element's shape, so the shape types decide how the check is
 * done.
 */
namespace ALRIMEX.Library.IA.Collisions
{
    using Microsoft.Xna.Framework;
    using ALRIMEX.Library.Graphisme2D.Elements;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class CollisionHandler
    {
        public ElementPhysique ElementPhysique { get; set; }

        public Dictionary<string, CollisionShape> Shapes { get; set; }

        public CollisionHandler(ElementPhysique elementPhysique, params KeyValuePair<string, CollisionShape>[] shapes)
        {
            if (elementPhysique == null)
            {
                throw new ArgumentNullException("elementPhysique ne peut pas etre null");
            }

            this.ElementPhysique = elementPhysique;

            this.Shapes = new Dictionary<string, CollisionShape>();
            // Shapes are copied into a new dictionary, and a repeated key makes Dictionary.Add
            // throw.
            if (shapes != null && shapes.Count() > 0)
            {
                foreach (var item in shapes)
                {
                    this.Shapes.Add(item.Key, item.Value);
                }
            }
        }

        public List<string> GetCollisions(ElementPhysique element)
        {
            // Null means there was nothing to compare, while an empty list means shapes exist on
            // both sides but none touch.
            if (element == null || element.CollisionHandler.Shapes == null || element.CollisionHandler.Shapes.Count == 0 || this.Shapes == null || this.Shapes.Count == 0)
            {
                return null;
            }

            var result = new List<string>();

            foreach (var shape in this.Shapes)
            {
                foreach (var otherShape in element.CollisionHandler.Shapes.Values)
                {
                    if (shape.Value.IsInCollision(this.ElementPhysique, element, otherShape))
                    {
                        // A key is added once for each other shape it hits, so it can appear
                        // several times in the result.
                        result.Add(shape.Key);
                    }
                }
            }

            return result;
        }

        public Dictionary<ElementPhysique, List<string>> GetCollisions(List<ElementPhysique> elements)
        {
            if (elements == null || elements.Count == 0)
            {
                return null;
            }

            var result = new Dictionary<ElementPhysique, List<string>>();

            foreach (var item in elements)
            {
                var list = this.GetCollisions(item);
                // Only elements with at least one hit are kept, and an element listed twice would
                // make Add throw.
                if (list != null && list.Count > 0)
                {
                    result.Add(item, list);
                }
            }

            return result;
        }
    }
}
