/*
 * Element with a speed, movement limits and collision shapes. Update calls MovingBehavior.Update,
 * saves the previous position and moves the element by Direction × Vitesse × elapsed seconds. It
 * can also add the step length to a travelled distance, and then runs the base Element2D update.
 * Collision queries go to a CollisionHandler that holds named shapes. The XNA content pipeline
 * neither reads nor writes properties marked ContentSerializerIgnore.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D.Elements;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.Base;

namespace ALRIMEX.Library.IA
{
    public class ElementPhysique : Element2D
    {
        [ContentSerializerIgnore()]
        public MovingBehavior MovingBehavior { get; set; }

        [ContentSerializerIgnore()]
        public CollisionHandler CollisionHandler { get; set; }

        [ContentSerializerIgnore()]
        public PhysicParameters PhysicParameters { get; set; }

        [ContentSerializerIgnore()]
        public bool IsOnSolid { get; set; }

        /// <summary>
        /// Distance moved during the last Update, in units per frame rather than per second, and 0
        /// until the first Update sets PositionPrecedente. An element that moved from (0, 0) to (3,
        /// 4) reports 5.
        /// </summary>
        [ContentSerializerIgnore()]
        public float VitesseInstantanee
        {
            get
            {
                if (!this.PositionPrecedente.HasValue)
                {
                    return 0;
                }

                return (this.Position - this.PositionPrecedente.Value).Length();
            }
        }

        /// <summary>
        /// Grows only while RecordDistance is true and is never reset here.
        /// </summary>
        [ContentSerializerIgnore()]
        public float DistanceParcouru { get; set; }
        
        /// <summary>
        /// Optional in content files; the constructor gives it a default instance.
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public PotentielMouvement PotentielMouvement { get; set; }

        [ContentSerializerAttribute(Optional = true)]
        public float Vitesse { get; set; }

        [ContentSerializerIgnore()]
        public bool RecordDistance { get; set; }

        [ContentSerializerIgnore()]
        public bool FlipHorizontally { get; set; }

        [ContentSerializerIgnore()]
        public bool FlipVertically { get; set; }

        public ElementPhysique()
            : base()
        {
            this.PotentielMouvement = new PotentielMouvement();

            this.CollisionHandler = new CollisionHandler(this);
            this.MovingBehavior = new MovingBehavior(this);
        }

        public virtual void SetPotentielMouvement(float vitesse)
        {
            this.SetPotentielMouvement(default(float?), vitesse, default(float?));
        }

        /// <summary>
        /// Convenience overloads that build a new PotentielMouvement. When only a speed is given,
        /// acceleration and angular speed are null.
        /// </summary>
        public virtual void SetPotentielMouvement(float? acceleration, float vitesse, float? vitesseAngulaire = null)
        {
            this.SetPotentielMouvement(new PotentielMouvement(acceleration, vitesse, vitesseAngulaire));
        }

        public virtual void SetPotentielMouvement(PotentielMouvement potentielMouvement)
        {
            this.PotentielMouvement = potentielMouvement;
        }

        public virtual void AddOrUpdateCollisionShape(string nom, CollisionShape collisionShape)
        {
            this.CollisionHandler.Shapes.AddOrUpdate(nom, collisionShape);
        }

        public virtual bool IsInCollision(ElementPhysique element)
        {
            // The element counts as colliding when at least one shape name is returned.
            List<string> listeNoms = this.GetCollisions(element);
            return listeNoms != null && listeNoms.Count > 0;
        }

        public virtual List<string> GetCollisions(ElementPhysique element)
        {
            return this.CollisionHandler.GetCollisions(element);
        }

        public virtual Dictionary<ElementPhysique, bool> IsInCollision(List<ElementPhysique> elements)
        {
            // Returns null, not an empty dictionary, for a null or empty list.
            if (elements == null || elements.Count == 0)
            {
                return null;
            }

            Dictionary<ElementPhysique, bool> res = new Dictionary<ElementPhysique, bool>();
            Dictionary<ElementPhysique, List<string>> collisions = this.GetCollisions(elements);

            // Every element gets an entry; those without collisions are false.
            foreach (ElementPhysique element in elements)
            {
                // Checks ContainsKey and null as well as Count, so an element missing from the
                // handler's result reads as false.
                res[element] = collisions.ContainsKey(element) && collisions[element] != null && collisions[element].Count > 0;
            }

            return res;
        }

        public virtual Dictionary<ElementPhysique, List<string>> GetCollisions(List<ElementPhysique> elements)
        {
            return this.CollisionHandler.GetCollisions(elements);
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            if (this.IsActive)
            {
                // The behavior runs before the move, so any change it makes to Direction or
                // Vitesse applies to this frame's step.
                this.MovingBehavior.Update(gameTime);

                // Saved on every active Update, even at zero speed, so VitesseInstantanee drops to
                // 0 when the element stops.
                this.PositionPrecedente = this.Position;

                if (this.Vitesse != 0)
                {
                    // The parent's Position is subtracted before the step is added. For example,
                    // position (110, 50), parent (100, 0), direction (1, 0), speed 60 and 0.5 s
                    // give (40, 50).
                    this.Position = (this.Position
                                    - (this.Parent != null ? this.Parent.Position : Vector2.Zero))
                                    + this.Direction * this.Vitesse * (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (this.RecordDistance)
                    {
                        // Adds the step length, |Direction| × Vitesse × elapsed seconds.
                        this.DistanceParcouru = this.DistanceParcouru + ((this.Direction * this.Vitesse * (float)gameTime.ElapsedGameTime.TotalSeconds)).Length();
                    }
                }

                base.Update(gameTime, multiplicateurVitesse);
            }
        }
    }
}
