/*
 * Draws one frame of a named sprite from a Texture2DSprites sheet and animates it on top of the
 * Element2D tree. Selecting a sprite through SetSpriteCourant loads that sprite's base alpha, fade
 * time and frame delay, and whether to animate while moving or still. Update then counts the delay
 * down, steps IndexTextureSpriteCourant, applies the end-of-sequence rule and fades alpha by
 * TempsFade, before the base class rotates and updates the children. Draw asks the sheet for the
 * visible rectangle of the current sprite and frame, draws it with the combined position, angle,
 * depth and colour, then draws the children.
 */
namespace ALRIMEX.Library.Graphisme2D.Elements
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Linq;

    public class Element2DGraphique: Element2D
    {
        private int indexTextureSpriteCourant;

        private Texture2DSprites texture;

        /// <summary>
        /// Key under which Element2D's PositionCentre and GetFirstOrDefaultComposant look for the
        /// graphic child first; it hides the base field of the same name.
        /// </summary>
        public static readonly string NomDefault = "ComposantGraphiqueDefault";

        /// <summary>
        /// Countdown to the next frame; Update subtracts scaled elapsed time and advances one frame
        /// once it drops below zero.
        /// </summary>
        [ContentSerializerIgnore]
        protected TimeSpan DelaiProchaineFrame { get; set; }

        [ContentSerializer(Optional =true)]
        public string AssetTexture { get; set; }

        [ContentSerializer(Optional = true)]
        public bool AssetIsTexture2DSprites { get; set; }

        [ContentSerializerIgnore]
        public Texture2DSprites Texture
        {
            get { return this.texture; }
            // Assigning a sheet that has sprites selects its first one, which also resets alpha,
            // fade and animation; a null or empty sheet leaves SpriteCourant unchanged.
            set
            {
                this.texture = value;

                if (this.texture != null && this.texture.Sprites != null && this.texture.Sprites.Count > 0)
                {
                    this.SetToDefaultSprite();
                }
            }
        }

        /// <summary>
        /// Rotation and scale origin in texture pixels. Draw also adds it to Position so that, at
        /// Taille 1, Position stays the sprite's top-left.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2? Origin { get; set; }

        [ContentSerializerIgnore]
        public bool IsAnimationEnabled { get; set; }

        [ContentSerializerIgnore]
        public Sprite SpriteCourant { get; protected set; }

        [ContentSerializerIgnore]
        public int IndexTextureSpriteCourant
        {
            get { return indexTextureSpriteCourant; }
            // Clamps -1, and any index from the frame count up, to the last frame of whichever
            // sprite is current at that moment; with no sprite it stores 0. Example: with 4
            // frames, 7 or -1 becomes 3. Other negative values are stored as given.
            set
            {
                this.indexTextureSpriteCourant = value;

                if (this.SpriteCourant==null || this.IndexTextureSpriteCourant == -1 || this.IndexTextureSpriteCourant >= this.SpriteCourant.NombreTextures)
                {
                    if (this.SpriteCourant != null)
                    {
                        this.indexTextureSpriteCourant = this.SpriteCourant.NombreTextures-1;
                    }
                    else
                        this.indexTextureSpriteCourant = 0;
                }
            }
        }

        [ContentSerializer(Optional = true)]
        public float Taille { get; set; }

        /// <summary>
        /// When set, it is used in radians as the drawing angle in place of the combined Angle.
        /// </summary>
        [ContentSerializerIgnore]
        public float? AngleFixe { get; set; }

        /// <summary>
        /// Seconds for a full fade: positive fades out, negative fades in and zero stops fading.
        /// SetSpriteCourant reloads it from the sprite.
        /// </summary>
        [ContentSerializerIgnore]
        public float TempsFade { get; set; }

        #region Proprietes intrisèques
        //PROPRIETES DE L'ENTITE
        [ContentSerializerIgnore]
        public override Vector2 PositionCentre
        {
            get
            {
                // Position plus the sheet's Centre point offset; without a texture it is Position
                // itself.
                return this.Texture != null ? (this.Position + this.Texture.GetPositionPoint(PositionElement2D.Centre)) : this.Position;
            }
        }

        [ContentSerializerIgnore]
        public SpriteEffects SpriteEffects { get; set; }

        #endregion

        /// <summary>
        /// default(Texture2DSprites) is null, so the element starts without a sheet, sprite or
        /// origin.
        /// </summary>
        public Element2DGraphique()
            : this(default(Texture2DSprites))
        { }

        public Element2DGraphique(Texture2D texture2D)
            : this(new Texture2DSprites(texture2D), Color.White, 1f)
        { }

        public Element2DGraphique( Texture2DSprites texture2DSprites)
            : this(texture2DSprites, Color.White, 1f)
        { }

        public Element2DGraphique(Texture2D texture2D, Vector2 position, float profondeur)
            : this(new Texture2DSprites(texture2D), position, profondeur)
        { }


        /// <summary>
        /// Chains with white and size 1, then sets the local position and depth.
        /// </summary>
        public Element2DGraphique(Texture2DSprites texture2DSprites, Vector2 position, float profondeur)
            : this(texture2DSprites, Color.White, 1f)
        {
            this.Position = position;
            this.Profondeur = profondeur;
        }

        public Element2DGraphique(Texture2D texture2D, Color couleur, float taille)
            : this(new Texture2DSprites(texture2D), couleur, taille)
        { }

        public Element2DGraphique(Texture2DSprites texture2DSprites, Color couleur, float taille)
            : this(texture2DSprites, couleur, taille, default(Vector2?), default(float?))
        { }

        public Element2DGraphique(Texture2D texture2D, Color couleur, float taille, Vector2? origin, float? angleFixe)
            : this(new Texture2DSprites(texture2D), couleur, taille, origin, angleFixe)
        { }

        public Element2DGraphique(Texture2DSprites texture2DSprites, Color couleur, float taille, Vector2? origin, float? angleFixe)
            :base()
        {
            this.Texture = texture2DSprites;
            this.Couleur = couleur;
            this.Taille = taille;
            this.Origin = origin;
            this.AngleFixe = angleFixe;

            // Runs after Couleur is assigned, so with a non-empty sheet the sprite's base alpha,
            // applied through SetTransparence, replaces the couleur argument.
            if (texture2DSprites != null)
            {
                this.SetToDefaultSprite();
            }

            // The origin defaults to the sheet's centre point only when none was passed.
            if (this.Origin == null && this.Texture != null)
            {
                this.SetOrigin(PositionElement2D.Centre);
            }

            // Set last, so it overrides the moving-or-still decision SetSpriteCourant made.
            this.IsAnimationEnabled = true;
        }

        public void SetOrigin(PositionElement2D positionElement)
        {
            if (this.Texture != null)
            {
                this.Origin = this.Texture.GetPositionPoint(positionElement);
            }
        }


        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            if (IsActive)
            {
                // Animates only sprites with more than one frame and a positive rate, and only
                // while the movement state matches the sprite's AnimeSiMobile or AnimeSiImmobile
                // flag.
                if (this.IsAnimationEnabled && this.SpriteCourant != null && this.SpriteCourant.NombreTextures > 1 && this.SpriteCourant.FrameParSeconde > 0)
                {
                    if ((this.IsMoving && this.SpriteCourant.AnimeSiMobile) || (!this.IsMoving && this.SpriteCourant.AnimeSiImmobile))
                    {
                        this.DelaiProchaineFrame = this.DelaiProchaineFrame.Add(TimeSpan.FromMilliseconds(-(gameTime.ElapsedGameTime.TotalMilliseconds * multiplicateurVitesse)));

                        // At most one frame advances per call, and any overshoot below zero is
                        // dropped when the delay is reloaded.
                        if (this.DelaiProchaineFrame < TimeSpan.Zero)
                        {
                            DelaiProchaineFrame = TimeSpan.FromSeconds(1 / SpriteCourant.FrameParSeconde);

                            if (this.SpriteCourant.NombreTextures > (this.IndexTextureSpriteCourant + 1))
                            {
                                this.IndexTextureSpriteCourant += 1;
                            }
                            else
                            {
                                // At the last frame, Loop restarts at 0, Reset shows frame 0 and
                                // stops, and Stay keeps the last frame and stops. Any other value
                                // leaves the last frame in place and repeats this check each
                                // period.
                                switch (this.SpriteCourant.TypeAnimation)
                                {
                                    case TypeAnimation.Loop:
                                        this.IndexTextureSpriteCourant = 0;
                                        break;
                                    case TypeAnimation.Reset:
                                        this.IndexTextureSpriteCourant = 0;
                                        this.IsAnimationEnabled = false;
                                        break;
                                    case TypeAnimation.Stay:
                                        this.IsAnimationEnabled = false;
                                        break;
                                }
                            }
                        }
                    }
                }

                if (this.TempsFade > 0 && this.Couleur.A > 0)
                {
                    // Alpha falls by 255 / TempsFade per scaled second. Example: TempsFade 2 at
                    // 1/60 s per frame gives 2.125 a step; from 255, the byte cast truncates
                    // 252.875 to 252.
                    float newA = (255f / this.TempsFade) * (float)(gameTime.ElapsedGameTime.TotalSeconds) * multiplicateurVitesse;
                    this.SetTransparence((byte)MathHelper.Clamp(this.Couleur.A - newA, 0, 255));
                }
                else if (this.TempsFade < 0 && this.Couleur.A < 255)
                {
                    float newA = (255f / -this.TempsFade) * (float)(gameTime.ElapsedGameTime.TotalSeconds) * multiplicateurVitesse;
                    // Rounded up, so that a step below one still fades in.
                    this.SetTransparence((byte)Math.Ceiling(MathHelper.Clamp(this.Couleur.A + newA, 0, 255)));
                }
            }

            // Called outside the IsActive test; the base repeats that test before rotating and
            // updating the children.
            base.Update(gameTime, multiplicateurVitesse);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (IsActive)
            {
                if (this.Texture != null && this.Texture.Texture != null)
                {
                    // The sheet picks the source rectangle from the current sprite and frame
                    // index.
                    Rectangle recVisible = this.Texture.GetRectangleVisible(this.SpriteCourant, this.IndexTextureSpriteCourant);
                    Vector2 origin = this.Origin == null ? Vector2.Zero : this.Origin.Value;
                    // Angle is in degrees and includes the parent's when linked, while AngleFixe
                    // is taken as radians.
                    float angle = this.AngleFixe == null ? MathHelper.ToRadians(Angle) : this.AngleFixe.Value;
                    // Drawing at Position + origin with the same origin puts the texture's
                    // top-left at Position + origin × (1 − Taille). At Taille 1 that is Position;
                    // with origin (16, 16) and Taille 2 it is Position − (16, 16).
                    spriteBatch.Draw(this.Texture.Texture, Position + origin, recVisible, this.Couleur, angle, origin, this.Taille, this.SpriteEffects, this.Profondeur);
                }
            }

            // Children are drawn whether or not this element is active; each graphic child checks
            // its own IsActive.
            base.Draw(spriteBatch);
        }

        public bool ContainsSprite(string nom)
        {
            if (this.Texture != null && this.Texture.Sprites != null && this.Texture.Sprites.ContainsKey(nom))
            {
                return true;
            }
            else
                return false;
        }

        public void SetToDefaultSprite()
        {
            if (this.Texture != null && this.Texture.Sprites != null && this.Texture.Sprites.Count > 0)
            {
                // Takes the first key in the sheet's sprite enumeration order.
                this.SetSpriteCourant(this.Texture.Sprites.First().Key);
            }
        }

        public void SetSpriteCourant(string nom)
        {
            this.SetSpriteCourant(nom, 0);
        }

        public void SetSpriteCourant(int indexSprite)
        {
            this.SetSpriteCourant(indexSprite, 0);
        }

        public void SetSpriteCourant(string nom, int indexDepart)
        {
            // Throws when there is no sheet or the name is unknown.
            if (this.Texture != null && this.Texture.Sprites != null && this.Texture.Sprites.ContainsKey(nom))
            {
                this.SpriteCourant = this.Texture.Sprites[nom];
                // SpriteCourant is assigned first, so the index setter clamps against the new
                // sprite's frame count.
                this.IndexTextureSpriteCourant = indexDepart;

                // Replaces any tint with the sprite's base alpha in premultiplied white.
                this.SetTransparence(this.SpriteCourant.CouleurAlphaBase);

                this.IsAnimationEnabled = (this.SpriteCourant.AnimeSiImmobile && !this.IsMoving) || (this.SpriteCourant.AnimeSiMobile && this.IsMoving);

                this.TempsFade = this.SpriteCourant.TempsFadeBase;

                // The delay is loaded only when animation starts enabled; otherwise it keeps its
                // previous value.
                if (this.IsAnimationEnabled && this.SpriteCourant.FrameParSeconde > 0)
                {
                    this.DelaiProchaineFrame = TimeSpan.FromSeconds(1f / SpriteCourant.FrameParSeconde);
                }
            }
            else
                throw new Exception(string.Format("Le sprite '{0}' n'existe pas", nom));
        }

        public void SetSpriteCourant(int indexSprite, int indexDepart)
        {
            // A negative index passes this count check, and ElementAt then throws
            // ArgumentOutOfRangeException.
            if (this.Texture != null && this.Texture.Sprites != null && this.Texture.Sprites.Count > indexSprite)
            {
                this.SetSpriteCourant(this.Texture.Sprites.ElementAt(indexSprite).Key, indexDepart);
            }
            else
                throw new Exception(string.Format("Le sprite d'index '{0}' n'existe pas", indexSprite));
        }

        ////////////////////
        // UTILITAIRES
        ////////////////////
        public override bool IntersectRectangle(Rectangle rectangle)
        {
            if (this.Texture != null)
            {
                // Needs both an overlap with the unscaled, unrotated sprite box at Position sized
                // by TaileSprite and the base test. The base test requires PositionCentre inside
                // the rectangle and every child to pass, so a sprite that touches the rectangle
                // with its centre outside returns false.
                return rectangle.Intersects(new Rectangle((int)this.Position.X, (int)this.Position.Y, (int)this.Texture.TaileSprite.X, (int)this.Texture.TaileSprite.Y)) && base.IntersectRectangle(rectangle);
            }
            else
                return base.IntersectRectangle(rectangle);
        }
    }
}
