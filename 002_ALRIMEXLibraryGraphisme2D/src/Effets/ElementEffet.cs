/*
 * An element that asks for its removal once flagged or once DureeExistance exceeds Duree; setting
 * MustRemove to false cannot undo an expired duration.
 */
using ALRIMEX.Library.Graphisme2D.Elements;
using System;

namespace ALRIMEX.Library.Graphisme2D.Effets
{
    public class ElementEffet: Element2D
    {
        bool mustRemove;
        public TimeSpan Duree { get; set; }
        public bool MustRemove { get { return this.mustRemove | this.DureeExistance > Duree; } set { this.mustRemove = value; } }

        public ElementEffet(TimeSpan duree)
        {
            Duree = duree;
        }
    }
}
