/*
 * Describes how an element may move: a speed that is always present, plus an acceleration and an
 * angular speed that may be absent.
 */
namespace ALRIMEX.Library.IA
{
    using Microsoft.Xna.Framework.Content;

    public class PotentielMouvement
    {
        /// <summary>
        /// Optional content serialization lets content files leave out any of the three values,
        /// which then keep the defaults of a speed of 0 and null for the other two.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public float? Acceleration { get; set; }

        [ContentSerializer(Optional = true)]
        public float Vitesse { get; set; }

        [ContentSerializer(Optional = true)]
        public float? VitesseAngulaire { get; set; }

        public PotentielMouvement()
            : this(0)
        {
        }

        public PotentielMouvement(float vitesse)
            : this(null, vitesse, null)
        {
        }

        /// <summary>
        /// Copies the three values, so the argument must not be null.
        /// </summary>
        public PotentielMouvement(PotentielMouvement potentielMouvement)
            : this(potentielMouvement.Acceleration, potentielMouvement.Vitesse, potentielMouvement.VitesseAngulaire)
        {
        }

        public PotentielMouvement(float? acceleration, float vitesse, float? vitesseAngulaire = null)
        {
            this.Acceleration = acceleration;
            this.Vitesse = vitesse;
            this.VitesseAngulaire = vitesseAngulaire;
        }
    }
}
