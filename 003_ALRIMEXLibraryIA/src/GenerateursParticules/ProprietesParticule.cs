/*
 * Settings shared by particle kinds: an optional maximum distance and lifetime, plus a factory
 * method that gives each particle the moving action that drives it, from its generator and the
 * particle itself.
 */
using System;
using ALRIMEX.Library.IA.Actions;

namespace ALRIMEX.Library.IA.GenerateursParticules
{
    public abstract class ProprietesParticule
    {
        public float? DistanceMax { get; set; }

        public TimeSpan? DureeDeVie { get; set; }

        public ProprietesParticule(float? distanceMax, TimeSpan? dureeDeVie)
        {
            this.DistanceMax = distanceMax;
            this.DureeDeVie = dureeDeVie;
        }

        public abstract MovingAction GetMovingAction(GenerateurParticules generateurParticules, Particule particule);
    }
}
