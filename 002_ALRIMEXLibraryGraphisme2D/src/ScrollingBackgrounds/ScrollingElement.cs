/*
 * Base for the layers of a ScrollingBackground: it turns Ordre into a draw depth, reads the
 * background through Parent and derives its own strip of the background's ZoneDessin from
 * PositionElement. The strip is cached and recomputed when missing or when the background has
 * moved since the last computation. Subclasses use this strip, PourcentageVitesse and the parent's
 * VitesseScroll to move, and ToXElement serialises the shared settings.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.Library.Graphisme2D.ScrollingBackgrounds
{
    public abstract class ScrollingElement: Element2DGraphique
    {
        [ContentSerializerAttribute(Optional = true)]
        protected int PourcentageVitesse { get; set; }
        [ContentSerializerAttribute(Optional = true)]
        protected PositionBackground PositionElement { get; set; }
        [ContentSerializerAttribute(Optional = true)]
        public int Ordre
        {
            get { return ordre; }
            set
            {
                ordre = value;
                // A higher Ordre gives a smaller depth: Ordre 5 gives -0.005, Ordre 0 gives 0.
                Profondeur = -value / 1000.0f;
            }
        }

        protected ScrollingBackground Parent
        {
            get
            {
                // Null when there is no parent or it is another element type, which makes
                // ZoneDessin empty and stops the subclasses' scrolling work.
                return base.Parent != null && base.Parent is ScrollingBackground ? (ScrollingBackground)base.Parent : null;
            }
        }

        protected Rectangle ZoneDessin
        {
            get
            {
                if (Parent != null)
                {
                    // A change of the background's ZoneDessin alone, with its Position unchanged,
                    // keeps the cached rectangle.
                    if (zoneDessin.IsEmpty || !this.positionParentRef.HasValue || this.positionParentRef.Value != Parent.Position)
                    {
                        zoneDessin = GetZoneDessin(Parent.ZoneDessin);
                        this.positionParentRef = Parent.Position;
                    }
                    return zoneDessin;
                }
                // The subclasses check IsEmpty and skip their scrolling and drawing in that case.
                return Rectangle.Empty;
            }
        }

        Rectangle zoneDessin;
        int ordre;
        Vector2? positionParentRef;

        /// <summary>
        /// Defaults: full scroll speed (100 percent), bottom edge, Ordre 0.
        /// </summary>
        public ScrollingElement(Texture2DSprites texture2DSprites) : this(texture2DSprites, 100, PositionBackground.Bas, 0)
        {
        }

        public ScrollingElement(Texture2DSprites texture2DSprites, int pourcentageVitesse, PositionBackground positionElement, int ordre) : this(texture2DSprites, pourcentageVitesse, positionElement, ordre, Color.White, 1.0f)
        {
        }

        public ScrollingElement(Texture2DSprites texture2DSprites, int pourcentageVitesse, PositionBackground positionElement, int ordre, Color couleur, float taille) : base(texture2DSprites, couleur, taille)
        {
            PourcentageVitesse = pourcentageVitesse;
            PositionElement = positionElement;
            Ordre = ordre;
        }

        /// <summary>
        /// The strip always spans the background's full width and is one sprite (TaileSprite.Y)
        /// tall; only its vertical position depends on PositionElement.
        /// </summary>
        protected Rectangle GetZoneDessin(Rectangle zoneDessinBackGround)
        {
            switch (PositionElement)
            {
                case PositionBackground.Bas:
                    // Placed on the background's bottom edge. For example, Y 0, height 480 and
                    // sprite height 100 give Y = 380.
                    return new Rectangle(zoneDessinBackGround.X, zoneDessinBackGround.Bottom - (int)Texture.TaileSprite.Y, zoneDessinBackGround.Width, (int)Texture.TaileSprite.Y);
                case PositionBackground.Haut:
                    return new Rectangle(zoneDessinBackGround.X, zoneDessinBackGround.Y, zoneDessinBackGround.Width, (int)Texture.TaileSprite.Y);
                case PositionBackground.CentreH:
                    // Centred in the background's height. For example, Y 0, height 480 and sprite
                    // height 100 give Y = 190.
                    return new Rectangle(zoneDessinBackGround.X, zoneDessinBackGround.Y + (zoneDessinBackGround.Height - (int)Texture.TaileSprite.Y) / 2, zoneDessinBackGround.Width, (int)Texture.TaileSprite.Y);
                // Gauche and any other value throw, so such an element fails on its first
                // ZoneDessin read once it has a parent.
                case PositionBackground.Gauche:
                default:
                    throw new Exception(string.Format("La position {0} n'est pas pris en charge", PositionElement));
            }
        }

        /// <summary>
        /// PositionElement is written by its enum name; colour, size and Profondeur are not saved.
        /// </summary>
        public virtual System.Xml.Linq.XElement ToXElement(string nomRoot)
        {
            System.Xml.Linq.XElement racine = new System.Xml.Linq.XElement(nomRoot,
                           new System.Xml.Linq.XElement("AssetTexture", this.AssetTexture),
                           new System.Xml.Linq.XElement("PourcentageVitesse", this.PourcentageVitesse),
                           new System.Xml.Linq.XElement("PositionElement", this.PositionElement),
                           new System.Xml.Linq.XElement("Ordre", this.Ordre)
                           );
            return racine;
        }
    }
}
