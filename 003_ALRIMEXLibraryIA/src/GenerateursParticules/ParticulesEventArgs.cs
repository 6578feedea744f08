/*
 * Carries the particles of one creation or removal to event handlers, and Particules is never null
 * after construction.
 */
namespace ALRIMEX.Library.IA.GenerateursParticules
{
    using System;
    using System.Collections.Generic;

    public class ParticulesEventArgs : EventArgs
    {
        public List<Particule> Particules { get; set; }

        public ParticulesEventArgs(Particule particule)
        {
            this.Particules = new List<Particule>();
            if (particule != null)
            {
                this.Particules.Add(particule);
            }
        }

        public ParticulesEventArgs(List<Particule> particules)
        {
            // The given list is kept by reference, not copied, and a null list becomes an empty
            // one.
            this.Particules = particules;
            if (this.Particules == null)
            {
                this.Particules = new List<Particule>();
            }
        }
    }
}
