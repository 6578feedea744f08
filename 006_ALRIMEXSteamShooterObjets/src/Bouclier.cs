/*
 * A shield that draws on an energy pool while active and refills while inactive. Its sprite's
 * transparency follows the pool on each Update. Activate only turns the shield on when enough
 * energy remains. Update charges a larger cost on the first active frame and then drops the shield
 * when the pool runs out. When UseEnergy is false, the pool and the opacity are left untouched.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Base;
using ALRIMEX.Library.GamePlay;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.Triggers;

namespace ALRIMEX.SteamShooter.Objets
{
    public class Bouclier : ElementPhysique
    {
        public float EnergyMax { get; set; }

        public float EnergyUseFirst { get; set; }

        public float EnergyUse { get; set; }

        public float RegenRate { get; set; }

        public float EnergyLeft { get; set; }

        public bool UseEnergy { get; set; }

        public Element2DGraphique ElementGraphique
        {
            get { return GetFirstOrDefaultComposant<Element2DGraphique>(); }
            set { AddOrUpdateComposant(Element2DGraphique.NomDefault, value); }
        }

        protected bool IsPreviouslyActive { get; set; }

        public Bouclier(float maxEnergy, float energyUseFirst, float energyUse, float regenRate)
        {
            EnergyMax = maxEnergy;
            EnergyLeft = maxEnergy;
            EnergyUseFirst = energyUseFirst;
            EnergyUse = energyUse;
            RegenRate = regenRate;
            UseEnergy = true;
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            base.Update(gameTime, multiplicateurVitesse);
            // With UseEnergy off there is no drain, no regeneration and no opacity update.
            // Activate then always succeeds.
            if (UseEnergy)
            {
                if (IsActive)
                {
                    // IsPreviouslyActive is only updated after this branch, so the first active
                    // frame pays EnergyUseFirst and later frames pay EnergyUse. For example, with
                    // EnergyLeft 30, a first use of 20 and a use of 15, the pool goes to 10, then
                    // to -5, which is clamped to 0 and switches the shield off.
                    EnergyLeft -= IsPreviouslyActive ? EnergyUse : EnergyUseFirst;
                    if (EnergyLeft <= 0)
                    {
                        EnergyLeft = 0;
                        IsActive = false;
                    }
                }
                else if (EnergyLeft < EnergyMax)
                {
                    // A fixed RegenRate is added per Update call, capped at EnergyMax.
                    EnergyLeft += RegenRate;
                    if (EnergyLeft > EnergyMax)
                    {
                        EnergyLeft = EnergyMax;
                    }
                }
                IsPreviouslyActive = IsActive;

                // Opacity scales with energy plus the first-use cost. For example, EnergyMax 100,
                // EnergyUseFirst 20 and EnergyLeft 50 give 70*255/100 = 178. It is clamped to 255
                // once EnergyLeft + EnergyUseFirst exceeds EnergyMax.
                ElementGraphique.SetTransparence((byte)MathHelper.Clamp((EnergyLeft + EnergyUseFirst) * 255 / EnergyMax, 0, 255));
            }
        }

        public void Activate()
        {
            // The pool must exceed the first-use cost plus one ongoing use. With costs of 20 and
            // 5, EnergyLeft 25 is refused and 26 is accepted.
            if (!UseEnergy || EnergyLeft > EnergyUseFirst + EnergyUse)
            {
                IsActive = true;
            }
        }

        public void DeActivate()
        {
            IsActive = false;
        }
    }
}
