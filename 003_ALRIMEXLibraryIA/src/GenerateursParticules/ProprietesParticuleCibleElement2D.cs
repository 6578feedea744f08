/*
 * Aims particles at a 2D element: the target position is the element's centre, or zero without
 * one. Each particle's moving action either follows the element, heads straight toward where it
 * stands when the action is built, or keeps the particle's own direction when no element is set.
 */
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA.Actions;
using System;

namespace ALRIMEX.Library.IA.GenerateursParticules
{
    public class ProprietesParticuleCibleElement2D : ProprietesParticuleCible
    {
        #region Proprietes

        public Element2D Cible { get; set; }

        public bool FollowCible { get; set; }

        public override Vector2 PositionCible
        {
            get
            {
                if (Cible != null)
                    return Cible.PositionCentre;

                return Vector2.Zero;
            }
        }

        #endregion

        #region Constructeurs

        public ProprietesParticuleCibleElement2D(float? distanceMax, TimeSpan? dureeDeVie = null, float? angleMaxPourGeneration = null, Element2D cible = null, bool followCible = true)
            : base(distanceMax, dureeDeVie, angleMaxPourGeneration)
        {
            Cible = cible;

            FollowCible = followCible;
        }

        #endregion

        #region Methodes

        public override MovingAction GetMovingAction(GenerateurParticules generateurParticules, Particule particule)
        {
            if (Cible != null)
            {
                if (FollowCible)
                {
                    // The element itself is passed rather than its position, so the action can
                    // track it while it moves.
                    return new MovingActionPositionElement(Cible, false, null, particule.MovingBehavior, null);
                }
                else
                {
                    // This is the vector from target to generator, negated below. For example,
                    // generator (10,0) and target (0,0) give (10,0), normalized (1,0), sent as
                    // (-1,0) toward the target.
                    float x = generateurParticules.PositionCentre.X - PositionCible.X;
                    float y = generateurParticules.PositionCentre.Y - PositionCible.Y;
                    Vector2 direction = new Vector2(x, y);

                    direction.Normalize();

                    return new MovingActionDirection(-direction, particule.MovingBehavior, null);
                }
            }

            // Without a target, the particle keeps its own direction.
            return new MovingActionDirection(particule.Direction, particule.MovingBehavior, null);
        }

        #endregion
    }
}
