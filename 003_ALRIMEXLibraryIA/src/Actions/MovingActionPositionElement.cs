/*
 * Moves the controlled element toward another element's centre, following it as it moves. The base
 * is built with the target's centre at construction time, and each Execute overwrites Position
 * with the target's current PositionCentre before the base steering runs. An optional auto-stop
 * trigger is added here rather than in the base, which receives null for it.
 */
using Microsoft.Xna.Framework;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Triggers;
using ALRIMEX.Library.Graphisme2D.Elements;
using System;
using System.Collections.Generic;

namespace ALRIMEX.Library.IA.Actions
{
    public class MovingActionPositionElement : MovingActionPosition
    {
        #region Propriétés

        /// <summary>
        /// Element whose centre is the moving target; the constructor rejects null.
        /// </summary>
        protected Element2D ElementCible { get; set; }

        /// <summary>
        /// Stored in a private field; Execute rewrites it on every run.
        /// </summary>
        protected override Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }
	
        #endregion

        #region Variables

        private Vector2 position;

        #endregion

        #region // Constructeur

        public MovingActionPositionElement(Element2D elementCible, bool slowBeforePosition, float? autoStopTriggerDistance, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : this(elementCible, slowBeforePosition, autoStopTriggerDistance, 0, movingBehavior, potentielMouvement, triggers)
        {
            
        }

        public MovingActionPositionElement(Element2D elementCible, bool slowBeforePosition, float? autoStopTriggerDistance, int actionOrder, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : base(elementCible.PositionCentre, slowBeforePosition, null, actionOrder, movingBehavior, potentielMouvement, triggers)
        {
            if (elementCible == null)
            {
                throw new ArgumentNullException("elementCible ne peut pas etre null");
            }
            else
            {
                ElementCible = elementCible;
            }   
            // The auto-stop follows the target: the action runs until the element is within
            // autoStopTriggerDistance of it.
            if (autoStopTriggerDistance != null && movingBehavior != null)
            {
                Triggers.Add(new TriggerNegation(new TriggerPositionElement(movingBehavior.ElementPhysique, autoStopTriggerDistance.Value, false, new List<Element2D> { elementCible })));
            }
        }
        #endregion

        #region // Methodes

        public override void Execute(GameTime gameTime)
        {
            // Read fresh each run, so a moving target is tracked; the value taken in the
            // constructor only serves until the first Execute.
            Position = ElementCible.PositionCentre;

            base.Execute(gameTime);
        }

        #endregion
    }
}
