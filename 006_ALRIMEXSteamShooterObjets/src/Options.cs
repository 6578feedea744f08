/*
 * Stores the volume levels for sound effects and music, saved through the storage library under
 * the name "Options". Parameterless construction sets both to zero.
 */
using ALRIMEX.Library.GamePlay.Storage;

namespace ALRIMEX.SteamShooter.Objets
{
    [Savable("Options", false)]
    public class Options
    {
        public float VolumeEffets { get; set; }
        public float VolumeMusique { get; set; }

        public Options(): this(0, 0) { }

        public Options(float volumeEffets, float volumeMusique)
        {
            VolumeEffets = volumeEffets;
            VolumeMusique = volumeMusique;
        }
    }
}
