using System;
using Microsoft.Xna.Framework;

namespace ALRIMEX.Library.IA.Behaviors
{
    public class MovingBehavior
    {

        #region // Propriétés

        public ElementPhysique ElementPhysique { get; set; }

        public PotentielMouvement PotentielMouvement { get; set; }

        public Mouvement DesiredMouvement { get; set; }
        #endregion

        #region // Constructeur

        public MovingBehavior(ElementPhysique elementPhysique)
        {
            if (elementPhysique != null)
            {
                ElementPhysique = elementPhysique;

                PotentielMouvement = new PotentielMouvement(-1, -1, -1);
                DesiredMouvement = new Mouvement();
            }
            else
            {
                throw new ArgumentNullException("elementPhysique ne peut pas etre null");
            }
        }
        #endregion

        public void Update(GameTime gameTime)
        {
            // A value of -1 means not set by any action this frame, so the element's own
            // capability is used.
            if (PotentielMouvement.Acceleration == -1)
            {
                PotentielMouvement.Acceleration = ElementPhysique.PotentielMouvement.Acceleration;
            }

            if (PotentielMouvement.VitesseAngulaire == -1)
            {
                PotentielMouvement.VitesseAngulaire = ElementPhysique.PotentielMouvement.VitesseAngulaire;
            }

            if (PotentielMouvement.Vitesse == -1)
            {
                PotentielMouvement.Vitesse = ElementPhysique.PotentielMouvement.Vitesse;
            }

            // rotation
            if (DesiredMouvement.Direction != null)
            {
                // The exact vector comparison relies on directions rounded to 4 decimals below so
                // that they can become equal.
                if (ElementPhysique.Direction != DesiredMouvement.Direction.Value)
                {
                    if (PotentielMouvement.VitesseAngulaire != null)
                    {

                        float AngleBut = (float)Math.Atan2((double)DesiredMouvement.Direction.Value.Y, (double)DesiredMouvement.Direction.Value.X);
                        float AngleActuel = (float)Math.Atan2((double)ElementPhysique.Direction.Y, (double)ElementPhysique.Direction.X);

                        if (AngleBut != AngleActuel)
                        {
                            // WrapAngle keeps the turn on the shortest side, e.g. from 170° to
                            // -170° it turns by +20°, not -340°.
                            float DifferenceAngle = MathHelper.WrapAngle(AngleBut - AngleActuel);

                            // The angular speed is in degrees per second, e.g. 90 at 0.5 s gives
                            // 45° for this frame.
                            float Vrai_Vitesse_rotation = MathHelper.ToRadians(PotentielMouvement.VitesseAngulaire.Value * (float)gameTime.ElapsedGameTime.TotalSeconds);

                            DifferenceAngle = MathHelper.Clamp(DifferenceAngle, -Vrai_Vitesse_rotation, Vrai_Vitesse_rotation);

                            float Direction = MathHelper.WrapAngle(AngleActuel + DifferenceAngle);

                            double xx = Math.Cos(Direction);
                            // Rounding to 4 decimals lets cos and sin hit exact values such as 0
                            // or 1 once the target is reached.
                            xx = Math.Round(xx, 4);

                            double yy = Math.Sin(Direction);
                            yy = Math.Round(yy, 4);

                            Vector2 VectorDirection = new Vector2((float)xx, (float)yy);

                            ElementPhysique.Direction = VectorDirection;
                        }
                    }
                    else
                    {
                        ElementPhysique.Direction = DesiredMouvement.Direction.Value;
                    }
                }

                if (ElementPhysique.Vitesse != PotentielMouvement.Vitesse)
                {
                    if (PotentielMouvement.Acceleration != null)
                    {
                        if (ElementPhysique.Vitesse < PotentielMouvement.Vitesse)
                        {
                            // Accelerate up to the target speed without overshooting it.
                            ElementPhysique.Vitesse = MathHelper.Clamp((float)(ElementPhysique.Vitesse + PotentielMouvement.Acceleration.Value * gameTime.ElapsedGameTime.TotalSeconds), 0, PotentielMouvement.Vitesse);
                        }
                        else if (ElementPhysique.Vitesse > PotentielMouvement.Vitesse)
                        {
                            // Clamping with the current speed as the upper bound only allows a
                            // decrease, with the target speed as the floor.
                            ElementPhysique.Vitesse = MathHelper.Clamp((float)(ElementPhysique.Vitesse - PotentielMouvement.Acceleration.Value * gameTime.ElapsedGameTime.TotalSeconds), PotentielMouvement.Vitesse, ElementPhysique.Vitesse);
                        }
                    }
                    else
                    {
                        ElementPhysique.Vitesse = PotentielMouvement.Vitesse;
                    }
                }
            }
            else
            {
                // With no desired direction this frame, the element brakes toward zero.
                if(ElementPhysique.Vitesse != 0)
                {
                    if (PotentielMouvement.Acceleration != null)
                    {
                        ElementPhysique.Vitesse = MathHelper.Clamp((float)(ElementPhysique.Vitesse - PotentielMouvement.Acceleration.Value * gameTime.ElapsedGameTime.TotalSeconds), 0, ElementPhysique.Vitesse);
                    }
                    else
                    {
                        ElementPhysique.Vitesse = 0;
                    }
                }
            }


            // Both requests are reset every frame, so actions must submit them again before each
            // Update.
            PotentielMouvement = new PotentielMouvement(-1, -1, -1);
            DesiredMouvement = new Mouvement();
        }
    }
}
