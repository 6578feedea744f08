/*
 * Spawns missile enemies from a list of templates, capping how many are alive at once and spacing
 * spawns by a delay. Update counts the delay down, drops missiles that are inactive or well off
 * screen, then runs the base group update. IsNextEnnemiReady decides whether another missile may
 * spawn. EnnemiGenerated then records the new missile, restarts the delay and uses up one cycle.
 * GetIndexTemplate picks a random template, and ToXElement writes the group back out as XML.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ALRIMEX.Library.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ALRIMEX.SteamShooter.Objets
{
    public class GroupeEnnemisMissile : GroupeEnnemis
    {
        #region Properties
        protected Random Random { get; set; }
        public TimeSpan DelaiEntreMissile { get; set; }
        [ContentSerializerIgnore]
        public TimeSpan DelaiAvantProchainMissile { get; set; }
        [ContentSerializer(Optional = true)]
        public int NombreMissilesSimultanes { get; set; }
        /// <summary>
        /// Missiles from this group still in play; its count is checked against
        /// NombreMissilesSimultanes.
        /// </summary>
        protected List<ObjetPercutableMissile> MissilesCourant { get; set; }

        [ContentSerializerIgnore]
        public override bool IsNextEnnemiReady
        {
            get
            {
                // Every condition must hold: the delay must be strictly below zero, so a delay of
                // exactly zero waits one more update. At least one template must exist, the start
                // delay must have run out, cycles must remain, and fewer than
                // NombreMissilesSimultanes missiles may be alive.
                return this.DelaiAvantProchainMissile < TimeSpan.Zero && this.TemplatesMissile != null && this.TemplatesMissile.Count > 0 && this.DelaiAvantDepart <= TimeSpan.Zero && this.NombreCycleEnnemis > 0 && (this.MissilesCourant == null || this.MissilesCourant.Count() < this.NombreMissilesSimultanes);
            }
        }
        #endregion

        #region Constructor
        public GroupeEnnemisMissile()
            : base()
        {
            this.MissilesCourant = new List<ObjetPercutableMissile>();
            // The default allows one live missile at a time; content that omits the optional
            // element keeps this value.
            this.NombreMissilesSimultanes = 1;
        }
        #endregion

        #region Other Methods
        public override string ToString()
        {
            return string.Format("{0}-{1}-{2}", this.PositionsDepart[0].ToString(), this.NombreCycleEnnemis, this.DelaiAvantDepart.TotalMilliseconds);
        }

        public override XElement ToXElement(string nomRoot)
        {
            XElement element = new XElement(nomRoot);

            // Positions are joined into one space-separated list, e.g. (10,20) and (30,40) give
            // "10 20 30 40".
            string s = "";
            if (this.PositionsDepart != null && this.PositionsDepart.Count > 0)
                foreach (Vector2 item in this.PositionsDepart)
                    s = string.Format("{0}{1}{2} {3}", s, string.IsNullOrEmpty(s) ? "" : " ", item.X, item.Y);

            element.Add(new XElement("PositionsDepart", s));
            element.Add(new XElement("DelaiAvantDepart", Tools.SoapTimeSpan(this.DelaiAvantDepart)));
            element.Add(new XElement("NombreCycleEnnemis", this.NombreCycleEnnemis));
            element.Add(new XAttribute("Type", "ALRIMEX.SteamShooter.Objets.GroupeEnnemisMissile"));

            if (this.TemplatesMissile != null && this.TemplatesMissile.Count > 0)
            {
                XElement templates = new XElement("TemplatesMissile");

                foreach (var item in this.TemplatesMissile)
                    templates.Add(item.ToXElement("TemplateMissile"));

                element.Add(templates);
            }

            element.Add(new XElement("DelaiEntreMissile", Tools.SoapTimeSpan(this.DelaiEntreMissile)));

            // The element is only written when the value is above 1; reading it back without the
            // element falls back to the constructor default of 1.
            if (this.NombreMissilesSimultanes > 1)
                element.Add(new XElement("NombreMissilesSimultanes", NombreMissilesSimultanes));

            return element;
        }

        public override void Update(GameTime gameTime)
        {
            // The delay keeps going down below zero until a missile is generated and it is reset.
            this.DelaiAvantProchainMissile -= gameTime.ElapsedGameTime;

            for (int i = 0; i < this.MissilesCourant.Count; i++)
            {
                // The margin on every side is twice the sprite's X size. With a 64-wide sprite on
                // an 800-wide screen, a missile is dropped once its centre passes X 928 or X -128.
                if (!this.MissilesCourant[i].IsActive || 
                    this.MissilesCourant[i].PositionCentre.X > Global.ScreenWidth + (this.MissilesCourant[i].ElementGraphique.Texture.TaileSprite.X * 2) ||
                    this.MissilesCourant[i].PositionCentre.X < -(this.MissilesCourant[i].ElementGraphique.Texture.TaileSprite.X * 2) ||
                    this.MissilesCourant[i].PositionCentre.Y > Global.ScreenHeight + (this.MissilesCourant[i].ElementGraphique.Texture.TaileSprite.X * 2) ||
                    this.MissilesCourant[i].PositionCentre.Y < -(this.MissilesCourant[i].ElementGraphique.Texture.TaileSprite.X * 2))
                {
                    this.MissilesCourant[i].IsActive = false;
                    this.MissilesCourant.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the element that moved into slot i from
                    // being skipped.
                    i--;
                }
            }

            base.Update(gameTime);
        }

        public override void EnnemiGenerated(ObjetVolant ennemi)
        {
            // The cast throws InvalidCastException if the generated enemy is not an
            // ObjetPercutableMissile.
            this.MissilesCourant.Add((ObjetPercutableMissile)ennemi);
            this.DelaiAvantProchainMissile = this.DelaiEntreMissile;
            this.NombreCycleEnnemis--;
        }

        public override int GetIndexTemplate()
        {
            // The generator is created on the first call and reused afterwards.
            if (this.Random == null)
                this.Random = new Random();

            // Returns an index from 0 to Count - 1 of the template list.
            return this.Random.Next(0, this.TemplatesMissile.Count);
        }
        #endregion
    }
}
