/*
 * Keeps a changing set of short-lived elements scattered around the effect's centre. Each Update
 * advances every current element and drops the ones that report MustRemove. It then tops the list
 * back up to ProprietesEffet.NombreElementsSimultane. Each new element gets a random lifetime,
 * offset, scale and texture, all drawn from ProprietesEffet. Draw renders the current elements,
 * and GetElementsInZone hands the zone test to the configured zone shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.Library.Graphisme2D.Effets
{
    public class Effet: Element2D
    {
        #region Proprietes

        protected Random Random { get; set; }
        
        public List<ElementEffet> ElementsEffetCourant { get; set; }
        public List<Texture2DSprites> Textures { get; set; }
        public ProprietesEffet ProprietesEffet { get; set; }

        /// <summary>
        /// When false, the elements already present keep updating until they are removed, but none
        /// are added to replace them.
        /// </summary>
        public bool ProduitElement { get; set; }
        #endregion

        #region Constructeurs

        public Effet(List<Texture2DSprites> textures, ZoneEffet zoneEffet): this(textures, new ProprietesEffet(zoneEffet))
        { 
        }

        /// <summary>
        /// Only the properties are checked for null; textures may be null or empty, and then no
        /// elements are ever produced.
        /// </summary>
        public Effet(List<Texture2DSprites> textures, ProprietesEffet proprietesEffet)
            : base()
        {
            if (proprietesEffet == null)
            {
                throw new Exception("Les proprietes de l'effet ne peuvent pas etre null");
            }
            Textures = textures;
            ProprietesEffet = proprietesEffet;            
            ElementsEffetCourant = new List<ElementEffet>();
            Random = new Random();
            ProduitElement = true;
        }
        #endregion

        #region Methodes

        protected ElementEffet GetNewElement()
        {
            // Lifetime is uniform between the min and max durations, e.g. min 1 s, max 3 s and
            // NextDouble 0.25 give 0.25 * 2 + 1 = 1.5 s.
            TimeSpan duree = TimeSpan.FromSeconds(((float)Random.NextDouble() * (this.ProprietesEffet.DureeElementMax.TotalSeconds - this.ProprietesEffet.DureeElementMin.TotalSeconds))+ this.ProprietesEffet.DureeElementMin.TotalSeconds);
            ElementEffet elementEffet = new ElementEffet(duree);            
            // The zone returns an offset relative to its own centre, so it is added to the
            // effect's centre.
            elementEffet.SetPosition(this.PositionCentre + this.ProprietesEffet.ZoneEffet.GetRandomPositionInZone(Random));
            // Scale is drawn the same way as the lifetime, e.g. min 0.5, max 1.5 and NextDouble
            // 0.5 give 1.0.
            float scaleElement = ((float)Random.NextDouble() * (this.ProprietesEffet.ScaleElementMax - this.ProprietesEffet.ScaleElementMin)) + this.ProprietesEffet.ScaleElementMin;
            // Without textures the element still has a lifetime but carries no graphic component.
            if (Textures != null && Textures.Count > 0)
            {
                Element2DGraphique element = new Element2DGraphique(Textures[Random.Next(0, Textures.Count)], Color.White, scaleElement);
                // The fade time is set to the element's own lifetime in seconds.
                if (ProprietesEffet.DoitFade)
                    element.TempsFade = (float)duree.TotalSeconds;
                // Shifting the graphic by minus half a cell puts the sprite's centre on the
                // element's position, e.g. a 32x32 cell is shifted by (-16, -16).
                element.SetPosition(-element.Texture.GetPositionPoint(PositionElement2D.Centre));
                elementEffet.AddOrUpdateComposant(Element2DGraphique.NomDefault, element, Vector2.Zero, 0);
            }
            return elementEffet;
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            base.Update(gameTime, multiplicateurVitesse);
            if (IsActive && ElementsEffetCourant != null && ElementsEffetCourant.Count > 0)
            {
                // After RemoveAt the index is stepped back so the element that slid into slot i is
                // not skipped.
                for (int i = 0; i < ElementsEffetCourant.Count; i++)
                {
                    ElementsEffetCourant[i].Update(gameTime);
                    if (ElementsEffetCourant[i].MustRemove)
                    {
                        ElementsEffetCourant.RemoveAt(i);
                        i--;
                    }
                }
            }
            // The while loop fills the list until it reaches the simultaneous count; if that count
            // is zero or negative, nothing is added.
            if (IsActive && ProduitElement && Textures != null && Textures.Count > 0)
            {
                while (ElementsEffetCourant == null || ElementsEffetCourant.Count < ProprietesEffet.NombreElementsSimultane)
                {
                    if (ElementsEffetCourant == null)
                        ElementsEffetCourant = new List<ElementEffet>();
                    ElementsEffetCourant.Add(GetNewElement());
                }
            }
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (IsActive && ElementsEffetCourant != null && ElementsEffetCourant.Count > 0)
            {
                foreach(Element2D element in ElementsEffetCourant)
                {
                    element.Draw(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Whatever the zone returns is passed on unchanged; the rectangular zone returns null for
        /// a null or empty list.
        /// </summary>
        public List<Element2D> GetElementsInZone(List<Element2D> elements)
        {
            return this.ProprietesEffet.ZoneEffet.GetElementsInZone(PositionCentre, elements);
        }
        #endregion
    }
}
