/*
 * Physical element driven by named actions. On each Update while active, it runs every action's
 * Update in ascending ActionOrder before the ElementPhysique update. Actions therefore write the
 * desired direction and limits into the MovingBehavior before that behavior is updated and the
 * element is moved.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.Graphisme2D.Elements;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.Base;

namespace ALRIMEX.Library.IA
{
    public class ElementIA : ElementPhysique
    {
        /// <summary>
        /// Excluded from content serialization; the keys name the actions.
        /// </summary>
        [ContentSerializerIgnore()]
        public Dictionary<string, TriggeredAction> Actions { get; set; }

        public bool IsInAction
        {
            get
            {
                if (this.Actions != null)
                {
                    // True when any action is currently triggered, including actions that have no
                    // triggers.
                    return this.Actions.Values.Any(t => t.IsTriggered);
                }

                return false;
            }
        }

        public ElementIA()
            :base()
        {
            this.Actions = new Dictionary<string, TriggeredAction>();
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            if (this.IsActive)
            {
                if (this.Actions != null)
                {
                    // Snapshot sorted by ActionOrder. OrderBy is stable, so equal orders keep the
                    // dictionary's enumeration order, and because the loop runs over a copy,
                    // actions can change the dictionary during it.
                    List<TriggeredAction> actions = this.Actions.Values.OrderBy(a => a.ActionOrder).ToList();

                    foreach (TriggeredAction action in actions)
                    {
                        action.Update(gameTime);
                    }
                }

                base.Update(gameTime, multiplicateurVitesse);
            }
        }
    }
}
