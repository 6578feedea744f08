/*
 * Gives an element hit points (Vie out of VieMax) and can draw a health bar at its position on top
 * of the base drawing. The bar has three layers: an outline, an inner empty area inset by one
 * pixel, and a filled part whose width follows Vie / VieMax. The scalar and colour settings are
 * content-serializable and optional, while the textures are ignored by the serializer and must be
 * assigned in code.
 */
using System.Xml.Serialization;
using static System.Math;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ALRIMEX.Library.Graphisme2D.Elements
{
        public class Element2DDestructible : Element2D
    {
        #region Proprietes

        [ContentSerializer(Optional = true)]
        public string AssetTextureBarreDeVie { get; set; }
        [ContentSerializerIgnore()]
        public Texture2D TextureBarreDeVie { get; set; }
        [ContentSerializerIgnore()]
        public Texture2D TextureBarreDeViePleine { get; set; }

        [ContentSerializer(Optional = true)]
        public int VieMax { get; set; }
        [ContentSerializer(Optional = true)]
        public int Vie { get; set; }

        [ContentSerializer(Optional = true)]
        public bool AfficherBarreDeVie { get; set; }
        [ContentSerializer(Optional = true)]
        public Color CouleurBarreDeVie { get; set; }
        [ContentSerializer(Optional = true)]
        public Color CouleurContour { get; set; }
        [ContentSerializer(Optional = true)]
        public Color CouleurVide { get; set; }
        
        #endregion

        #region Constructeurs
        
        public static readonly string NomDefault = "ComposantDestructibleDefault";

        /// <summary>
        /// Defaults to one point of life, no bar texture, a hidden bar and white for all three
        /// colours.
        /// </summary>
        public Element2DDestructible() : this(1, null, false, Color.White, Color.White, Color.White)
        {
        }

        /// <summary>
        /// Initialise l'element de base
        /// </summary>
        public Element2DDestructible(int vieMax, Texture2D textureBarreDeVie, bool afficherBarreDeVie, Color couleurBarreDeVie, Color couleurContour, Color couleurVide) : base()
        {
            VieMax = vieMax;
            // A new element starts at full life.
            Vie = vieMax;
            TextureBarreDeVie = textureBarreDeVie;
            AfficherBarreDeVie = afficherBarreDeVie;
            CouleurBarreDeVie = couleurBarreDeVie;
            CouleurContour = couleurContour;
            CouleurVide = couleurVide;
            // The three bar layers are drawn at Profondeur + 0.00002, Profondeur + 0.00001 and
            // Profondeur, so they always keep the same order relative to each other.
            Profondeur = -0.002f;
        }

        #endregion

        #region Methodes

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            base.Update(gameTime, multiplicateurVitesse);
        }
        
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Requiring VieMax != 0 here also protects the division used to compute the bar width.
            if (IsActive && AfficherBarreDeVie && TextureBarreDeVie != null && VieMax != 0)
            {
                spriteBatch.Draw(TextureBarreDeVie, this.Position, default(Rectangle?), CouleurContour, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, Profondeur + 0.00002f);
                // The inner area uses the source rectangle (1, 1, W-2, H-2) drawn one pixel in,
                // leaving a one-pixel border of the outline colour visible.
                spriteBatch.Draw(TextureBarreDeVie, this.Position + new Vector2(1, 1), new Rectangle?(new Rectangle(1, 1, TextureBarreDeVie.Width- 2, TextureBarreDeVie.Height - 2)), CouleurVide, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, Profondeur + 0.00001f);
                // Integer division happens before subtracting the border, e.g. Vie 30, VieMax 100
                // and width 52 give 1560 / 100 = 15, minus 2 = 13 pixels; at Vie 0 the result is
                // -2 and no fill is drawn.
                int largeurBarreDeVie = (this.Vie * TextureBarreDeVie.Width) / this.VieMax - 2;
                if (largeurBarreDeVie > 0 )
                {
                    // If a dedicated full-bar texture is set, the fill is drawn from it; otherwise
                    // the outline texture is reused, and the height always comes from
                    // TextureBarreDeVie.
                    spriteBatch.Draw((TextureBarreDeViePleine != null ? TextureBarreDeViePleine: TextureBarreDeVie), Position + new Vector2(1, 1), new Rectangle?(new Rectangle(0, 0, largeurBarreDeVie, TextureBarreDeVie.Height - 2)), CouleurBarreDeVie, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, Profondeur);
                }
            }
            // The base drawing runs whether or not the bar was shown.
            base.Draw(spriteBatch);
        }

        #endregion
    }
}
