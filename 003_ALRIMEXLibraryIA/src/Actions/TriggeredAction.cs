/*
 * Base for actions that run only when a set of triggers agree. Update advances every trigger, then
 * calls Execute if all are triggered or if there are none. It can reset the triggers right
 * afterwards, which turns repeating triggers such as countdowns into a fire-then-wait cycle.
 * ActionOrder lets an owner such as ElementIA run its actions in a fixed order.
 */
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.IA.Triggers;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Actions
{
    public abstract class TriggeredAction
    {
        public abstract void Execute(GameTime gameTime);
        
        public int ActionOrder { get; set; }

        /// <summary>
        /// Public and settable to null, hence the null checks below; the constructor always starts
        /// with a list.
        /// </summary>
        public List<Trigger> Triggers { get; set; }

        /// <summary>
        /// True si aucun trigger, sinon true si tous les triggers sont passés à true
        /// </summary>
        public virtual bool IsTriggered 
        {
            get
            {
                if (this.Triggers == null || this.Triggers.Count == 0)
                {
                    return true;
                }

                return this.Triggers.All(t => t.IsTriggered);
            } 
        }

        /// <summary>
        /// When true, triggers are reset after each Execute, so a TriggerManuelSwitch fires once
        /// per toggle and a countdown restarts.
        /// </summary>
        public bool AutoReinitialiseTriggers { get; set; }

        public TriggeredAction(params Trigger[] triggers) : this(0, triggers)
        {

        }

        public TriggeredAction(int actionOrder, params Trigger[] triggers)
        {
            this.ActionOrder = actionOrder;

            if (triggers != null && triggers.Length > 0)
            {
                // Copied into a list so that triggers can be added after construction, as
                // MovingActionPosition does.
                this.Triggers = triggers.ToList();
            }
            else
            {
                this.Triggers = new List<Trigger>();
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            if (this.Triggers != null && this.Triggers.Count > 0)
            {
                // Triggers are updated before IsTriggered is read, so a countdown that crosses
                // below zero this frame fires this frame.
                this.Triggers.ForEach(t => t.Update(gameTime));
            }

            if (this.IsTriggered)
            {
                this.Execute(gameTime);

                if (this.AutoReinitialiseTriggers)
                {
                    this.ReinitialiseTriggers();
                }
            }
        }

        public virtual void ReinitialiseTriggers()
        {
            if (this.Triggers != null && this.Triggers.Count > 0)
            {
                this.Triggers.ForEach(t => t.Reinitialise());
            }
        }

        /// <summary>
        /// Returns the triggers that are currently true, in list order. The list is empty, never
        /// null, when none are true.
        /// </summary>
        public List<Trigger> GetTriggeredTrigger()
        {
            List<Trigger> res = new List<Trigger>();

            if (this.Triggers != null && this.Triggers.Count > 0)
            {
                foreach (Trigger t in this.Triggers)
                {
                    if (t.IsTriggered)
                    {
                        res.Add(t);
                    }
                }
            }

            return res;
        }
    }
}
