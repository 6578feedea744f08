/*
 * Defines an enemy type whose SetArmes override builds two weapons from the weapon it is given.
 * Each weapon is a Clone, switched off with IsActive = false and given its own Angle, then
 * registered as a component named "Arme1" or "Arme2" at a fixed offset.
 */
using System;
using ALRIMEX.Library.Graphisme2D;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    public class EnnemiDroid01 : Ennemi
    {

        #region Constructeur
        public EnnemiDroid01(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie)
            : base(texture, textureBarreDeVie, vie)
        {
            
        }

        #endregion

        public override void SetArmes(Arme arme)
        {
            Arme arme1 = arme.Clone();
            arme1.IsActive = false;
            arme1.Angle = 200.0f;

            // The first weapon's ParticulesCreated event is sent to the inherited
            // Arme_ParticuleCreated handler.
            arme1.ParticulesCreated += new EventHandler<ALRIMEX.Library.IA.GenerateursParticules.ParticulesEventArgs>(Arme_ParticuleCreated);
            
            Arme arme2 = arme.Clone();
            arme2.IsActive = false;
            arme2.Angle = -18.0f;

            AddOrUpdateComposant("Arme1", arme1, new Vector2(22, 57), -0.001f);
            AddOrUpdateComposant("Arme2", arme2, new Vector2(100, 59), -0.001f);
            
        }
    }
}
