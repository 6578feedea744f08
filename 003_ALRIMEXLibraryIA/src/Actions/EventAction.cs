/*
 * Turns a triggered action into a .NET event: each Execute raises Triggered with an
 * ActionEventArgs carrying the name given at construction, letting outside code react without
 * subclassing.
 */
using System;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.IA.Triggers;

namespace ALRIMEX.Library.IA.Actions
{
    /// <summary>
    /// Action qui expose un evenement quand elle est executee
    /// </summary>
    public class EventAction : TriggeredAction
    {
        #region // Propriétés

        public event EventHandler<ActionEventArgs> Triggered;
        protected void OnTriggered(ActionEventArgs e)
        {
            // With no subscribers the event field is null, so executing does nothing.
            if (Triggered != null)
            {
                Triggered(this, e);
            }
        }

        protected string Name { get; set; }
        #endregion

        #region // Constructeur

        public EventAction(string name, params Trigger[] triggers)
            : this(name, 0, triggers)
        {
        }

        public EventAction(string name, int actionOrder, params Trigger[] triggers)
            : base(actionOrder, triggers)
        {
            Name = name;
        }
        #endregion

        #region // Propriétés de gestion

        public override void Execute(GameTime gameTime)
        {
            // A new argument object is created for each execution.
            OnTriggered(new ActionEventArgs(Name));
        }
        #endregion
    }
}
