/*
 * Text element drawn with a SpriteFont whose alpha can fade each frame: Update moves Couleur.A
 * toward 0 or 255 at a rate set by TempsFade, then Draw renders Texte at Position with the current
 * colour, angle, scale and depth. Content serialisation keeps only the font and size; text,
 * origin, effects and fade are set in code.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ALRIMEX.Library.Graphisme2D.Elements
{
    public class Element2DTexte : Element2D
    {
        [ContentSerializer(Optional = true)]
        public SpriteFont SpriteFont { get; set; }
        [ContentSerializerIgnore]
        public string Texte { get; set; }
        [ContentSerializer(Optional = true)]
        public float Taille { get; set; }
        [ContentSerializerIgnore]
        public Vector2? Origin { get; set; }
        [ContentSerializerIgnore]
        public SpriteEffects SpriteEffects { get; set; }
        /// <summary>
        /// Temps pour le fade
        /// TempsFade > 0 => vers le transparent
        /// TempsFade < 0 => vers l'opaque
        /// </summary>
        [ContentSerializerIgnore]
        public float TempsFade { get; set; }

        public Element2DTexte() : this(null)
        {
        }

        public Element2DTexte(SpriteFont spriteFont) : this(spriteFont, null)
        {
        }

        public Element2DTexte(SpriteFont spriteFont, string texte) : this(spriteFont, texte, Color.Black)
        {
        }

        /// <summary>
        /// Every shorter constructor ends here, giving a scale of 1, no origin, no sprite effect
        /// and, unless a colour is passed, black text.
        /// </summary>
        public Element2DTexte(SpriteFont spriteFont, string texte, Color couleur) : base()
        {
            SpriteFont = spriteFont;
            Texte = texte;
            Taille = 1.0f;
            Origin = null;
            SpriteEffects = SpriteEffects.None;
            Couleur = couleur;
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            if (TempsFade > 0 && this.Couleur.A > 0)
            {
                // The step is the alpha a full fade loses per second times the frame time; for
                // example TempsFade 2, a 1/60 s frame and multiplier 1 give 2.125, so 255 becomes
                // 252 after the byte cast truncates.
                float dep = 255.0f / TempsFade * (float)gameTime.ElapsedGameTime.TotalSeconds * multiplicateurVitesse;
                SetTransparence((byte)MathHelper.Clamp(this.Couleur.A - dep, 0.0f, 255.0f));
            }
            else if (TempsFade < 0 && this.Couleur.A < 255)
            {
                // A negative TempsFade is negated so that the step stays positive while fading
                // toward opaque; rounding up keeps a step below one from being lost in the cast.
                float dep = 255.0f / -TempsFade * (float)gameTime.ElapsedGameTime.TotalSeconds * multiplicateurVitesse;
                SetTransparence((byte)System.Math.Ceiling(MathHelper.Clamp(this.Couleur.A + dep, 0.0f, 255.0f)));
            }
            base.Update(gameTime, multiplicateurVitesse);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (IsActive)
            {
                // Nothing is drawn without both a text and a font, but base.Draw still runs.
                if (this.Texte != null && this.SpriteFont != null)
                {
                    // A null Origin draws from Vector2.Zero, the text's top-left corner.
                    spriteBatch.DrawString(this.SpriteFont, this.Texte, Position, this.Couleur, Angle, this.Origin != null ? this.Origin.Value : Vector2.Zero, this.Taille, this.SpriteEffects, Profondeur);
                }
            }
            base.Draw(spriteBatch);
        }

        public static readonly string NomDefault = "ComposantTexteDefault";
    }
}
