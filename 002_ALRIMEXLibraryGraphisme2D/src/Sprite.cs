/*
 * Describes a named run of consecutive cells on a sprite sheet, together with its frame rate,
 * animation mode, base fade time and base alpha. Every constructor chains down to the full one,
 * which checks the name and the cell count. Texture2DSprites uses NombreTextures to decide where
 * the next sprite's cells begin.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALRIMEX.Library.Graphisme2D
{
    public class Sprite
    {
        /// <summary>
        /// Nom du Composant de texture (Animation, image variabe sur une texture)
        /// </summary>
        [ContentSerializer(Optional = true)]
        public string Nom { get; set; }

        /// <summary>
        /// Nombre de textures (Animation, image variable)
        /// </summary>
        [ContentSerializer(Optional = true)]
        public int NombreTextures { get; set; }

        /// <summary>
        /// Nombre de frames que le composant de texture une composante variable (Animation de point vol d'un oiseau, etc.)
        /// </summary>
        [ContentSerializer(Optional = true)]
        public float FrameParSeconde { get; set; }

        [ContentSerializer(Optional = true)]
        public TypeAnimation TypeAnimation { get; set; }

        [ContentSerializer(Optional = true)]
        public bool AnimeSiMobile { get; set; }

        [ContentSerializer(Optional = true)]
        public bool AnimeSiImmobile { get; set; }

        [ContentSerializer(Optional = true)]
        public float TempsFadeBase { get; set; }

        [ContentSerializer(Optional = true)]
        public byte CouleurAlphaBase { get; set; }
        
        #region Constructeurs

        /// <summary>
        /// The default name "Default" equals the initial value of Texture2DSprites.NomSpriteDefaut.
        /// </summary>
        public Sprite(): this ("Default")
        {
        }

        public Sprite(string nom) : this(nom, 1, 0)
        {
        }

        /// <summary>
        /// With one cell and 0 frames per second, the sprite is effectively a still image.
        /// </summary>
        public Sprite(string nom, int nombreTextures, float frameParSeconde) : this(nom, nombreTextures, frameParSeconde, TypeAnimation.Loop, 0)
        {
        }

        /// <summary>
        /// Chains with base alpha 255, animating while moving and not animating while still.
        /// </summary>
        public Sprite(string nom, int nombreTextures, float frameParSeconde, TypeAnimation typeAnimation, float tempsFade): this(nom, nombreTextures, frameParSeconde, typeAnimation, tempsFade, 255, true, false)
        {
        }

        public Sprite(string nom, int nombreTextures, float frameParSeconde, TypeAnimation typeAnimation, float tempsFade, byte couleurAlphaBase, bool animeSiMobile, bool animeSiImmobile)
        {
            // A null or empty name throws, since the name is the key in Texture2DSprites'
            // dictionaries.
            if (string.IsNullOrEmpty(nom))
                throw new Exception("Le nom d'un composant de texture ne peut pas être vide");
            // Only zero is rejected here; the count is not otherwise range-checked.
            if (nombreTextures == 0)
                throw new Exception("Le nombre de texture ne peut pas être de 0");
            this.Nom = nom;
            this.NombreTextures = nombreTextures;
            this.FrameParSeconde = frameParSeconde;
            this.TypeAnimation = typeAnimation;
            this.TempsFadeBase = tempsFade;
            this.CouleurAlphaBase = couleurAlphaBase;
            this.AnimeSiMobile = animeSiMobile;
            this.AnimeSiImmobile = animeSiImmobile;
        }
        #endregion
    }
}
