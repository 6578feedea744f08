/*
 * Emits particles from its own position and keeps them moving, drawn and removed. On each Update
 * the existing particles are updated and pruned first. Then every trigger is updated, and only if
 * all of them report triggered is a new generation emitted, after which the triggers are reset so
 * they must fire again. Textures, sprites, movement and lifetime settings come from
 * InitialiseParticules, which must be called before the first generation. Creation and removal are
 * reported through events that carry the affected particles.
 */
namespace ALRIMEX.Library.IA.GenerateursParticules
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using ALRIMEX.Library.Graphisme2D;
    using ALRIMEX.Library.Graphisme2D.Elements;
    using ALRIMEX.Library.IA.Actions;
    using ALRIMEX.Library.IA.Collisions;
    using ALRIMEX.Library.IA.Triggers;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class GenerateurParticules : ElementIA
    {
        public event EventHandler<ParticulesEventArgs> ParticulesRemoved;

        protected void OnParticulesRemoved(ParticulesEventArgs e)
        {
            if (this.ParticulesRemoved != null)
            {
                this.ParticulesRemoved(this, e);
            }
        }

        public event EventHandler<ParticulesEventArgs> ParticulesCreated;

        protected void OnParticulesCreated(ParticulesEventArgs e)
        {
            if (this.ParticulesCreated != null)
            {
                this.ParticulesCreated(this, e);
            }
        }

        public event EventHandler<ParticulesEventArgs> ParticuleInCollision;

        protected void OnParticuleInCollision(ParticulesEventArgs e)
        {
            if (this.ParticuleInCollision != null)
            {
                this.ParticuleInCollision(this, e);
            }
        }

        protected Random Random { get; set; }

        public Dictionary<string, Trigger> Triggers { get; set; }

        public ProprietesParticule ProprietesParticules { get; set; }

        /// <summary>
        /// Width of the emission fan, in the same unit as Angle. A single particle gets a random
        /// angle within it, and several particles are spread evenly across it.
        /// </summary>
        public float AngleDispersion { get; set; }

        public float ProfondeurParticuleRelative { get; set; }

        public int ParticuleParGeneration { get; set; }

        public SpriteEffects SpriteEffectsParticules { get; set; }

        public List<Element2D> ElementsCollision { get; set; }

        public List<Particule> Particules { get; set; }

        public List<Texture2DSprites> TexturesParticules { get; set; }

        public List<string> SpritesParticules { get; set; }

        public PotentielMouvement PotentielMouvementParticules { get; set; }

        public CollisionShape CollisionShapeParticules { get; set; }

        public static readonly string NomDefault = "GenerateurParticules";

        public GenerateurParticules()
            : this(0, 1)
        {
        }

        public GenerateurParticules(float angleDispersion, int particuleParGeneration)
            : this(angleDispersion, particuleParGeneration, null)
        {
        }

        /// <summary>
        /// The animation-frame trigger is added only when a graphic component is already found at
        /// this point in construction.
        /// </summary>
        public GenerateurParticules(float angleDispersion, int particuleParGeneration, int? indexTriggerFrameAnimation)
        {
            this.Random = new Random();
            this.AngleDispersion = angleDispersion;
            this.ParticuleParGeneration = particuleParGeneration;

            this.Triggers = new Dictionary<string, Trigger>();
            var element2DGraphique = this.GetFirstOrDefaultComposant<Element2DGraphique>();
            if (indexTriggerFrameAnimation != null && element2DGraphique != null)
            {
                this.Triggers.Add("IndexAnimation", new TriggerFrameAnimation(element2DGraphique, indexTriggerFrameAnimation.Value));
            }

            this.Particules = new List<Particule>();
        }

        protected void AjouteParticule()
        {
            var particulesCreees = new List<Particule>();
            if (this.ParticuleParGeneration == 1)
            {
                // TexturesParticules must hold at least one texture, and each particle picks its
                // own texture at random.
                var texture = this.TexturesParticules[this.Random.Next(this.TexturesParticules.Count)];

                float angle = this.Angle;
                if (this.AngleDispersion != 0)
                {
                    // NextDouble is mapped to -1..1 before scaling, so with Angle 90 and
                    // AngleDispersion 20 the angle falls between 80 and 100.
                    angle += ((float)(this.Random.NextDouble() * 2 - 1)) * (this.AngleDispersion / 2);
                }

                Particule particule = this.InitialiseNewParticule(texture, angle);
                particule.Vitesse = this.PotentielMouvementParticules.Vitesse;
                this.Particules.Add(particule);
                particulesCreees.Add(particule);
            }
            else
            {
                // The fan starts at one edge and steps by the dispersion divided by count minus
                // one, so both edges are reached: Angle 90, AngleDispersion 20 and three particles
                // give 80, 90 and 100.
                var angleIterative = this.Angle - this.AngleDispersion / 2;
                var incrementAngle = this.AngleDispersion / (this.ParticuleParGeneration - 1);

                for (int i = 1; i <= this.ParticuleParGeneration; i++)
                {
                    var texture = this.TexturesParticules[this.Random.Next(this.TexturesParticules.Count)];

                    Particule particule = this.InitialiseNewParticule(texture, angleIterative);
                    particule.Vitesse = this.PotentielMouvementParticules.Vitesse;
                    angleIterative += incrementAngle;
                    this.Particules.Add(particule);
                    particulesCreees.Add(particule);
                }
            }

            if (particulesCreees.Count > 0)
            {
                this.OnParticulesCreated(new ParticulesEventArgs(particulesCreees));
            }

            // Resetting after emitting means another generation happens only once the triggers
            // fire again.
            if (this.Triggers != null)
            {
                this.Triggers.Values.ToList().ForEach(t => t.Reinitialise());
            }
        }

        /// <summary>
        /// Override this to make the generator emit a Particule subclass, which
        /// InitialiseNewParticule then configures.
        /// </summary>
        protected virtual Particule GetNewParticule()
        {
            return new Particule();
        }

        protected Particule InitialiseNewParticule(Texture2DSprites texture, float angle)
        {
            Particule particule = this.GetNewParticule();

            // The angle is set before GetMovingAction is called, so the moving action is built for
            // a particle that already has its angle.
            particule.Angle = angle;
            particule.Actions.Add("Primary", this.ProprietesParticules.GetMovingAction(this, particule));

            // Subtracting half the sprite size places the particle half a sprite up and to the
            // left of the generator's centre.
            particule.SetPosition(this.PositionCentre - texture.TaileSprite / 2);
            particule.SetPotentielMouvement(this.PotentielMouvementParticules);
            // Depth stays within 0..1: a generator depth of 0.9 with a relative depth of 0.2 gives
            // 1, not 1.1.
            particule.Profondeur = MathHelper.Clamp(this.Profondeur + this.ProfondeurParticuleRelative, 0f, 1f);
            if (this.CollisionShapeParticules != null)
            {
                particule.AddOrUpdateCollisionShape("Default", this.CollisionShapeParticules);
            }

            // Every particle gets the generator's SpriteEffectsParticules, and a random sprite
            // name is chosen only when SpritesParticules has entries.
            var graphisme = new Element2DGraphique(texture)
            {
                IsDirectionLinkedWithParent = true,
                SpriteEffects = this.SpriteEffectsParticules,
            };

            if (this.SpritesParticules != null && this.SpritesParticules.Count > 0)
            {
                graphisme.SetSpriteCourant(this.SpritesParticules[this.Random.Next(this.SpritesParticules.Count)]);
            }

            particule.AddOrUpdateComposant(Element2DGraphique.NomDefault, graphisme, Vector2.Zero, 0);
            return particule;
        }

        protected virtual void UpdateParticules(GameTime gameTime, float multiplicateurVitesse)
        {
            var removedParticules = new List<Particule>();

            if (this.Particules != null && this.Particules.Count > 0)
            {
                // All particles move before any of them is tested, so removal sees this frame's
                // distance and lifetime.
                this.Particules.ForEach(p => p.Update(gameTime, multiplicateurVitesse));

                for (int i = 0; i < this.Particules.Count; i++)
                {
                    // && binds tighter than ||, so each limit applies only when it is set. A
                    // particle is removed once it has travelled DistanceMax or lived DureeDeVie,
                    // whichever comes first.
                    if (this.ProprietesParticules.DistanceMax != null && this.Particules[i].DistanceParcouru >= this.ProprietesParticules.DistanceMax ||
                        (this.ProprietesParticules.DureeDeVie != null && this.Particules[i].DureeExistance >= this.ProprietesParticules.DureeDeVie))
                    {
                        removedParticules.Add(this.Particules[i]);
                        this.Particules.RemoveAt(i);
                        // Stepping back after RemoveAt keeps the particle that slid into slot i
                        // from being skipped.
                        i--;
                    }
                    else if (!this.Particules[i].IsActive)
                    {
                        removedParticules.Add(this.Particules[i]);
                        this.Particules.RemoveAt(i);
                        i--;
                    }
                }

                if (removedParticules.Count > 0)
                {
                    // A single event carries every particle removed in this update.
                    this.OnParticulesRemoved(new ParticulesEventArgs(removedParticules));
                }
            }
        }

        public void InitialiseParticules(List<Texture2DSprites> texturesParticules, List<string> spritesParticules, ProprietesParticule proprietesParticules, PotentielMouvement potentielMouvementParticules, float profondeurParticuleRelative)
        {
            // A new list replaces the current one, so particles already alive disappear without a
            // removal event.
            this.Particules = new List<Particule>();
            this.TexturesParticules = texturesParticules;
            this.SpritesParticules = spritesParticules;
            this.ProprietesParticules = proprietesParticules;
            this.ProfondeurParticuleRelative = profondeurParticuleRelative;
            this.PotentielMouvementParticules = potentielMouvementParticules;
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            // Particles are updated even when the generator is inactive; only emission depends on
            // IsActive.
            this.UpdateParticules(gameTime, multiplicateurVitesse);

            if (this.Triggers != null && this.IsActive)
            {
                // Triggers combine as a logical AND. With an empty dictionary this stays true, and
                // a generation is emitted on every update.
                bool isTriggered = true;

                foreach (var trigger in this.Triggers.Values)
                {
                    // Every trigger is updated even after one has failed, so none falls behind.
                    trigger.Update(gameTime);

                    if (!trigger.IsTriggered)
                    {
                        isTriggered = false;
                    }
                }

                if (isTriggered)
                {
                    // When there is a target and an angle limit, emission also needs the target to
                    // lie within AngleMaxPourGeneration degrees on either side of AngleRad.
                    if (this.ProprietesParticules is ProprietesParticuleCible prop && prop.AngleMaxPourGeneration != null)
                    {
                        float dx = prop.PositionCible.X - this.PositionCentre.X;
                        float dy = prop.PositionCible.Y - this.PositionCentre.Y;
                        var theta = (float)Math.Atan2(dy, dx);

                        // WrapAngle keeps the difference within -π..π before it is converted.
                        // Facing 0 rad with the target at offset (0, 10) gives 90 degrees, so a
                        // limit of 45 blocks emission.
                        if (Math.Abs(MathHelper.ToDegrees(MathHelper.WrapAngle(theta - this.AngleRad))) < prop.AngleMaxPourGeneration)
                        { 
                            this.AjouteParticule();
                        }
                    }
                    else
                    {
                        this.AjouteParticule();
                    }
                }
            }

            base.Update(gameTime, multiplicateurVitesse);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Particles are submitted to the SpriteBatch before the generator's own drawing.
            if (this.Particules != null && this.Particules.Count > 0)
            {
                for (int i = 0; i < this.Particules.Count; i++)
                {
                    this.Particules[i].Draw(spriteBatch);
                }
            }

            base.Draw(spriteBatch);
        }
    }
}
