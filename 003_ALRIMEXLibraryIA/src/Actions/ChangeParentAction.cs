/*
 * Reparents an Element2D to a fixed new parent when the action executes. After the caller's
 * triggers, the constructor appends a TriggerManuelSwitch created with true, and Execute calls
 * Declenche on it right after SetParent.
 */
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA.Triggers;
using Microsoft.Xna.Framework;
using System.Linq;

namespace ALRIMEX.Library.IA.Actions
{
    public class ChangeParentAction : TriggeredAction
    {
        #region // Propriétés

        protected Element2D Element2d { get; set; }

        protected Element2D NouveauParent { get; set; }

        #endregion

        #region // Constructeur

        public ChangeParentAction(Element2D element, Element2D nouveauParent, params Trigger[] triggers)
            : this(0, element, nouveauParent, triggers)
        {

        }

        public ChangeParentAction(int actionOrder, Element2D element, Element2D nouveauParent, params Trigger[] triggers)
            : base(actionOrder, triggers)
        {
            Element2d = element;
            NouveauParent = nouveauParent;
            // This switch is added after the user triggers, so Execute below reads it as
            // Triggers.Last().
            Triggers.Add(new TriggerManuelSwitch(true));
        }
        #endregion

        #region // Methodes

        public override void Execute(GameTime gameTime)
        {
            // The cast that follows reads Triggers.Last(), so any trigger appended after
            // construction would sit in that slot and make the cast throw.
            Element2d.SetParent(NouveauParent);
            ((TriggerManuelSwitch)Triggers.Last()).Declenche();
        }
        #endregion
    }
}
