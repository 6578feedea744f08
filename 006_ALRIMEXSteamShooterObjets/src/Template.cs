/*
 * Base for spawn templates that pairs an optional type name with an optional movement script.
 * ToString and ToXElement both write out these two values.
 */
using System;
using Microsoft.Xna.Framework.Content;
using System.Xml.Linq;

namespace ALRIMEX.SteamShooter.Objets
{
    public abstract class Template
    {
        [ContentSerializer(Optional = true)]
        public string Type { get; set; }
        [ContentSerializer(Optional=true)]
        public TypeMovingScript MovingScript {get; set;}

        /// <summary>
        /// Builds an element named nomRoot with Type and MovingScript children. Subclasses can
        /// override this to add more children.
        /// </summary>
        public virtual XElement ToXElement(string nomRoot)
        {
            XElement xeRet = new XElement(nomRoot,
                new XElement("Type", Type),
                new XElement ("MovingScript", MovingScript));

            return xeRet;
        }

        /// <summary>
        /// Joins the two values with a dash, for example "Type-MovingScript".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}-{1}", Type, MovingScript);
        }
    }
}
