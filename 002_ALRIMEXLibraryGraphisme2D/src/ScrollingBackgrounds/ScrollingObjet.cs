/*
 * Spawns scattered decorations along a ScrollingBackground: as the background scrolls it counts
 * scrolled distance and, each time DistanceApparition is covered, may add a copy of one of its
 * sprites at the incoming edge of its strip. The copies live in ObjetsCourants, move with the
 * scroll each Update, are dropped once fully outside the strip, and are the only thing Draw
 * renders. A private Random, seeded lazily from the parent's, drives spawning, sprite choice, size
 * and flipping. ToXElement extends the base XML with the spawn settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.Library.Graphisme2D.ScrollingBackgrounds
{
    public class ScrollingObjet: ScrollingElement
    {
        /// <summary>
        /// Scrolled distance in pixels between two spawn attempts.
        /// </summary>
        public float DistanceApparition { get; set; }
        protected float DistanceApparitionCourante { get; set; }
        /// <summary>
        /// Chance in percent, 0 to 100, that an attempt actually adds an object.
        /// </summary>
        public int PourcentageApparition { get; set; }
        [ContentSerializerAttribute(Optional = true)]
        protected int? PourcentageTailleMin { get; set; }
        [ContentSerializerAttribute(Optional = true)]
        protected int? PourcentageTailleMax { get; set; }
        [ContentSerializerAttribute(Optional = true)]
        protected int? ProbabiliteFlipHorizontale { get; set; }
        [ContentSerializerAttribute(Optional = true, CollectionItemName = "Sprite")]
        public List<string> SpritesAUtiliser { get; set; }
        /// <summary>
        /// Objects currently on screen; filled only by Update and not serialised.
        /// </summary>
        [ContentSerializerIgnore]
        public List<Element2DGraphique> ObjetsCourants { get; set; }
        protected Random Random { get; set; }

        /// <summary>
        /// With no texture and a 0 percent chance, a default instance spawns nothing until its
        /// settings are loaded or set.
        /// </summary>
        public ScrollingObjet() : this(null, 100.0f, 0, PositionBackground.Bas, 0)
        {
        }

        public ScrollingObjet(Texture2DSprites texture2DSprites, float distanceApparition, int pourcentageApparition, PositionBackground positionElement, int ordre, params string[] spritesAUtiliser) : this(texture2DSprites, 100, distanceApparition, pourcentageApparition, positionElement, ordre, spritesAUtiliser)
        {
        }

        public ScrollingObjet(Texture2DSprites texture2DSprites, int pourcentageVitesse, float distanceApparition, int pourcentageApparition, PositionBackground positionElement, int ordre, params string[] spritesAUtiliser) : this(texture2DSprites, pourcentageVitesse, Color.White, 1.0f, distanceApparition, pourcentageApparition, positionElement, ordre, spritesAUtiliser)
        {
        }

        public ScrollingObjet(Texture2DSprites texture2DSprites, int pourcentageVitesse, Color couleur, float taille, float distanceApparition, int pourcentageApparition, PositionBackground positionElement, int ordre, params string[] spritesAUtiliser) : base(texture2DSprites, pourcentageVitesse, positionElement, ordre, couleur, taille)
        {
            DistanceApparition = distanceApparition;
            // Starting at half the distance shifts the first attempt: with positive VitesseScroll
            // it comes after 1.5 times DistanceApparition of scroll, with negative after 0.5, and
            // each later one after a full distance.
            DistanceApparitionCourante = distanceApparition / 2.0f;
            PourcentageApparition = pourcentageApparition;
            if (spritesAUtiliser != null && spritesAUtiliser.Length > 0)
                this.SpritesAUtiliser = spritesAUtiliser.ToList();
            ObjetsCourants = new List<Element2DGraphique>();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (ObjetsCourants != null && ObjetsCourants.Count > 0)
            {
                foreach (Element2DGraphique e in ObjetsCourants)
                {
                    e.Draw(spriteBatch);
                }
            }
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            Rectangle zoneDessin = ZoneDessin;
            if (!zoneDessin.IsEmpty && Parent != null)
            {
                // Created on the first Update that has a parent, seeded from the parent's Random
                // offset by the two percentages; Math.Abs keeps the seed non-negative.
                if (Random == null)
                    Random = new Random(Math.Abs(Parent.Random.Next() - this.PourcentageApparition - this.PourcentageVitesse));
                // Example: VitesseScroll 200 and PourcentageVitesse 50 give 100 pixels per second,
                // so a 1/60 s frame takes about 1.67 off the counter.
                DistanceApparitionCourante -= (float)((Parent.VitesseScroll * gameTime.ElapsedGameTime.TotalSeconds * PourcentageVitesse) / 100.0f);
                // At most one attempt per Update, however far the frame scrolled; the counter
                // keeps the excess for the next frames.
                if (Math.Abs(DistanceApparitionCourante) > DistanceApparition)
                {
                    Vector2 pos = Vector2.Zero;
                    // Negative scroll pushes the counter up and spawns at the left edge; positive
                    // scroll pushes it down and spawns at the right edge, where objects move in
                    // from.
                    if (DistanceApparitionCourante > DistanceApparition)
                    {
                        pos = new Vector2(ZoneDessin.Left, ZoneDessin.Top);
                        DistanceApparitionCourante -= DistanceApparition;
                    }
                    else if (DistanceApparitionCourante < -DistanceApparition)
                    {
                        pos = new Vector2(ZoneDessin.Right, ZoneDessin.Top);
                        DistanceApparitionCourante += DistanceApparition;
                    }
                    // Next(0, 100) returns 0 to 99, so a percentage of 0 never spawns and 100 always
                    // does.
                    if (Random.Next(0, 100) < PourcentageApparition)
                    {
                        string sprite = null;
                        if (this.SpritesAUtiliser != null && SpritesAUtiliser.Count > 0)
                        {
                            sprite = SpritesAUtiliser[Random.Next(0, SpritesAUtiliser.Count)];
                        }
                        else
                        {
                            // With no SpritesAUtiliser list, any sprite of the texture can be
                            // picked, by its Nom.
                            sprite = Texture.Sprites.ElementAt(Random.Next(0, Texture.Sprites.Count)).Value.Nom;
                        }
                        // The copy shares this element's texture and depth.
                        Element2DGraphique e = new Element2DGraphique(Texture, pos, this.Profondeur);
                        e.SetSpriteCourant(sprite);
                        if (this.PourcentageTailleMin != null || this.PourcentageTailleMax != null)
                        {
                            // Next excludes its upper bound: min 50 with max unset gives 50 to 99,
                            // hence Taille 0.50 to 0.99; an unset min means 0, and a min above the
                            // max makes Random.Next throw.
                            e.Taille = Random.Next(this.PourcentageTailleMin != null ? this.PourcentageTailleMin.Value : 0, this.PourcentageTailleMax != null ? this.PourcentageTailleMax.Value : 100) / 100.0f;
                            // Moves the copy down by half the height it lost: sprite height 100
                            // and Taille 0.6 add 20, keeping it centred on the unscaled sprite.
                            e.SetPosition(new Vector2(e.Position.X, e.Position.Y + Texture.TaileSprite.Y * (1 - e.Taille) / 2.0f));
                        }
                        if (this.ProbabiliteFlipHorizontale != null)
                        {
                            // ProbabiliteFlipHorizontale is a percentage, drawn the same way as
                            // PourcentageApparition.
                            if (Random.Next(0, 100) < ProbabiliteFlipHorizontale.Value)
                            {
                                e.SpriteEffects = SpriteEffects.FlipHorizontally;
                            }
                        }
                        ObjetsCourants.Add(e);
                    }
                }
                if (ObjetsCourants != null && ObjetsCourants.Count > 0)
                {
                    for (int i = 0; i < ObjetsCourants.Count; i++)
                    {
                        // Moves each copy by the same distance the counter lost this frame.
                        ObjetsCourants[i].Move(-new Vector2((float)((Parent.VitesseScroll * gameTime.ElapsedGameTime.TotalSeconds * this.PourcentageVitesse) / 100.0f), 0.0f));
                        // Dropped once its unscaled right edge passes the strip's left edge or its
                        // left edge passes the right edge; i-- keeps the next item from being
                        // skipped after RemoveAt.
                        if (ObjetsCourants[i].Position.X + ObjetsCourants[i].Texture.TaileSprite.X < ZoneDessin.Left || ObjetsCourants[i].Position.X > ZoneDessin.Right)
                        {
                            ObjetsCourants.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
            // Runs even without a parent or strip, so existing copies still receive Update.
            if (ObjetsCourants != null && ObjetsCourants.Count > 0)
            {
                foreach (Element2DGraphique e in ObjetsCourants)
                {
                    e.Update(gameTime);
                }
            }
            base.Update(gameTime, multiplicateurVitesse);
        }

        /// <summary>
        /// Optional settings are written only when set; the counter and the current objects are not
        /// saved.
        /// </summary>
        public override System.Xml.Linq.XElement ToXElement(string nomRoot)
        {
            System.Xml.Linq.XElement e = base.ToXElement(nomRoot);
            e.Add(
                          new System.Xml.Linq.XElement("DistanceApparition", this.DistanceApparition),
                          new System.Xml.Linq.XElement("PourcentageApparition", this.PourcentageApparition)
                          );
            if (this.PourcentageTailleMin != null)
                e.Add(new System.Xml.Linq.XElement("PourcentageTailleMin", this.PourcentageTailleMin));
            if (this.PourcentageTailleMax != null)
                e.Add(new System.Xml.Linq.XElement("PourcentageTailleMax", this.PourcentageTailleMax));
            if (this.ProbabiliteFlipHorizontale != null)
                e.Add(new System.Xml.Linq.XElement("ProbabiliteFlipHorizontale", this.ProbabiliteFlipHorizontale));
            if (this.SpritesAUtiliser != null && this.SpritesAUtiliser.Count > 0)
            {
                System.Xml.Linq.XElement spr = new System.Xml.Linq.XElement("SpritesAUtiliser");
                foreach (string sprite in this.SpritesAUtiliser)
                {
                    spr.Add(new System.Xml.Linq.XElement("Sprite", sprite));
                }
                e.Add(spr);
            }
            return e;
        }
    }
}
