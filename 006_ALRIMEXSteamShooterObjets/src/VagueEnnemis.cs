/*
 * Describes one numbered enemy wave with an active flag, its enemy groups and optional BulleTelly
 * items. ToXElement writes the wave out as XML, and each group and item writes its own child
 * element.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using System.Xml.Linq;

namespace ALRIMEX.SteamShooter.Objets
{
    public class VagueEnnemis
    {
        public int Numero { get; set; }
        public bool Active { get; set; }
        [ContentSerializer(CollectionItemName = "GroupeEnnemis")]
        public List<GroupeEnnemis> GroupesEnnemis { get; set; }
        [ContentSerializer(CollectionItemName = "BulleTelly", Optional = true)]
        public List<BulleTelly> BullesTelly { get; set; }

        public VagueEnnemis() { }

        public VagueEnnemis(int numero)
        {
            Numero = numero;
        }

        /// <summary>
        /// Marks an inactive wave with a trailing asterisk. For example, inactive wave 3 shows as
        /// "3*".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}{1}", Numero, Active ? "" : "*");
        }

        public XElement ToXElement(string nomRoot)
        {
            XElement xeRes = new XElement(nomRoot,
                new XElement("Numero", Numero),
                new XElement("Active", Active));

            // The GroupesEnnemis container is always added, and it stays empty when the list is
            // null.
            XElement xeGroupesEnnemis = new XElement("GroupesEnnemis");
            if (GroupesEnnemis != null)
            {
                foreach (var grpEnn in GroupesEnnemis)
                {
                    xeGroupesEnnemis.Add(grpEnn.ToXElement("GroupeEnnemis"));
                }
            }

            xeRes.Add(xeGroupesEnnemis);

            // The BullesTelly container is also always written, and it is empty when the list is
            // null.
            XElement xeBullesTelly = new XElement("BullesTelly");
            if (BullesTelly != null)
            {
                foreach (var bt in BullesTelly)
                {
                    xeBullesTelly.Add(bt.ToXElement("BulleTelly"));
                }
            }

            xeRes.Add(xeBullesTelly);

            return xeRes;
        }
    }
}
