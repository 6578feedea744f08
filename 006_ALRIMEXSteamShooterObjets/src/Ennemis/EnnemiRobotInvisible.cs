using ALRIMEX.Library.IA.GenerateursParticules;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D.Elements;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    /// <summary>
    /// Ennemi en forme de robot
    /// </summary>
    public class EnnemiRobotInvisible : EnnemiRobot
    {
        #region Constructeur

        /// <summary>
        /// Initialize une nouvelle instance de la classe <see cref="EnnemiRobotInvisible"/>
        /// </summary>
        /// <param name="texture">Texture de l'objet en 2D</param>
        /// <param name="textureBarreDeVie">Texture de la barre de vie</param>
        /// <param name="vie">Vie de l'ennemi</param>
        public EnnemiRobotInvisible(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie)
            : base(texture, textureBarreDeVie, vie) { }

        #endregion

        /// <summary>
        /// A negative fade time fades the robot in and a positive one fades it out; the health bar
        /// is shown only while the robot is visible.
        /// </summary>
        public void SetEtatDisparition(bool visible)
        {
            this.ElementVie.AfficherBarreDeVie = visible;
            ElementGraphique.TempsFade = visible ? -3 : 3;
        }
    }
}
