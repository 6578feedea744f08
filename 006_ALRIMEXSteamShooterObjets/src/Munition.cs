using ALRIMEX.Library.IA.GenerateursParticules;

namespace ALRIMEX.SteamShooter.Objets
{
    /// <summary>
    /// Représente une particule tirée par une arme
    /// </summary>
    public class Munition : Particule
    {
        /// <summary>
        /// The damage type carried by the shot, checked against the target's shield type.
        /// </summary>
        public TypeDegat TypeDegat { get; set; }

        public Munition(TypeDegat typeDegat)
        {
            this.TypeDegat = typeDegat;
        }
    }
}
