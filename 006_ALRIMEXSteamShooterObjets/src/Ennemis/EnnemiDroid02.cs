/*
 * Defines an enemy type whose SetArmes override builds five weapons from the weapon it is given.
 * Each weapon is a Clone, switched off with IsActive = false and given its own Angle, then
 * registered as a component from "Arme1" to "Arme5".
 */
using System;
using ALRIMEX.Library.Graphisme2D;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    public class EnnemiDroid02 : Ennemi
    {

        #region Constructeur
        public EnnemiDroid02(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie)
            : base(texture, textureBarreDeVie, vie)
        {
            
        }

        #endregion

        /// <summary>
        /// The five angles, in order -90, -26, 46, 135 and 210, go with the positions given at
        /// registration. For example, "Arme3" uses angle 46 at offset (84, 85).
        /// </summary>
        public override void SetArmes(Arme arme)
        {
            Arme arme1 = arme.Clone();
            arme1.IsActive = false;
            arme1.Angle = -90.0f;

            // The first weapon's ParticulesCreated event is sent to the inherited
            // Arme_ParticuleCreated handler.
            arme1.ParticulesCreated += new EventHandler<ALRIMEX.Library.IA.GenerateursParticules.ParticulesEventArgs>(Arme_ParticuleCreated);

            Arme arme2 = arme.Clone();
            arme2.IsActive = false;
            arme2.Angle = -26.0f;

            Arme arme3 = arme.Clone();
            arme3.IsActive = false;
            arme3.Angle = 46.0f;

            Arme arme4 = arme.Clone();
            arme4.IsActive = false;
            arme4.Angle = 135.0f;

            Arme arme5 = arme.Clone();
            arme5.IsActive = false;
            arme5.Angle = 210.0f;

            // Every weapon is registered with the same last argument, -0.001f.
            AddOrUpdateComposant("Arme1", arme1, new Vector2(59, 21), -0.001f);
            AddOrUpdateComposant("Arme2", arme2, new Vector2(92, 45), -0.001f);
            AddOrUpdateComposant("Arme3", arme3, new Vector2(84, 85), -0.001f);
            AddOrUpdateComposant("Arme4", arme4, new Vector2(37, 85), -0.001f);
            AddOrUpdateComposant("Arme5", arme5, new Vector2(30, 45), -0.001f);

        }
    }
}
