/*
 * Draws an achievement as a composite 2D element whose parts are stored as named components. The
 * parts are optional images for the achievement, its name and its points, a title text and an
 * optional description text. The constructor builds and positions only the parts that get a
 * texture or font, except the title, which is always built. SetSucces then fills the parts from a
 * Succes: the achievement and name images switch to a sprite named after the achievement or given
 * explicitly, the points image switches to the sprite named by the point count, and the texts take
 * its title and description. SuccessManager calls it on a notification's foreground.
 */
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace ALRIMEX.Library.GamePlay.Success
{
    public class SuccesDrawable:Element2DGraphique
    {
        public string NomSucces { get; set; }

        /// <summary>
        /// Each part accessor follows one pattern: the getter returns null when the key is absent
        /// or the component has another type, and the setter adds or replaces the component under
        /// its key.
        /// </summary>
        protected Element2DGraphique ElementImageNom { get { return Composants != null && Composants.ContainsKey("ImageNom") ? Composants["ImageNom"] as Element2DGraphique : null; } set { AddOrUpdateComposant("ImageNom", value); } }

        protected Element2DGraphique ElementImageSucces { get { return Composants != null && Composants.ContainsKey("ImageSucces") ? Composants["ImageSucces"] as Element2DGraphique : null; } set { AddOrUpdateComposant("ImageSucces", value); } }

        protected Element2DGraphique ElementImagePoints { get { return Composants != null && Composants.ContainsKey("ImagePoints") ? Composants["ImagePoints"] as Element2DGraphique : null; } set { AddOrUpdateComposant("ImagePoints", value); } }

        protected Element2DTexte ElementTexteTitre { get { return Composants != null && Composants.ContainsKey("TexteTitre") ? Composants["TexteTitre"] as Element2DTexte : null; } set { AddOrUpdateComposant("TexteTitre", value); } }

        protected Element2DTexte ElementDescription { get { return Composants != null && Composants.ContainsKey("Description") ? Composants["Description"] as Element2DTexte : null; } set { AddOrUpdateComposant("Description", value); } }

        public SuccesDrawable(Texture2DSprites textureSucces, Vector2 positionSucces, Texture2DSprites textureNom, Vector2 positionNom, Texture2DSprites texturePoints, Vector2 positionPoints, SpriteFont spriteFontTexteTitre, Vector2 positionTexteTitre)
            :this(textureSucces, positionSucces, textureNom, positionNom, texturePoints, positionPoints,spriteFontTexteTitre, positionTexteTitre, null, Vector2.Zero)
        {
        }
        public SuccesDrawable(Texture2DSprites textureSucces, Vector2 positionSucces, Texture2DSprites textureNom, Vector2 positionNom,Texture2DSprites texturePoints,Vector2 positionPoints, SpriteFont spriteFontTexteTitre, Vector2 positionTexteTitre, SpriteFont spriteFontDescription, Vector2 positionDescription)
        {
            if (textureSucces != null)
            {
                ElementImageSucces = new Element2DGraphique(textureSucces);
                ElementImageSucces.SetPosition(positionSucces);
            }
            if (textureNom != null)
            {
                ElementImageNom = new Element2DGraphique(textureNom);
                ElementImageNom.SetPosition(positionNom);
            }
            if(texturePoints != null)
            {
                ElementImagePoints = new Element2DGraphique(texturePoints);
                ElementImagePoints.SetPosition(positionPoints);
            }
            // The title element is created even when spriteFontTexteTitre is null, so SetSucces
            // always finds it.
            ElementTexteTitre = new Element2DTexte(spriteFontTexteTitre, null);
            ElementTexteTitre.SetPosition(positionTexteTitre);
            if (spriteFontDescription != null)
            {
                ElementDescription = new Element2DTexte(spriteFontDescription, null);
                ElementDescription.SetPosition(positionDescription);
            }

        }

        /// <summary>
        /// Uses the achievement's own name as the sprite name, and a null achievement is ignored.
        /// </summary>
        public void SetSucces(Succes succes)
        {
            if (succes != null)
            {
                SetSucces(succes, succes.Nom);
            }
            
        }
        /// <summary>
        /// Parts that were never built are skipped, so a drawable without a points texture still
        /// accepts any achievement.
        /// </summary>
        public void SetSucces(Succes succes, string nomSprite)
        {
            if (succes != null)
            {
                NomSucces = succes.Nom;
                if(ElementImageSucces != null)
                {
                    ElementImageSucces.SetSpriteCourant(nomSprite);
                }
                if (ElementImageNom != null)
                {
                    ElementImageNom.SetSpriteCourant(nomSprite);
                }
                if(ElementImagePoints != null)
                {
                    // The points sprite is chosen by the point count as text: an achievement worth
                    // 50 points selects the sprite named "50".
                    ElementImagePoints.SetSpriteCourant(succes.Points.ToString());
                }
                if (ElementTexteTitre != null)
                {
                    ElementTexteTitre.Texte = succes.Titre;
                }
                if (ElementDescription != null)
                {
                    ElementDescription.Texte = succes.Description;
                }
            }
        }



        

        /// <summary>
        /// Adds nothing to the base drawing, and the named components are handled by
        /// Element2DGraphique.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
