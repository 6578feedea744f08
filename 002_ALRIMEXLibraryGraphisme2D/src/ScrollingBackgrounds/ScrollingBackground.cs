/*
 * Container for a parallax background: it holds ScrollingPlan and ScrollingObjet components keyed
 * by name, a draw rectangle and a scroll speed that the children read through their parent. The
 * Plans and Objets properties read and write the component store, so content loading fills it
 * through the private setters. ToXElement writes the same structure back as XML, delegating each
 * child's body to its own ToXElement.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Base;
using ALRIMEX.Library.Graphisme2D.Elements;
using System;
using System.Collections.Generic;

namespace ALRIMEX.Library.Graphisme2D.ScrollingBackgrounds
{
    public class ScrollingBackground: Element2D
    {
        [ContentSerializerAttribute(Optional = true)]
        public Rectangle ZoneDessin { get; set; }
        /// <summary>
        /// Read by the children as pixels per second before their PourcentageVitesse scaling; a
        /// negative value scrolls the other way.
        /// </summary>
        public int VitesseScroll { get; set; }

        [ContentSerializerAttribute(Optional = true, CollectionItemName = "Plan")]
        public Dictionary<string, ScrollingPlan> Plans
        {
            // Each read asks GetComposants for the ScrollingPlan components, so the result
            // reflects the component store at that moment.
            get { return GetComposants<ScrollingPlan>(); }
            private set
            {
                // A null dictionary leaves the components as they are.
                if (value != null)
                    foreach (var element in value)
                    {
                        // Each plan becomes a component whose parent is this background; a key
                        // already present among the components is replaced.
                        this.AddOrUpdateComposant(element.Key, element.Value);
                    }
            }
        }

        [ContentSerializerAttribute(Optional = true, CollectionItemName = "Objet")]
        public Dictionary<string, ScrollingObjet> Objets
        {
            get { return GetComposants<ScrollingObjet>(); }
            private set
            {
                if (value != null)
                    foreach (var element in value)
                    {
                        this.AddOrUpdateComposant(element.Key, element.Value);
                    }
            }
        }

        [ContentSerializerIgnore]
        public Random Random { get; set; }

        public ScrollingBackground() : this(Rectangle.Empty)
        {
        }

        public ScrollingBackground(Rectangle zoneDessin) : base()
        {
            // 0.8999; the children do not inherit it, since ScrollingElement sets their own
            // Profondeur from Ordre.
            Profondeur = 0.9f - 0.0001f;
            ZoneDessin = zoneDessin;
            // Each ScrollingObjet seeds its own Random from this one on its first Update, so
            // replacing it before then changes their spawn sequences.
            Random = new Random();
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            base.Update(gameTime, multiplicateurVitesse);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        #region Save / load
        public System.Xml.Linq.XElement ToXElement(string nomRoot)
        {
            // ZoneDessin is written as four space-separated integers X Y Width Height, such as "0
            // 0 800 480"; Profondeur and Random are not saved.
            System.Xml.Linq.XElement racine = new System.Xml.Linq.XElement(nomRoot,
                new System.Xml.Linq.XElement("ZoneDessin", string.Format("{0} {1} {2} {3}", this.ZoneDessin.X, this.ZoneDessin.Y, this.ZoneDessin.Width, this.ZoneDessin.Height)),
                new System.Xml.Linq.XElement("VitesseScroll", this.VitesseScroll)
                );
            System.Xml.Linq.XElement plans = new System.Xml.Linq.XElement("Plans");
            // Each entry becomes a Plan element holding a Key element and the plan's own Value
            // element, the same item name the content attribute uses.
            foreach (KeyValuePair<string, ScrollingPlan> element in this.Plans)
            {
                System.Xml.Linq.XElement plan = new System.Xml.Linq.XElement("Plan");
                plan.Add(
                    new System.Xml.Linq.XElement("Key", element.Key),
                    element.Value.ToXElement("Value")
                    );
                plans.Add(plan);
            }
            racine.Add(plans);
            System.Xml.Linq.XElement objets = new System.Xml.Linq.XElement("Objets");
            // Objects follow the same Key and Value layout under Objets, with ScrollingObjet
            // adding its spawn settings.
            foreach (KeyValuePair<string, ScrollingObjet> element in this.Objets)
            {
                System.Xml.Linq.XElement objet = new System.Xml.Linq.XElement("Objet");
                objet.Add(
                    new System.Xml.Linq.XElement("Key", element.Key),
                    element.Value.ToXElement("Value")
                    );
                objets.Add(objet);
            }
            racine.Add(objets);
            return racine;
        }
        #endregion
    }
}
