/*
 * The player's flying object, with two weapon slots, a current damage type, two shields, a death
 * overlay and a timed speech bubble. Each weapon setter adds a "Manuel" trigger. Tir and
 * SwitchArme also read a "Temporel" countdown trigger that these setters do not add. Update shows
 * the "Dead" overlay while either incapacity timer is positive and counts down the bubble before
 * calling the base update. The weapon sprite is chosen by a name built as "Arme" + slot number +
 * damage type.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.Triggers;

namespace ALRIMEX.SteamShooter.Objets
{
    public class Joueur : ObjetVolant
    {
        public Arme Arme1
        {
            get { return GetFirstOrDefaultComposant<Arme>("Arme1"); }
            set
            {
                AddOrUpdateComposant("Arme1", value, new Vector2(44, 36), -0.001f);
                // The trigger is added to the weapon read back through the getter, i.e. the
                // composant just stored under "Arme1".
                Arme1.Triggers.Add("Manuel", new TriggerManuel());
            }
        }

        public Arme Arme2
        {
            get { return GetFirstOrDefaultComposant<Arme>("Arme2"); }
            set
            {
                AddOrUpdateComposant("Arme2", value, new Vector2(44, 36), -0.001f);
                Arme2.Triggers.Add("Manuel", new TriggerManuel());
            }
        }

        public Element2DGraphique ElementGraphiqueArme
        {
            get { return GetFirstOrDefaultComposant<Element2DGraphique>("ElementGraphiqueArme"); }
            set
            {
                // The origin (44, 36) set below matches the offset the weapon composants are
                // placed at.
                AddOrUpdateComposant("ElementGraphiqueArme", value, new Vector2(0, 0), -0.002f);
                ElementGraphiqueArme.SpriteEffects = SpriteEffects.FlipHorizontally;
                ElementGraphiqueArme.Origin = new Vector2(44, 36);
            }
        }

        public Bouclier BouclierBalle
        {
            get { return GetFirstOrDefaultComposant<Bouclier>("BouclierBalle"); }
            set { AddOrUpdateComposant("BouclierBalle", value, new Vector2(-50, -60), -0.004f, false); }
        }

        public Bouclier BouclierEnergie
        {
            get { return GetFirstOrDefaultComposant<Bouclier>("BouclierEnergie"); }
            set { AddOrUpdateComposant("BouclierEnergie", value, new Vector2(-50, -60), -0.003f, false); }
        }

        public TypeDegat TypeDegatsCourant { get; set; }

        protected int NumeroArmeCourante { get; set; }

        public Arme ArmeCourante
        {
            // Any number other than 1 selects Arme2.
            get { return NumeroArmeCourante == 1 ? Arme1 : Arme2; }
        }

        public TimeSpan TempsIncapaciteRestante { get; set; }

        public TimeSpan TempsSuperIncapaciteRestante { get; set; }

        public Element2DGraphique ElementGraphiqueBulle
        {
            get { return GetFirstOrDefaultComposant<Element2DGraphique>("ElementGraphiqueBulle"); }
            set { AddOrUpdateComposant("ElementGraphiqueBulle", value, new Vector2(-130, -130), -0.003f); }
        }

        protected TimeSpan TempsAffichageRestant { get; set; }

        /// <summary>
        /// The bubble counts as shown only while display time remains.
        /// </summary>
        public bool IsBulleTellyActive { get { return TempsAffichageRestant > TimeSpan.Zero; } }

        public Joueur(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie)
            : base(texture, textureBarreDeVie, vie)
        {
            Profondeur = 0.65f;

            TypeDegatsCourant = TypeDegat.Balle;
            NumeroArmeCourante = 1;

            ElementGraphique.SpriteEffects = SpriteEffects.FlipHorizontally;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            // The overlay is optional. It is switched on when either incapacity timer is positive
            // and off only once both have reached zero. Those timers are not decremented in this
            // class.
            var elementMort = GetFirstOrDefaultComposant<Element2DGraphique>("Dead");
            if (elementMort != null)
            {
                if (!elementMort.IsActive)
                {
                    if (TempsIncapaciteRestante > TimeSpan.Zero || TempsSuperIncapaciteRestante > TimeSpan.Zero)
                    {
                        elementMort.IsActive = true;
                    }
                }
                else
                {
                    if (TempsIncapaciteRestante <= TimeSpan.Zero && TempsSuperIncapaciteRestante <= TimeSpan.Zero)
                    {
                        elementMort.IsActive = false;
                    }
                }
            }

            // When the countdown reaches zero, SetBulleTelly(null) zeroes the timer and hides the
            // bubble.
            if (TempsAffichageRestant > TimeSpan.Zero)
            {
                TempsAffichageRestant -= gameTime.ElapsedGameTime;
                if (TempsAffichageRestant <= TimeSpan.Zero)
                {
                    SetBulleTelly(null);
                }
            }

            base.Update(gameTime, multiplicateurVitesse);
        }

        /// <summary>
        /// Both triggers of the outgoing weapon are reset, then the incoming weapon's countdown is
        /// reset before the sprite changes. For example, switching from slot 1 with Energie shows
        /// "Arme2Energie".
        /// </summary>
        public void SwitchArme()
        {
            ((TriggerManuel)ArmeCourante.Triggers["Manuel"]).Reinitialise();
            ((TriggerCompteARebour)ArmeCourante.Triggers["Temporel"]).Reinitialise();

            NumeroArmeCourante = NumeroArmeCourante == 1 ? 2 : 1;

            ((TriggerCompteARebour)ArmeCourante.Triggers["Temporel"]).Reinitialise();

            ElementGraphiqueArme.SetSpriteCourant("Arme" + NumeroArmeCourante + TypeDegatsCourant);
        }

        public void SetTypeDegat(TypeDegat typeDegat)
        {
            TypeDegatsCourant = typeDegat;
            // Only the current weapon receives the new type here.
            ArmeCourante.TypeDegat = TypeDegatsCourant;

            ElementGraphiqueArme.SetSpriteCourant("Arme" + NumeroArmeCourante + TypeDegatsCourant);
        }

        public void SwitchTypeDegat()
        {
            SetTypeDegat(TypeDegatsCourant == TypeDegat.Balle ? TypeDegat.Energie : TypeDegat.Balle);
        }

        public void Tir()
        {
            // A shot is triggered manually only once the weapon's countdown trigger reports it has
            // fired.
            if (((TriggerCompteARebour)ArmeCourante.Triggers["Temporel"]).IsTriggered)
            {
                ((TriggerManuel)ArmeCourante.Triggers["Manuel"]).Declenche();
            }
        }

        public void SetBulleTelly(BulleTelly bulle)
        {
            // Without a bubble element this does nothing, even when clearing.
            if (ElementGraphiqueBulle != null)
            {
                if (bulle != null)
                {
                    if (!String.IsNullOrEmpty(bulle.Texte))
                    {
                        // Escaped "\n" sequences in the loaded text become real line breaks.
                        bulle.Texte = bulle.Texte.Replace("\\n", "\n");
                    }

                    // Empty text hides the bubble but still starts its display timer.
                    ElementGraphiqueBulle.IsActive = !string.IsNullOrEmpty(bulle.Texte);
                    // The bubble element is expected to hold an Element2DTexte composant.
                    ElementGraphiqueBulle.GetFirstOrDefaultComposant<Element2DTexte>().Texte = bulle.Texte;
                    TempsAffichageRestant = bulle.TempsAffichage;
                }
                else
                {
                    TempsAffichageRestant = TimeSpan.Zero;
                    ElementGraphiqueBulle.IsActive = false;
                }
            }
        }
    }
}
