/*
 * Holds the settings of an effect: the zone it covers, scale and duration ranges for its elements,
 * how many run at once, and whether they fade. The parameterless constructor chains to a circular
 * zone of radius argument 1.0f.
 */
using System;

namespace ALRIMEX.Library.Graphisme2D.Effets
{
    public class ProprietesEffet
    {
        public ZoneEffet ZoneEffet { get; set; }

        public float ScaleElementMin { get; set; }
        public float ScaleElementMax { get; set; }

        public TimeSpan DureeElementMin { get; set; }
        public TimeSpan DureeElementMax { get; set; }
        public int NombreElementsSimultane { get; set; }

        public bool DoitFade { get; set; }

        public ProprietesEffet() : this(new ZoneEffetCirculaire(1.0f)){}
        /// <summary>
        /// Defaults are fixed scale 1, fading on, every element lasting exactly one second, and one
        /// element at a time.
        /// </summary>
        public ProprietesEffet(ZoneEffet zoneEffet) : this(zoneEffet, 1.0f, 1.0f, true, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1), 1) { }
        public ProprietesEffet(ZoneEffet zoneEffet, float scaleElementMin, float scaleElementMax, bool doitFade, TimeSpan dureeElementMin, TimeSpan dureeElementMax, int nombreElementsSimultane)
        {
            this.ZoneEffet = zoneEffet;
            this.ScaleElementMin = scaleElementMin;
            this.ScaleElementMax = scaleElementMax;

            this.DoitFade = doitFade;

            this.DureeElementMin = dureeElementMin;
            this.DureeElementMax = dureeElementMax;
            this.NombreElementsSimultane = nombreElementsSimultane;
        }
    }
}
