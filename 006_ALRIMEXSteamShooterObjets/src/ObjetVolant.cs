/*
 * Base for flying objects made of named components: a graphic element and an optional destructible
 * element that holds life. Life is read through ElementVie, and an object without that element
 * reads as 0. The constructor sets up the graphic first so that the health bar can be placed
 * relative to the sprite.
 */
namespace ALRIMEX.SteamShooter.Objets;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA;

public abstract class ObjetVolant : ElementIA
{
    public Element2DGraphique ElementGraphique
    {
        get => this.GetFirstOrDefaultComposant<Element2DGraphique>(Element2DGraphique.NomDefault);
        set => this.AddOrUpdateComposant(Element2DGraphique.NomDefault, value, profondeur: -0.0001f);
    }

    public Element2DDestructible ElementVie
    {
        get => this.GetFirstOrDefaultComposant<Element2DDestructible>(Element2DDestructible.NomDefault);
        set
        {
            Vector2 position = new(0, 0);
            // The bar is centered above the sprite; for example, a sprite 100 wide and a bar 40
            // wide give x 30 and y equal to minus the bar height. With no graphic texture the bar
            // sits at x 0.
            if (value.TextureBarreDeVie is not null)
            {
                if (this.ElementGraphique != null && this.ElementGraphique.Texture != null)
                    position = new Vector2((this.ElementGraphique.Texture.TaileSprite.X - value.TextureBarreDeVie.Width) / 2f, -value.TextureBarreDeVie.Height);
                else
                    position = new Vector2(0, -value.TextureBarreDeVie.Height);
            }
            this.AddOrUpdateComposant(Element2DDestructible.NomDefault, value, position, profondeur: -0.0003f);
        }
    }

    public int Vie
    {
        get
        {
            // si on a pas d'élément de vie défini, c'est qu'on a pas prévu l'élément destructible et on le considère à vie 0
            if (this.ElementVie is null) return 0;

            return this.ElementVie.Vie;
        }
        // The setter requires the destructible element, which exists only when the constructor got
        // a life greater than 0.
        set => this.ElementVie.Vie = value;
    }

    public ObjetVolant(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie)
    {
        this.ElementGraphique = new Element2DGraphique(texture);
        // This dereferences texture, so callers must pass a texture.
        this.ElementGraphique.Origin = texture.GetPositionPoint(PositionElement2D.Centre);
        // A life of 0 or less creates no destructible element, so Vie then reads 0.
        if (vie > 0) this.ElementVie = new Element2DDestructible(vie, textureBarreDeVie, true, Color.Green, Color.White, Color.Red);
    }

    public override void Update(GameTime gameTime, float multiplicateurVitesse)
    {
        base.Update(gameTime, multiplicateurVitesse);
    }
}
