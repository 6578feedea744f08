/*
 * Wraps a sheet texture that is cut into equal cells of size TaileSprite and numbered row by row,
 * from left to right. A dictionary of named Sprites gives each sprite its own consecutive run of
 * cells. IndexBaseSprites records the first cell of each run, in the order the sprites were
 * supplied. GetRectangleVisible turns a sprite and frame number into the source rectangle on the
 * sheet. Assigning Texture fills in a default cell size and default sprites when none exist yet.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.Library.Graphisme2D
{
    public class Texture2DSprites
    {
        /// <summary>
        /// Texture de base de la classe
        /// </summary>
        private Texture2D texture;

        /// <summary>
        /// Nom du composant de la texture par defaut
        /// </summary>
        public static string NomSpriteDefaut = "Default";

        /// <summary>
        /// Dictionnaire des compeosants de texture (valeur: utilisé pour composer le dictionnaire des premiers index)
        /// </summary>
        [ContentSerializerIgnore()]
        protected Dictionary<string, int> IndexBaseSprites { get; set; }
        
        #region Proprietes

        /// <summary>
        /// Nom de la texture de base à charger pour généré this.Texture en utilisant le gestionnaire de contenu
        /// </summary>
        public string AssetTexture { get; set; }

        /// <summary>
        /// Texture de base
        /// Une texture peut contenir plusieurs sous textures (TaileSprite.X * TaileSprite.Y)
        /// </summary>
        [ContentSerializerIgnore()]
        public Texture2D Texture 
        {
            get
            {
                return this.texture;
            }
            // If the cell size is still zero, the whole texture becomes a single cell. Sprites are
            // only built when the dictionary is null or empty, so replacing the texture keeps the
            // existing sprites and cell size.
            set 
            {
                this.texture = value;
                if (TaileSprite == Vector2.Zero && value != null)                
                    TaileSprite = new Vector2(value.Width, value.Height);
                if (Sprites == null || Sprites.Count == 0)
                {
                    if(value != null)
                        InitialiseSprites(TaileSprite);
                }
            }
        }
        /// <summary>
        /// Count of whole cells, e.g. a 256x128 texture with 64x64 cells holds 4 * 2 = 8 cells.
        /// </summary>
        [ContentSerializerIgnore()]
        public int NombreSousTextures
        {
            get
            {
                if (Texture == null) return 0;
                else return (int)(Math.Floor(this.Texture.Width / TaileSprite.X) * Math.Floor(this.Texture.Height / TaileSprite.Y));
            }
        }

        [ContentSerializerIgnore()]
        public int NombreSousTexturesParLigne
        {
            // For example, a sheet 256 wide with 64-wide cells has 4 cells per row; any partial
            // cell at the right edge is dropped.
            get
            {
                if (Texture == null) return 0;
                else return (int)Math.Floor(this.Texture.Width / TaileSprite.X);
            }
        }

        /// <summary>
        /// Composant de texture de la texture de base
        /// </summary>
        [ContentSerializer(Optional = true)]
        public Vector2 TaileSprite { get; protected set; }

        /// <summary>
        /// Keyed by Sprite.Nom; InitialiseSprites keeps this dictionary and IndexBaseSprites in
        /// step.
        /// </summary>
        [ContentSerializer(Optional = true, CollectionItemName = "Sprite")]
        public Dictionary<string, Sprite> Sprites { get; set; }
        #endregion

        #region Constructeurs

        /// <summary>
        /// With a null texture the cell count is 0, so the sprite dictionary stays empty until a
        /// texture is assigned.
        /// </summary>
        public Texture2DSprites() : this(null)
        {
        }

        /// <summary>
        /// The cell size is the whole texture, so it ends up with one sprite named NomSpriteDefaut.
        /// </summary>
        public Texture2DSprites(Texture2D texture2D): this(texture2D, (texture2D != null ? new Vector2(texture2D.Width, texture2D.Height) : Vector2.Zero))
        {
        }

        public Texture2DSprites(Texture2D texture2D, Vector2 tailleSprite, params Sprite[] sprites)
        {
            // Setting Texture first runs the setter, which may build default sprites. The next
            // line then rebuilds them with the given cell size and sprites, so the constructor
            // arguments win.
            this.Texture = texture2D;
            InitialiseSprites(tailleSprite, sprites);
        }

        #endregion

        #region Methodes

        public void InitialiseSprites(Vector2 tailleSprite, params Sprite[] sprites)
        {
            // Both dictionaries are replaced, so any previous sprites and base indexes are
            // discarded.
            TaileSprite = tailleSprite;
            Sprites = new Dictionary<string, Sprite> { };
            IndexBaseSprites = new Dictionary<string, int>();
            int indexCourant = 0;
            // The explicit list is used only when its first entry is non-null; otherwise default
            // sprites are generated from the cell count.
            if (sprites != null && sprites.Length > 0 && sprites[0] != null)
            {
                foreach (Sprite composantTexture in sprites)
                {
                    // Two sprites with the same name throw, because the name is the dictionary
                    // key.
                    if (this.Sprites.ContainsKey(composantTexture.Nom))
                        throw new Exception("Les noms des sprites d'une texture doivent être unique");
                    this.Sprites.Add(composantTexture.Nom, composantTexture);
                    this.IndexBaseSprites.Add(composantTexture.Nom, indexCourant);
                    // Base indexes accumulate, e.g. sprites A with 4 cells and B with 3 get bases
                    // 0 and 4, and a third sprite would start at 7.
                    indexCourant += composantTexture.NombreTextures;
                }
            }
            else
            {
                // A single-cell sheet gets one sprite named NomSpriteDefaut. Otherwise each cell
                // becomes its own one-cell sprite named "0", "1", and so on, whose base index
                // equals that number; with no cells none are created.
                if (NombreSousTextures == 1)
                {
                    Sprite sprite = new Sprite(NomSpriteDefaut);
                    this.Sprites.Add(sprite.Nom, sprite);
                    this.IndexBaseSprites.Add(sprite.Nom, indexCourant);
                    indexCourant += 1;
                }
                else
                {
                    for (int i = 0; i < NombreSousTextures; i++)
                    {
                        Sprite composantTexture = new Sprite(i.ToString());
                        this.Sprites.Add(composantTexture.Nom, composantTexture);
                        this.IndexBaseSprites.Add(composantTexture.Nom, indexCourant);
                        indexCourant += composantTexture.NombreTextures;
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty rectangle for a null texture or sprite. The sprite's name must be
        /// present in IndexBaseSprites, otherwise the dictionary lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public Rectangle GetRectangleVisible(Sprite sprite, int indexCourantSprite)
        {
            if (this.Texture == null || sprite == null) return new Rectangle(0, 0, 0, 0);
            int index = this.IndexBaseSprites[sprite.Nom] + indexCourantSprite;
            int y = 0;
            // Row and column come from repeated subtraction, e.g. 4 cells per row and index 9 give
            // y = 2 and column 1, which with 64x64 cells is the rectangle (64, 128, 64, 64).
            while (index >= this.NombreSousTexturesParLigne)
            {
                // With zero cells per row every index stays at or above zero, so without this
                // throw the loop would never end.
                if (this.NombreSousTexturesParLigne == 0)
                    throw new Exception("NombreSousTexturesParLigne est à 0");
                y += 1;
                index = index - this.NombreSousTexturesParLigne;
            }
            // Convert.ToInt32 rounds a fractional cell size to the nearest integer instead of
            // truncating it.
            int largeurVisible = System.Convert.ToInt32(this.TaileSprite.X);
            int hauteurVisible = System.Convert.ToInt32(this.TaileSprite.Y);
            return new Rectangle(index * largeurVisible, y * hauteurVisible, largeurVisible, hauteurVisible);
        }

        public Vector2 GetPositionPoint(PositionElement2D positionElement)
        {
            Vector2 positionRelative = Vector2.Zero;
            // With a zero cell size every anchor point is (0, 0).
            if (TaileSprite != Vector2.Zero)
            {
                switch (positionElement)
                {
                    // Unrecognised values fall through to the top-left corner.
                    default:
                    case PositionElement2D.HautGauche:
                        positionRelative = Vector2.Zero;
                        break;
                    case PositionElement2D.Haut:
                        positionRelative = new Vector2(TaileSprite.X / 2.0f, 0);
                        break;
                    case PositionElement2D.HautDroite:
                        positionRelative = new Vector2(TaileSprite.X, 0);
                        break;
                    case PositionElement2D.Gauche:
                        positionRelative = new Vector2(0, TaileSprite.Y / 2.0f);
                        break;
                    case PositionElement2D.Centre:
                        // For example, a 64x32 cell has its centre at (32, 16); Effet subtracts
                        // this value to centre its graphics.
                        positionRelative = new Vector2(TaileSprite.X / 2.0f, TaileSprite.Y / 2.0f);
                        break;
                    case PositionElement2D.Droite:
                        positionRelative = new Vector2(TaileSprite.X, TaileSprite.Y / 2.0f);
                        break;
                    case PositionElement2D.BasGauche:
                        positionRelative = new Vector2(0, TaileSprite.Y);
                        break;
                    case PositionElement2D.Bas:
                        positionRelative = new Vector2(TaileSprite.X / 2.0f, TaileSprite.Y);
                        break;
                    case PositionElement2D.BasDroite:
                        positionRelative = new Vector2(TaileSprite.X, TaileSprite.Y);
                        break;
                }
            }
            return positionRelative;
        }

        public bool ContainsSprite(string nom)
        {
            return Sprites.ContainsKey(nom);
        }

        #endregion
    }
}
