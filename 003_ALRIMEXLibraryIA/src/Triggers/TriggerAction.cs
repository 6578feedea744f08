/*
 * Fires exactly while a linked triggered action reports IsTriggered, so one action's state can
 * gate another; with no action it never fires.
 */
namespace ALRIMEX.Library.IA.Triggers
{
    using ALRIMEX.Library.IA.Actions;

    public class TriggerAction : Trigger
    {
        public TriggeredAction Action { get; set; }

        public override bool IsTriggered
        {
            get
            {
                return this.Action != null && this.Action.IsTriggered;
            }
        }

        public TriggerAction(TriggeredAction action)
        {
            this.Action = action;
        }
    }
}
