/*
 * Simplest particle settings. Each particle gets a MovingActionDirection built from the particle's
 * Direction at the time of the call and its MovingBehavior, with null and false for the remaining
 * arguments.
 */
using System;
using ALRIMEX.Library.IA.Actions;

namespace ALRIMEX.Library.IA.GenerateursParticules
{
    public class ProprietesParticuleBasic : ProprietesParticule
    {
        public ProprietesParticuleBasic(float? distanceMax, TimeSpan? dureeDeVie = null)
            : base(distanceMax, dureeDeVie)
        {

        }

        public override MovingAction GetMovingAction(GenerateurParticules generateurParticules, Particule particule)
        {
            return new MovingActionDirection(particule.Direction, particule.MovingBehavior, null, false);
        }
    }
}
