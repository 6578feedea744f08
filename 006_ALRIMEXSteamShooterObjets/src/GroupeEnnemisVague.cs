using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Xml.Linq;
using ALRIMEX.Library.Base;

namespace ALRIMEX.SteamShooter.Objets
{
    /// <summary>
    /// Enemy group that spawns its templates one at a time, waiting DelaiEntreEnnemi between
    /// spawns.
    /// </summary>
    public class GroupeEnnemisVague : GroupeEnnemis
    {
        public TimeSpan DelaiEntreEnnemi { get; set; }

        [ContentSerializerIgnore]
        public TimeSpan DelaiAvantProchainEnnemi { get; set; }

        [ContentSerializerIgnore]
        public int IndexTemplateEnCours { get; set; }

        #region Cstor
        public GroupeEnnemisVague()
        {
            // Zero lets the first enemy appear as soon as the start delay has run out.
            DelaiAvantProchainEnnemi = TimeSpan.Zero;
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            // Throws if PositionsDepart is null or empty.
            return string.Format("{0}-{1}-{2}-{3}", PositionsDepart[0].ToString(), NombreCycleEnnemis, DelaiAvantDepart.TotalMilliseconds, DelaiEntreEnnemi.TotalMilliseconds);
        }
        #endregion

        #region ToXElement
        public override XElement ToXElement(string nomRoot)
        {
            XElement xeRes = new XElement(nomRoot);
            // Positions are written as space-separated X Y pairs, for example (10,20) and (30,40)
            // become "10 20 30 40".
            string posDepart = "";
            if (PositionsDepart != null && PositionsDepart.Count > 0)
            {
                foreach (var pos in PositionsDepart)
                {
                    posDepart = string.Format("{0}{1}{2} {3}",
                        posDepart,
                        string.IsNullOrEmpty(posDepart)?"":" ",
                        pos.X,
                        pos.Y);
                }
            }
            xeRes.Add(new XElement("PositionsDepart", posDepart));
            xeRes.Add(new XElement("DelaiAvantDepart", Tools.SoapTimeSpan(DelaiAvantDepart)),
                    new XElement("NombreCycleEnnemis", NombreCycleEnnemis));
            // The type attribute names this subclass so the element reads back as a
            // GroupeEnnemisVague.
            xeRes.Add(new XAttribute("Type", "ALRIMEX.SteamShooter.Objets.GroupeEnnemisVague"));
            // Template lists are left out entirely when empty, unlike PositionsDepart.
            if (TemplatesEnnemi != null && TemplatesEnnemi.Count > 0)
            {
                XElement xeTemplEnnemi = new XElement("TemplatesEnnemi");
                foreach (var templ in TemplatesEnnemi)
                {
                    xeTemplEnnemi.Add(templ.ToXElement("TemplateEnnemi"));
                }
                xeRes.Add(xeTemplEnnemi);
            }

            if (TemplatesBoss != null && TemplatesBoss.Count > 0)
            {
                XElement xeTemplBoss = new XElement("TemplatesBoss");
                foreach (var templ in TemplatesBoss)
                {
                    xeTemplBoss.Add(templ.ToXElement("TemplateBoss"));
                }
                xeRes.Add(xeTemplBoss);
            }


            xeRes.Add(new XElement("DelaiEntreEnnemi", Tools.SoapTimeSpan(DelaiEntreEnnemi)));

            return xeRes;

        }

        #endregion

        /// <summary>
        /// Cette propriété indique si le prochain ennemi peut être généré.
        /// </summary>
        [ContentSerializerIgnore]
        public override bool IsNextEnnemiReady
        {
            get
            {
                // An enemy is ready only while cycles remain, at least one template exists, and
                // both delays have run out.
                return NombreCycleEnnemis > 0 &&
                    ((TemplatesEnnemi != null && TemplatesEnnemi.Count > 0) || (TemplatesBoss != null && TemplatesBoss.Count > 0)) &&
                    DelaiAvantDepart <= TimeSpan.Zero &&
                    DelaiAvantProchainEnnemi <= TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Méthode à appeler lorsque l'ennemi courant est généré.
        /// </summary>
        /// <param name="ennemi">L'ennemi généré.</param>
        public override void EnnemiGenerated(ObjetVolant ennemi)
        {
            // Restarts the delay between enemies.
            DelaiAvantProchainEnnemi = DelaiEntreEnnemi;
            // Once the last enemy template has spawned, the index wraps to 0 and one cycle is
            // used. For example, with 3 templates and 2 cycles, six enemies spawn. A group without
            // enemy templates uses one cycle each time.
            if (TemplatesEnnemi != null && IndexTemplateEnCours < TemplatesEnnemi.Count - 1)
            {
                IndexTemplateEnCours += 1;
            }
            else
            {
                IndexTemplateEnCours = 0;
                NombreCycleEnnemis -= 1;
            }
        }

        /// <summary>
        /// Cette méthode met à jour l'état du composant en termes de délais.
        /// Cette méthode doit être appelée à chaque update.
        /// </summary>
        /// <param name="gameTime">GameTime pour disposer du temps écoulé.</param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The delay keeps falling below zero. Readiness only checks for zero or less, so a
            // long frame does not carry over.
            DelaiAvantProchainEnnemi -= gameTime.ElapsedGameTime;
        }

        
        public override int GetIndexTemplate()
        {
            return IndexTemplateEnCours;
        }
    }
}
