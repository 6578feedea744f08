using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.GenerateursParticules;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    /// <summary>
    /// Ennemi en forme de tourelle
    /// </summary>
    public class EnnemiTourelle : Ennemi
    {
        #region Propriétés

        /// <summary>
        /// Arme
        /// </summary>
        public Arme Arme
        {
            get
            {
                return GetFirstOrDefaultComposant<Arme>("Arme");
            }
            set
            {
                AddOrUpdateComposant(
                    "Arme", 
                    value);
            }
        }

        #endregion

        #region Constructeur

        /// <summary>
        /// Initialize une nouvelle instance de la classe <see cref="EnnemiTourelle"/>
        /// </summary>
        /// <param name="texture">Texture de l'objet en 2D</param>
        /// <param name="textureBarreDeVie">Texture de la barre de vie</param>
        /// <param name="vie">Vie de l'ennemi</param>
        public EnnemiTourelle(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie)
            : base(texture, textureBarreDeVie, vie) 
        {
            // The turret sprite follows the direction of its parent element.
            ElementGraphique.IsDirectionLinkedWithParent = true;
            // The turret stays active even when it is off screen.
            InactiveHorsScreen = false;
        }

        #endregion

        #region Méthodes
        
        /// <summary>
        /// Permet de définir les armes de l'ennemi
        /// </summary>
        /// <param name="arme">Arme à ajouter</param>
        public override void SetArmes(Arme arme)
        {
            // Each turret works on its own clone, so the shared template weapon is never changed
            // and the event handler is attached only to this copy.
            Arme newArme = arme.Clone();
            // The weapon starts inactive; firing has to be enabled elsewhere.
            newArme.IsActive = false;
            // An angle of 180 points the shots to the left, towards the side the player comes
            // from.
            newArme.Angle = 180;
            newArme.ParticulesCreated += Arme_ParticuleCreated;
            // Mounted at offset (10, 74) with depth 0.001; the robot uses -0.001 for the same
            // slot, which changes whether the weapon draws in front of or behind the body.
            this.AddOrUpdateComposant("Arme", newArme, new Vector2(10, 74), 0.001f);
            // The weapon aims on its own instead of copying the turret's direction.
            this.GetFirstOrDefaultComposant<Arme>().IsDirectionLinkedWithParent = false;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            base.Update(gameTime, multiplicateurVitesse);
        }

        /// <summary>
        /// Permet de définir le potentiel de mouvement de l'ennemi
        /// </summary>
        /// <param name="potentielMouvement">Potentiel de mouvement à prendre en compte</param>
        public override void SetPotentielMouvement(PotentielMouvement potentielMouvement)
        {
            // The weapon must get the same movement potential so it moves with the turret; the
            // Arme getter returns null if SetArmes has not been called, and this line would then
            // throw.
            Arme.SetPotentielMouvement(potentielMouvement);
            base.SetPotentielMouvement(potentielMouvement);
        }
        #endregion
    }
}
