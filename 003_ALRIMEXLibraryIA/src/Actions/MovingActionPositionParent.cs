/*
 * Moves the controlled element to a point fixed relative to its parent: the parent's position plus
 * DeltaOrigin plus half the sprite size of the element's default graphic component, if it has one.
 * The point is computed in the constructor and again on every Execute, so it follows a moving
 * parent, and the auto-stop trigger is rebuilt for the new point each time.
 */
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Triggers;

namespace ALRIMEX.Library.IA.Actions
{
    public class MovingActionPositionParent : MovingActionPosition
    {
        #region // Propriétés

        protected virtual Vector2 DeltaOrigin { get; set; }

        protected float? AutoStopTriggerDistance { get; set; }

        protected Vector2? CentreElementGraphique { get; set; }

        #endregion

        #region // Constructeur

        public MovingActionPositionParent(Vector2 deltaOrigin, bool slowBeforePosition, float? autoStopTriggerDistance, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : this(deltaOrigin, slowBeforePosition, autoStopTriggerDistance, 0, movingBehavior, potentielMouvement, triggers)
        {

        }

        public MovingActionPositionParent(Vector2 deltaOrigin, bool slowBeforePosition, float? autoStopTriggerDistance, int actionOrder, MovingBehavior movingBehavior, PotentielMouvement potentielMouvement, params Trigger[] triggers)
            : base(deltaOrigin, slowBeforePosition, null, actionOrder, movingBehavior, potentielMouvement, triggers)
        {
            if (movingBehavior.ElementPhysique.ContainsComposant(Element2DGraphique.NomDefault))
            {
                // Example: a 32 by 32 sprite gives (16,16), so with the parent at (100,50) and
                // DeltaOrigin (10,0) the target is (126,66).
                CentreElementGraphique = movingBehavior.ElementPhysique.GetFirstOrDefaultComposant<Element2DGraphique>(Element2DGraphique.NomDefault).Texture.TaileSprite / 2f;
            }

            if (CentreElementGraphique == null)
            {
                CentreElementGraphique = Vector2.Zero;
            }

            // DeltaOrigin is assigned first, so the target and the auto-stop trigger below use it.
            DeltaOrigin = deltaOrigin;
            // Construction reads the parent's position directly, so the element needs a parent by
            // then, while Execute tolerates a missing one.
            Position = Behavior.ElementPhysique.Parent.Position + DeltaOrigin + CentreElementGraphique.Value;
            AutoStopTriggerDistance = autoStopTriggerDistance;

            if (autoStopTriggerDistance != null && movingBehavior != null)
            {
                Triggers.Add(new TriggerNegation(new TriggerPosition(movingBehavior.ElementPhysique, Position, autoStopTriggerDistance.Value)));
            }
        }
        #endregion

        #region // Methodes

        public override void Execute(GameTime gameTime)
        {
            if (Behavior != null && Behavior.ElementPhysique.Parent != null)
            {
                Position = Behavior.ElementPhysique.Parent.Position + DeltaOrigin + CentreElementGraphique.Value;

                if (AutoStopTriggerDistance != null)
                {
                    // The auto-stop trigger is taken to be the last entry in Triggers; a trigger
                    // appended after construction would be replaced here instead.
                    Triggers[Triggers.Count - 1] = new TriggerNegation(new TriggerPosition(Behavior.ElementPhysique, Position, AutoStopTriggerDistance.Value));
                }
            }

            base.Execute(gameTime);
        }

        #endregion
    }
}
