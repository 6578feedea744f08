/*
 * Applies, once per frame, the movement that actions requested for one physical element. Actions
 * write DesiredMouvement and may set PotentielMouvement between calls; Update then turns the
 * element toward the desired direction within the angular speed limit, accelerates or brakes its
 * speed, and finally resets both objects. So actions must run before each Update, and an element
 * no action drives in a frame slows to a stop.
 */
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

                // A -1 field means no limit was set for this frame; Update then copies the
                // element's own value in.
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
                // Turning happens only when the direction differs; without an angular speed limit
                // the element snaps to the desired direction at once.
                if (ElementPhysique.Direction != DesiredMouvement.Direction.Value)
                {
                    if (PotentielMouvement.VitesseAngulaire != null)
                    {

                        float angleBut = (float)Math.Atan2(DesiredMouvement.Direction.Value.Y, DesiredMouvement.Direction.Value.X);
                        float angleActuel = (float)Math.Atan2(ElementPhysique.Direction.Y, ElementPhysique.Direction.X);

                        if (angleBut != angleActuel)
                        {
                            // WrapAngle keeps the difference within minus pi to pi so the element
                            // turns the short way round.
                            float differenceAngle = MathHelper.WrapAngle(angleBut - angleActuel);

                            // Example: VitesseAngulaire 180 degrees per second at 60 frames per
                            // second allows 3 degrees, about 0.0524 radians, per frame, so turning
                            // from angle 0 toward 90 degrees gives (0.9986, 0.0523) after
                            // rounding.
                            float vitesseRotationFrame = MathHelper.ToRadians(PotentielMouvement.VitesseAngulaire.Value * (float)gameTime.ElapsedGameTime.TotalSeconds);

                            differenceAngle = MathHelper.Clamp(differenceAngle, -vitesseRotationFrame, vitesseRotationFrame);

                            float angleNouveau = MathHelper.WrapAngle(angleActuel + differenceAngle);

                            double x = Math.Cos(angleNouveau);
                            // Rounding to four decimals makes values such as cos(pi/2) land on
                            // exact 0, so an axis-aligned target can compare equal and turning
                            // stops.
                            x = Math.Round(x, 4);

                            double y = Math.Sin(angleNouveau);
                            y = Math.Round(y, 4);

                            ElementPhysique.Direction = new Vector2((float)x, (float)y);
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
                            // Example: speed 0, target 100, acceleration 200 per second and a 0.5
                            // second frame give 100, clamped so it never overshoots the target.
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
                // No desired direction this frame: the element brakes toward 0 at the acceleration
                // rate, or stops at once when there is no acceleration.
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


            // Fresh objects each frame mean a request lasts one Update only.
            PotentielMouvement = new PotentielMouvement(-1, -1, -1);
            DesiredMouvement = new Mouvement();
        }
    }
}
