/*
 * Builds a tree of 2D elements in which each node keeps local values, and its getters add or blend
 * them with the parent's, so Position, Profondeur, VitesseRotation and, when linked, Angle and
 * Direction come out combined. Children live in the Composants dictionary under string keys and
 * get their Parent link when added through the constructor or AddOrUpdateComposant. Update and
 * Draw recurse into them. IsActive cascades down the tree on every assignment. The lookup helpers
 * find children by type, by exact key or by a star pattern, trying the graphic default key first.
 */
namespace ALRIMEX.Library.Graphisme2D.Elements
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class Element2D
    {
        /// <summary>
        /// Local offset from the parent; the Position getter adds every ancestor's offset to it.
        /// </summary>
        private Vector2 position;

        /// <summary>
        /// Local previous position. In this class only SetPosition writes it through the property
        /// and SetParent rebases it. Until one of them runs it is null, so IsMoving stays false.
        /// </summary>
        private Vector2? positionPrecedente;

        private Vector2 direction;

        /// <summary>
        /// Local angle in degrees. After the Angle or Direction setter it lies in (-180, 180],
        /// because the Direction setter recomputes it with Atan2.
        /// </summary>
        private float angle;

        /// <summary>
        /// Local angle in radians, kept in step with angle by both setters; it never includes the
        /// parent's angle.
        /// </summary>
        private float angleRad;

        private float profondeur;

        private Color couleur;

        private bool isActive;

        /// <summary>
        /// Local rotation speed in degrees per second; Update scales it by elapsed seconds and adds
        /// it to angle.
        /// </summary>
        private float vitesseRotation;

        /// <summary>
        /// Element2DGraphique declares its own NomDefault, and PositionCentre and
        /// GetFirstOrDefaultComposant look children up under that one.
        /// </summary>
        public static readonly string NomDefault = "Default";

        /// <summary>
        /// The links must form a tree, because each inherited getter recurses through Parent.
        /// </summary>
        [ContentSerializerIgnore]
        public Element2D Parent { get; set; }

        /// <summary>
        /// Assigning cascades to every child and on through their own setters, replacing whatever
        /// active state they held.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public virtual bool IsActive {
            get { return this.isActive; }
            set {
                this.isActive = value;
                // Guarded because the dictionary is a settable property and may be null.
                if (this.Composants != null) {
                    foreach (var composant in this.Composants.Values) {
                        composant.IsActive = this.isActive;
                    }
                }
            }
        }

        /// <summary>
        /// Grows in Update only while RecordTime is true; nothing here resets it.
        /// </summary>
        [ContentSerializerIgnore]
        public TimeSpan DureeExistance { get; set; }

        /// <summary>
        /// The getter returns the local offset plus the parent's Position, recursively. The setter
        /// writes the local offset only, so the value read and the value stored differ by the
        /// parent's Position.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public Vector2 Position
        {
            get
            {
                if (this.Parent == null)
                {
                    return position;
                }
                else
                    return Parent.Position + position;
            }
            protected set { position = value; }
        }

        [ContentSerializerIgnore]
        protected Vector2? PositionPrecedente
        {
            get
            {
                // Combined only when both the parent's and this element's previous positions
                // exist. If the parent has none, the local value is returned without the parent's
                // offset.
                if (this.Parent != null && this.Parent.PositionPrecedente != null)
                {
                    Vector2? parentV = this.Parent.PositionPrecedente;
                    Vector2? thisV = this.positionPrecedente;

                    if (parentV != null && thisV != null)
                    {
                        return parentV + thisV;
                    }
                    else
                        return null;
                }
                else
                {
                    return this.positionPrecedente;
                }
            }
            set { this.positionPrecedente = value; }
        }

        [ContentSerializer(Optional =true)]
        public Color Couleur {
            get
            {
                // Under an opaque parent the local colour is returned unchanged. Under a
                // translucent one the two transparencies add: alpha = a + parentAlpha - 255, and
                // all four channels take that value, so the local RGB is dropped. Example: local
                // 255 with parent 128 gives 128, and local 200 with parent 100 gives 45.
                if (this.Parent != null && this.Parent.Couleur.A != 255)
                {
                    //Valeur parente
                    int alpha = 255 - ((255 - this.couleur.A) + (255 - this.Parent.Couleur.A));

                    // The clamp keeps Convert.ToByte from throwing when the sum goes below zero;
                    // for example, 100 with 100 gives -55, which is returned as 0.
                    byte alphaType = Convert.ToByte(MathHelper.Clamp((float)alpha, 0, 255));

                    return new Color(alphaType, alphaType, alphaType, alphaType);
                }
                return couleur;
            }
            set { couleur = value; }
        }

        [ContentSerializer(Optional = true)]
        public float VitesseRotation {
            // Sums the local speed with every ancestor's, whether or not the direction is linked.
            get
            {
                if (this.Parent == null)
                {
                    return this.vitesseRotation;
                }
                else
                    return this.Parent.VitesseRotation + this.vitesseRotation;
            }
            set { this.vitesseRotation = value; }
        }

        [ContentSerializer(Optional = true)]
        public Vector2 Direction {
            get
            {
                Vector2 directionI = this.direction;

                // As in Angle, the link has no effect on an element without a parent.
                if (this.IsDirectionLinkedWithParent && this.Parent != null)
                {
                    // The sum is renormalized, so the result is the bisector of the two unit
                    // directions rather than an angle sum as in Angle.
                    directionI += Parent.Direction;
                    directionI.Normalize();
                }

                return directionI;
            }
            // Stores the normalized vector and recomputes both angle fields from it with Atan2, so
            // angle lands in (-180, 180]; for example, (0, 2) gives 90 degrees.
            set
            {
                direction = value;
                direction.Normalize();

                this.angleRad = (float)(Math.Atan2(value.Y, value.X));
                this.angle = MathHelper.ToDegrees(this.angleRad);
            }
        }

        [ContentSerializer(Optional = true)]
        public float Angle {
            get
            {
                float angleI = this.angle;

                // When linked, the parent's combined Angle is added; with no parent the local
                // angle is used. The result is wrapped into (-360, 360): 730 becomes 10 and -400
                // becomes -40.
                if (this.IsDirectionLinkedWithParent)
                {
                    angleI = this.Parent != null ? (this.Parent.Angle + this.angle) : this.angle;
                }

                while (angleI >= 360 || angleI <= -360)
                {
                    if (angleI >= 360)
                        angleI -= 360;

                    for (; angleI <= -360; angleI += 360) { }
                }

                return angleI;
            }
            set
            {
                // Wraps the value as the getter does, then sets Direction from its cosine and
                // sine, and that setter recomputes angle with Atan2. So the stored angle ends in
                // (-180, 180]: setting 270 stores -90.
                float aP = value;

                while (aP >= 360 || aP <= -360)
                {
                    if (aP >= 360)
                        aP -= 360;

                    for (; aP <= -360; aP += 360) { }
                }

                this.angle = aP;
                this.angleRad = MathHelper.ToRadians(aP);

                Direction = new Vector2((float)Math.Cos(angleRad), (float)Math.Sin(angleRad));
            }
        }

        /// <summary>
        /// Radians of the local angle only; Draw converts the combined Angle instead.
        /// </summary>
        [ContentSerializerIgnore]
        public float AngleRad { get { return this.angleRad; } }

        /// <summary>
        /// When true, Angle adds the parent's Angle and Direction blends with the parent's
        /// Direction; SetParent also rebases the angle only in this case.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool IsDirectionLinkedWithParent { get; set; }

        [ContentSerializer(Optional = true)]
        public float Profondeur
        {
            // Depth adds up along the parent chain, so a child's value is an offset from its
            // parent's.
            get
            {
                if (this.Parent == null)
                {
                    return profondeur;
                }
                else
                    return this.Parent.Profondeur + this.profondeur;
            }
            set { this.profondeur = value; }
        }

        [ContentSerializerIgnore]
        public virtual Vector2 PositionCentre
        {
            get
            {
                // Tries the child stored under Element2DGraphique's default key, then the first
                // graphic child, then falls back to Position; only direct children are read.
                if (this.Composants.ContainsKey(Element2DGraphique.NomDefault))
                {
                    return this.Composants[Element2DGraphique.NomDefault].PositionCentre;
                }
                else
                {
                    Element2DGraphique graph = this.GetFirstOrDefaultComposant<Element2DGraphique>();

                    if (graph != null)
                    {
                        return graph.PositionCentre;
                    }
                    else
                        return this.Position;
                }
            }
        }

        /// <summary>
        /// Keyed by name. Enumeration order decides which child counts as first in the lookups, and
        /// the order of Update and Draw.
        /// </summary>
        [ContentSerializer(Optional = true, CollectionItemName = "Composant")]
        protected Dictionary<string, Element2D> Composants { get; set; }

        //PROPRIETES TECHNIQUES
        [ContentSerializerIgnore]
        public bool RecordTime { get; set; }

        [ContentSerializerIgnore]
        public bool IsMoving
        {
            // Compares the combined Position with PositionPrecedente. SetPosition writes the same
            // value to both, so right after it this reads false; a Move that changes Position then
            // makes it true until the next SetPosition.
            get
            {
                return this.PositionPrecedente != null && this.Position != this.PositionPrecedente.Value;
            }
        }

        public Element2D(params KeyValuePair<string, Element2D>[] composants)
            : this(Vector2.Zero, 0f, composants)
        { }

        /// <summary>
        /// Each child's Parent is set before it is added. Dictionary.Add throws on a duplicate key,
        /// leaving the earlier children already attached.
        /// </summary>
        public Element2D(Vector2 position, float profondeur, params KeyValuePair<string, Element2D>[] composants)
        {
            this.Position = position;
            this.Profondeur = profondeur;
            this.Composants = new Dictionary<string, Element2D>();

            this.Couleur = new Color(255, 255, 255, 255);

            if (composants != null && composants.Length > 0)
            {
                foreach (KeyValuePair<string, Element2D> de in composants)
                {
                    de.Value.Parent = this;

                    this.Composants.Add(de.Key, de.Value);
                }
            }

            // Set last so that the cascade reaches every child just added.
            this.IsActive = true;
        }

        /// <summary>
        /// Places the element without it counting as movement, since Move leaves the previous
        /// position unchanged.
        /// </summary>
        public virtual void SetPosition(Vector2 position)
        {
            this.Position = position;
            this.PositionPrecedente = position;
        }

        public virtual void SetPosition(Vector2 position, float profondeur)
        {
            this.Position = position;
            this.PositionPrecedente = position;

            this.Profondeur = profondeur;
        }

        public virtual void Move(float deplacementX, float deplacementY)
        {
            this.Move(deplacementX, deplacementY, true);
        }

        public virtual void Move(float deplacementX, float deplacementY, bool isRelative)
        {
            this.Move(new Vector2(deplacementX, deplacementY), isRelative);
        }

        public virtual void Move(Vector2 deplacement)
        {
            this.Move(deplacement, true);
        }

        /// <summary>
        /// Neither branch touches the previous position, so a change here makes IsMoving true.
        /// </summary>
        public virtual void Move(Vector2 deplacement, bool isRelative)
        {
            if (isRelative)
                this.Position += deplacement;
            else this.Position = deplacement;
        }

        /// <summary>
        /// Non-virtual entry that runs the virtual overload at normal speed.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            this.Update(gameTime, 1f);
        }

        public virtual void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            // multiplicateurVitesse scales the recorded existence time and is passed down to
            // children; the rotation step uses raw elapsed seconds.
            if (this.IsActive)
            {
                if (this.RecordTime)
                {
                    this.DureeExistance = this.DureeExistance.Add(TimeSpan.FromMilliseconds(gameTime.ElapsedGameTime.TotalMilliseconds * multiplicateurVitesse));
                }

                // The local angle is written back. A linked child already turns with its parent's
                // angle, so only its own speed is added; an unlinked one turns with both speeds.
                if (this.VitesseRotation != 0)
                {
                    //Position angulaire
                    this.Angle = this.angle + (this.IsDirectionLinkedWithParent ? this.vitesseRotation : this.VitesseRotation) * (float)gameTime.ElapsedGameTime.TotalSeconds;
                }

                // Children update after this element's own rotation, in dictionary order, and each
                // one checks its own IsActive.
                foreach (var val in this.Composants.Values)
                {
                    val.Update(gameTime, multiplicateurVitesse);
                }
            }
        }

        /// <summary>
        /// Draws nothing itself and does no IsActive check; subclasses draw their image, then call
        /// this to draw the children in dictionary order.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            foreach (var val in this.Composants.Values)
            {
                val.Draw(spriteBatch);
            }
        }

        ////////////////////
        // UTILITAIRES
        ////////////////////
        public Element2D GetNearest(List<Element2D> elementsCible)
        {
            // Linear scan by centre distance. The strict comparison keeps the first of equally
            // near elements, and a null or empty list returns null. This element is not skipped if
            // it is in the list.
            Element2D nearest = null;
            float distance = 0f;

            if (elementsCible != null)
            {
                float dist;
                foreach (var c in elementsCible)
                {
                    dist = Vector2.Distance(this.PositionCentre, c.PositionCentre);

                    if (nearest == null || dist < distance)
                    {
                        nearest = c;
                        distance = dist;
                    }
                }
            }

            return nearest;
        }

        /// <summary>
        /// True only when PositionCentre, truncated to integers, lies inside the rectangle and
        /// every child also returns true; the first miss stops the scan. Rectangle.Contains
        /// includes the left and top edges but not the right and bottom.
        /// </summary>
        public virtual bool IntersectRectangle(Rectangle rectangle)
        {
            bool isIntersect = true;

            if (!rectangle.Contains((int)this.PositionCentre.X, (int)this.PositionCentre.Y))
            {
                isIntersect = false;
            }
            else if (this.Composants != null && this.Composants.Count > 0)
            {
                foreach (var c in Composants.Values)
                {
                    if (!c.IntersectRectangle(rectangle))
                    {
                        isIntersect = false;
                        break;
                    }
                }
            }

            return isIntersect;
        }

        ////////////////////
        // GESTION DES PROPRIETES DES COMPOSANTS
        ////////////////////
        public void SetTransparence(byte valeur)
        {
            // Sets all four channels to the same value, the premultiplied form of white at that
            // alpha, so any tint in the local colour is replaced; for example, 128 gives (128,
            // 128, 128, 128).
            this.Couleur = new Color((int)valeur, (int)valeur, (int)valeur, (int)valeur);
        }

        /// <summary>
        /// Bakes every inherited value into the local fields, then makes them relative to the new
        /// Parent, so the absolute position, depth and angle are kept under it.
        /// </summary>
        public void SetParent(Element2D parent)
        {
            // These reads go through the getters while the old Parent is still set, which is why
            // they come before the reassignment. The colour is not baked, so its blend follows the
            // new parent.
            this.position = this.Position;
            this.positionPrecedente = this.PositionPrecedente;
            this.vitesseRotation = this.VitesseRotation;
            this.profondeur = this.Profondeur;

            this.direction = this.Direction;
            this.angle = this.Angle;

            // Only the link changes. The element is not added to the new parent's Composants or
            // removed from the old one, so Update and Draw reach it only after a separate
            // AddOrUpdateComposant.
            this.Parent = parent;
            if (parent != null)
            {
                // Example: an absolute (100, 50) under a parent at (30, 20) becomes local (70,
                // 30), so Position still reads (100, 50).
                this.position -= parent.Position;
                if (this.positionPrecedente != null && parent.PositionPrecedente != null)
                    this.positionPrecedente -= parent.PositionPrecedente;
                this.vitesseRotation -= parent.VitesseRotation;
                this.profondeur -= parent.Profondeur;
                // Mirrors the Angle getter, which adds the parent's angle only when linked.
                if (this.IsDirectionLinkedWithParent)
                    this.angle -= parent.Angle;
            }
        }

        /// <summary>
        /// Composants
        /// </summary>
        public bool ContainsComposant(string nom)
        {
            // Exact key match; GetComposantsLike handles patterns.
            return this.Composants.ContainsKey(nom);
        }

        /// <summary>
        /// For graphic or destructible types the type's default-named child is tried first, when it
        /// is a T, then the first child of type T in dictionary order.
        /// </summary>
        public T GetFirstOrDefaultComposant<T>() where T : Element2D
        {
            T val = null;

            if (this.Composants != null)
            {
                //Default
                if (typeof(T) == typeof(Element2DGraphique) || typeof(T).IsSubclassOf(typeof(Element2DGraphique)))
                {
                    if (this.Composants.ContainsKey(Element2DGraphique.NomDefault))
                    {
                        val = this.Composants[Element2DGraphique.NomDefault] as T;
                    }
                }
                else if (typeof(T) == typeof(Element2DDestructible) || typeof(T).IsSubclassOf(typeof(Element2DDestructible)))
                {
                    if (this.Composants.ContainsKey(Element2DDestructible.NomDefault))
                    {
                        val = this.Composants[Element2DDestructible.NomDefault] as T;
                    }
                }

                // Falls back to the unnamed scan when the default key is absent or holds a child
                // of another type.
                if (val == null || val.Equals(default(T)))
                {
                    val = this.GetFirstOrDefaultComposant<T>(null);
                }
            }

            return val;
        }

        public T GetFirstOrDefaultComposant<T>(string nom) where T : Element2D
        {
            T val = null;

            if (this.Composants != null && this.Composants.Count > 0)
            {
                foreach (var c in Composants)
                {
                    // A null or empty name accepts any key, so the first child of type T in
                    // enumeration order wins; with a name, at most one key can match.
                    if (c.Value is T && (string.IsNullOrEmpty(nom) || c.Key == nom))
                    {
                        val = (T)c.Value;
                        break;
                    }
                }
            }

            return val;
        }

        public Dictionary<string, T> GetComposants<T>() where T : Element2D
        {
            return this.GetComposantsLike<T>(null);
        }

        /// <summary>
        /// Only children of type T are considered. A likeNom of '*x*' matches keys containing x,
        /// '*x' keys ending with x, 'x*' keys starting with x, and anything else an exact key once
        /// every '*' is removed. Example: 'Tir*' matches 'Tir1' and 'TirBas' but not 'GrosTir'. '*'
        /// alone strips to an empty string, which every key contains, so it matches all, as does
        /// null or empty.
        /// </summary>
        public Dictionary<string, T> GetComposantsLike<T>(string likeNom) where T : Element2D
        {
            // Results go into a new dictionary, so callers can change Composants while iterating
            // them, as RemoveComposantLike does.
            Dictionary<string, T> results = new Dictionary<string, T>();

            var matchings = new List<KeyValuePair<string, Element2D>>();
            if (this.Composants != null && this.Composants.Count > 0)
            {
                foreach (var c in Composants)
                {
                    if (c.Value is T)
                    {
                        if (string.IsNullOrEmpty(likeNom))
                        {
                            matchings.Add(c);
                        }
                        else if (likeNom.StartsWith("*") && likeNom.EndsWith("*") && c.Key.Contains(likeNom.Replace("*", "")))
                        {
                            matchings.Add(c);
                        }
                        else if (likeNom.StartsWith("*") && c.Key.EndsWith(likeNom.Replace("*", "")))
                        {
                            matchings.Add(c);
                        }
                        else if (likeNom.EndsWith("*") && c.Key.StartsWith(likeNom.Replace("*", "")))
                        {
                            matchings.Add(c);
                        }
                        else if (c.Key == likeNom.Replace("*", ""))
                        {
                            matchings.Add(c);
                        }
                    }
                }
            }

            if (matchings != null && matchings.Count > 0)
            {
                foreach (KeyValuePair<string, Element2D> m in matchings)
                {
                    results.Add(m.Key, (T)m.Value);
                }
            }

            return results;
        }

        public void AddOrUpdateComposant(string nom, Element2D composant)
        {
            this.AddOrUpdateComposant(nom, composant, null);
        }

        public void AddOrUpdateComposant(string nom, Element2D composant, Vector2? position)
        {
            this.AddOrUpdateComposant(nom, composant, position, null);
        }

        public void AddOrUpdateComposant(string nom, Element2D composant, Vector2? position = null, float? profondeur = null)
        {
            this.AddOrUpdateComposant(nom, composant, position, profondeur, this.IsActive);
        }

        /// <summary>
        /// Adds or replaces the child under nom and makes this element its Parent. When position
        /// and profondeur are given, they set the child's local offsets relative to this element. A
        /// replaced child leaves the dictionary but keeps its Parent link.
        /// </summary>
        public void AddOrUpdateComposant(string nom, Element2D composant, Vector2? position, float? profondeur, bool actif)
        {
            if (composant != null)
            {
                composant.Parent = this;

                if (position != null)
                {
                    composant.Position = position.Value;
                }

                if (profondeur != null)
                {
                    composant.Profondeur = profondeur.Value;
                }

                if (this.Composants.ContainsKey(nom))
                {
                    this.Composants[nom] = composant;
                }
                else
                {
                    this.Composants.Add(nom, composant);
                }

                // Set last so that the cascade reaches the child's own children; the shorter
                // overloads pass this element's IsActive.
                composant.IsActive = actif;
            }
        }

        /// <summary>
        /// A missing key is ignored; the removed child keeps its Parent link.
        /// </summary>
        public void RemoveComposant(string nom)
        {
            if (this.Composants.ContainsKey(nom))
            {
                this.Composants.Remove(nom);
            }
        }

        public void RemoveComposantLike(string likeNom)
        {
            // Removes every child matching the pattern, of any type since T is Element2D. Looping
            // over the copied result dictionary lets RemoveComposant change Composants without
            // invalidating the loop's enumerator.
            Dictionary<string, Element2D> results = this.GetComposantsLike<Element2D>(likeNom);

            if (results != null && results.Count > 0)
            {
                foreach (var vp in results)
                {
                    this.RemoveComposant(vp.Key);
                }
            }
        }
    }
}
