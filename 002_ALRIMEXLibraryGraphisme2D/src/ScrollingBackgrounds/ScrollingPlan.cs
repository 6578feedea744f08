/*
 * Endless horizontal band for a ScrollingBackground: Update advances the offset Start by the
 * scaled scroll speed, and Draw tiles the current sprite's visible rectangle across the width of
 * the strip, beginning Start pixels into it and wrapping around. The band keeps no copies; each
 * Draw rebuilds the pieces from Start.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ALRIMEX.Library.Graphisme2D.ScrollingBackgrounds
{
    public class ScrollingPlan: ScrollingElement
    {
        /// <summary>
        /// Offset into the source rectangle in pixels; positive scroll increases it, so the band
        /// moves left.
        /// </summary>
        protected float Start { get; set; }

        public ScrollingPlan() : this((Texture2D)null)
        {
        }

        public ScrollingPlan(Texture2D texture2D): this(new Texture2DSprites(texture2D))
        {

        }

        public ScrollingPlan(Texture2DSprites texture2DSprites): this(texture2DSprites, 100, PositionBackground.Bas, 0)
        {
        }

        public ScrollingPlan(Texture2D texture2D, int pourcentageVitesse, PositionBackground positionElement, int ordre) : this(new Texture2DSprites(texture2D), pourcentageVitesse, positionElement, ordre)
        {
        }

        public ScrollingPlan(Texture2DSprites texture2DSprites, int pourcentageVitesse, PositionBackground positionElement, int ordre) : this(texture2DSprites, pourcentageVitesse, positionElement, ordre, Color.White, 1.0f)
        {
        }

        public ScrollingPlan(Texture2DSprites texture2DSprites, int pourcentageVitesse, PositionBackground positionElement, int ordre, Color couleur, float taille): base(texture2DSprites, pourcentageVitesse, positionElement, ordre, couleur, taille)
        {
            Start = 0;
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            // base.Update is not called, so only Start changes here.
            if (this.Parent != null)
                Start += (float)(this.Parent.VitesseScroll * this.PourcentageVitesse * gameTime.ElapsedGameTime.TotalSeconds) / 100.0f;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (IsActive && Texture != null && Texture.Texture != null)
            {
                Rectangle zoneDessin = ZoneDessin;
                if (!zoneDessin.IsEmpty)
                {
                    Rectangle source = Texture.GetRectangleVisible(SpriteCourant, IndexTextureSpriteCourant);
                    // Wraps Start to more than minus the width and less than the width, for
                    // example 450 with width 200 becomes 50.
                    if (Start >= source.Width)
                    {
                        while (Start >= source.Width) { Start -= source.Width; }
                    }
                    if (Start <= -source.Width)
                    {
                        while (Start <= -source.Width) { Start += source.Width; }
                    }
                    int taillePourDessiner = this.ZoneDessin.Width;
                    int debutTxt = (int)Math.Floor(Start);
                    Rectangle rect = Rectangle.Empty;
                    while (taillePourDessiner > 0)
                    {
                        int tailleAAfficher = 0;
                        // A negative start draws the tail of the source first: width 200 and start
                        // -50 take source pixels 150 to 199, then continue at 0.
                        if (debutTxt < 0)
                        {
                            tailleAAfficher = -debutTxt > taillePourDessiner ? taillePourDessiner : -debutTxt;
                            rect = new Rectangle(source.X + source.Width + debutTxt, source.Y, tailleAAfficher, source.Height);
                        }
                        else
                        {
                            // Example: zone width 500, source width 200 and start 150 draw 50
                            // pixels (150 to 199), then 200, 200 and a last 50, filling all 500.
                            tailleAAfficher = source.Width - debutTxt > taillePourDessiner ? taillePourDessiner : source.Width - debutTxt;
                            rect = new Rectangle(source.X + debutTxt, source.Y, tailleAAfficher, source.Height);
                        }
                        // Each piece goes where the earlier ones ended: the zone's left edge plus
                        // the width already drawn, offset by Position.
                        spriteBatch.Draw(this.Texture.Texture, this.Position + new Vector2(ZoneDessin.Left + ZoneDessin.Width - taillePourDessiner, ZoneDessin.Top), rect, Couleur, 0, Vector2.Zero, Taille, SpriteEffects, Profondeur);
                        debutTxt += tailleAAfficher;
                        // After a piece ends at the source's right edge, the next piece restarts
                        // at 0.
                        if (debutTxt >= source.Width)
                        {
                            while (debutTxt >= source.Width)
                            {
                                debutTxt -= source.Width;
                            }
                        }
                        taillePourDessiner -= tailleAAfficher;
                    }
                }
            }
        }
    }
}
