/*
 * Runs a list of child actions one after another while the script's own triggers hold. Each Update
 * refreshes the script's triggers, then drives only the child at CurrentIndex. When that child
 * reports it is no longer triggered, its triggers are reset and the index moves on, wrapping to
 * zero after the last child. The next child is updated in the same frame as the switch.
 * ReinitialiseTriggers resets the index and every child before the script's own triggers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.IA.Triggers;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Actions
{
    public class ActionScript : TriggeredAction
    {
        #region // Propriétés

        protected List<TriggeredAction> Actions { get; set; }

        protected int CurrentIndex { get; set; }

        /// <summary>
        /// Reports the type name of the current child rather than the instance, and null when the
        /// list is empty or the index is past its end.
        /// </summary>
        public string CurrentAction
        {
            get
            {
                if (Actions != null && Actions.Count > CurrentIndex)
                {
                    return Actions[CurrentIndex].GetType().Name;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// An empty script is never triggered, since CurrentAction is then null.
        /// </summary>
        public override bool IsTriggered
        {
            get
            {
                return base.IsTriggered && CurrentAction != null;
            }
        }
        #endregion

        #region // Constructeur

        public ActionScript(params TriggeredAction[] actions)
            : this(false, actions)
        {
        }

        public ActionScript(bool autoReinitialiseTriggers, params TriggeredAction[] actions)
            : this(autoReinitialiseTriggers, 0, actions)
        {
        }

        /// <summary>
        /// The params array is copied into a new list, so later AddAction calls do not touch the
        /// caller's array; an empty or null array gives an empty list.
        /// </summary>
        public ActionScript(bool autoReinitialiseTriggers, int actionOrder, params TriggeredAction[] actions)
            : base(actionOrder, null)
        {
            // Compteur action
            CurrentIndex = 0;

            if (actions != null && actions.Count() > 0)
            {
                Actions = actions.ToList();
            }
            else
            {
                Actions = new List<TriggeredAction>();
            }

            AutoReinitialiseTriggers = autoReinitialiseTriggers;
        }
        #endregion

        #region // Propriétés de gestion

        /// <summary>
        /// Only rewinds to the first child; the children's triggers are left as they are.
        /// </summary>
        public override void Execute(GameTime gameTime)
        {
            CurrentIndex = 0;
        }

        public override void Update(GameTime gameTime)
        {
            if (Triggers != null && Triggers.Count > 0)
            {
                Triggers.ForEach(t => t.Update(gameTime));
            }

            if (IsTriggered && Actions != null)
            {
                if (Actions.Count > 0)
                {
                    if (CurrentIndex < Actions.Count)
                    {
                        // Example with three children: at index 2 the last child finishes, the
                        // index becomes 3 and wraps to 0, and child 0 gets its first Update in
                        // this same frame.
                        TriggeredAction currentAction = Actions[CurrentIndex];
                        
                        // Action terminée
                        if (!currentAction.IsTriggered)
                        {
                            // On reinitialise les triggers de l'action courante
                            currentAction.ReinitialiseTriggers();

                            // On Passe a l'action suivante
                            CurrentIndex += 1;

                            // Longueur de l'action script atteinte, on reinitialise le compteur
                            if (CurrentIndex >= Actions.Count)
                            {
                                CurrentIndex = 0;

                                // With AutoReinitialiseTriggers set, a full pass calls the
                                // overridden ReinitialiseTriggers, which also resets every child
                                // and the script's own triggers.
                                if (AutoReinitialiseTriggers)
                                {
                                    ReinitialiseTriggers();
                                }
                            }

                            if (CurrentIndex < Actions.Count)
                            {
                                currentAction = Actions[CurrentIndex];
                            }
                            else
                            {
                                currentAction = null;
                            }
                        }

                        // on a bien une action en cours
                        if (currentAction != null)
                        {
                            currentAction.Update(gameTime);
                        }
                    }
                }
            }
        }

        public void AddAction(TriggeredAction action)
        {
            if (action != null)
            {
                Actions.Add(action);
            }
        }

        public override void ReinitialiseTriggers()
        {
            CurrentIndex = 0;
            Actions.ForEach(a => a.ReinitialiseTriggers());

            base.ReinitialiseTriggers();
        }
        #endregion
    }
}
