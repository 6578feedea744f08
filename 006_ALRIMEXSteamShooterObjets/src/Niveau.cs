/*
 * Defines an empty abstract level base and an enemy level made of an optional energy amount and
 * optional waves.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace ALRIMEX.SteamShooter.Objets
{
    public abstract class Niveau
    {
    }

    public class NiveauEnnemis : Niveau
    {
        [ContentSerializer(Optional = true)]
        public int EnergieDispo { get; set; }
        /// <summary>
        /// Each wave is serialized as an element named VagueEnnemis.
        /// </summary>
        [ContentSerializer (CollectionItemName = "VagueEnnemis", Optional = true)]
        public List<VagueEnnemis> VaguesEnnemis {get;set;}

    }
}
