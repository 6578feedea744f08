/*
 * Particle settings aimed at a target point. They add an optional AngleMaxPourGeneration and an
 * abstract PositionCible for subclasses to supply, and keep the basic per-particle moving action
 * unless a subclass overrides it.
 */
using System;
using ALRIMEX.Library.IA.Actions;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.GenerateursParticules
{
    public abstract class ProprietesParticuleCible : ProprietesParticuleBasic
    {
        public float? AngleMaxPourGeneration { get; set; }

        public abstract Vector2 PositionCible { get; }

        public ProprietesParticuleCible(float? distanceMax, TimeSpan? dureeDeVie, float? angleMaxPourGeneration)
            : base(distanceMax, dureeDeVie)
        {
            this.AngleMaxPourGeneration = angleMaxPourGeneration;
        }
    }
}
