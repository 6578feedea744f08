/*
 * Target settings with a fixed Vector2 target, where PositionCible simply returns Cible.
 */
using System;
using ALRIMEX.Library.IA.Actions;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.GenerateursParticules
{
    public class ProprietesParticuleCibleVector2 : ProprietesParticuleCible
    {
        public Vector2 Cible { get; set; }

        public override Vector2 PositionCible
        {
            get
            {
                return this.Cible;
            }
        }

        public ProprietesParticuleCibleVector2(float? distanceMax, TimeSpan? dureeDeVie, float? angleMaxPourGeneration, Vector2 cible)
            : base(distanceMax, dureeDeVie, angleMaxPourGeneration)
        {
            this.Cible = cible;
        }

        public override MovingAction GetMovingAction(GenerateurParticules generateurParticules, Particule particule)
        {
            // No slowing, no auto-stop trigger and no limits: StopOnPosition is false and
            // PotentielMouvement is null, so the action only adds the direction toward Cible each
            // frame.
            return new MovingActionPosition(this.Cible, false, null, particule.MovingBehavior, null);
        }
    }
}
