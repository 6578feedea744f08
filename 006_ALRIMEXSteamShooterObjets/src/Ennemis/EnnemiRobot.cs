/*
 * A robot enemy that carries one weapon component and turns to face the player. SetArmes attaches
 * a cloned, inactive weapon under the key "Arme", aimed at 180 and not tied to the parent's
 * direction. UpdatePositionRelativeJoueur is given the player. It flips the body and its child
 * graphics to face the player's side and switches between "Haut", "Bas" and "Droit" sprites by the
 * player's height, with DirectionArmeRelative holding -1, 1 or 0. Only when a flip or a zone
 * change happened does it work out the weapon's direction and offset again and put back the fade
 * time and alpha saved at the start.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.GenerateursParticules;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    /// <summary>
    /// Ennemi en forme de robot
    /// </summary>
    public class EnnemiRobot : Ennemi
    {
        #region Propriétés

        /// <summary>
        /// Arme de l'ennemi
        /// </summary>
        protected Arme Arme
        {
            // Returns the component stored under "Arme", or the default if none is attached.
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

        /// <summary>
        /// Obtient ou définit la direction de l'arme relative sur le joueur
        /// </summary>
        public int DirectionArmeRelative { get; set; }
        #endregion

        #region Constructeur

        /// <summary>
        /// Initialize une nouvelle instance de la classe <see cref="EnnemiRobot"/>
        /// </summary>
        /// <param name="texture">Texture de l'objet en 2D</param>
        /// <param name="textureBarreDeVie">Texture de la barre de vie</param>
        /// <param name="vie">Vie de l'ennemi</param>
        public EnnemiRobot(Texture2DSprites texture, Texture2D textureBarreDeVie, int vie)
            : base(texture, textureBarreDeVie, vie) { }

        #endregion

        #region Méthodes

        /// <summary>
        /// Permet de définir les armes de l'ennemi
        /// </summary>
        /// <param name="arme">Arme à ajouter</param>
        public override void SetArmes(Arme arme)
        {
            // The Clone result is set up and attached, not the weapon that was passed in.
            Arme newArme = arme.Clone();
            newArme.IsActive = false;
            newArme.Angle = 180;
            // Particles created by the weapon are routed through the inherited
            // Arme_ParticuleCreated handler.
            newArme.ParticulesCreated += new EventHandler<ParticulesEventArgs>(Arme_ParticuleCreated);
            this.AddOrUpdateComposant("Arme", newArme, new Vector2(10, 74), -0.001f);
            // The weapon's direction is not tied to the parent, so the direction set in
            // UpdatePositionRelativeJoueur is the one it keeps.
            this.GetFirstOrDefaultComposant<Arme>().IsDirectionLinkedWithParent = false;
        }
        #endregion

        /// <summary>
        /// Permet de mettre à jour la position de l'ennemi par rapport au joueur
        /// </summary>
        /// <param name="joueur">Joueur</param>
        public override void UpdatePositionRelativeJoueur(Joueur joueur)
        {
            // Set by any flip or change of vertical zone; the weapon is placed again only when it
            // is true.
            bool hasChange = false;
            // Alpha and fade time are saved before the sprite switches below and put back at the
            // end when something changed.
            byte oldAlpha = this.ElementGraphique.Couleur.A;
            float fadeCourant = this.ElementGraphique.TempsFade;
            // Each side test checks the current flip state too, so the body and children are only
            // flipped when the player crosses to the other side; a player at the same X counts as
            // on the left.
            if (this.PositionCentre.X >= joueur.PositionCentre.X &&
                this.ElementGraphique.SpriteEffects != SpriteEffects.None)
            {
                ElementGraphique.SpriteEffects = SpriteEffects.None;
                this.FlipHorizontally = false;
                foreach (Element2DGraphique element in ElementGraphique.GetComposants<Element2DGraphique>().Values)
                {
                    element.SpriteEffects = SpriteEffects.None;
                }

                // Only the horizontal sign changes here; the vertical part is set again when
                // hasChange is handled.
                this.Arme.Direction = new Vector2(-1, this.Arme.Direction.Y);
                hasChange = true;
            }
            else if (this.PositionCentre.X < joueur.PositionCentre.X &&
                this.ElementGraphique.SpriteEffects == SpriteEffects.None)
            {
                ElementGraphique.SpriteEffects = SpriteEffects.FlipHorizontally;
                this.FlipHorizontally = true;
                foreach (Element2DGraphique element in ElementGraphique.GetComposants<Element2DGraphique>().Values)
                {
                    element.SpriteEffects = SpriteEffects.FlipHorizontally;
                }

                this.Arme.Direction = new Vector2(1, this.Arme.Direction.Y);
                hasChange = true;
            }

            // Vertical zones: the player's centre above the robot's top gives "Haut" (-1); centre
            // minus 20 below the robot's bottom gives "Bas" (1); anything else gives "Droit" (0).
            // With Position.Y 100 and sprite height 150, player Y 90 is Haut, 280 is Bas (260 >
            // 250), and 200 is Droit.
            if (DirectionArmeRelative >= 0 && joueur.PositionCentre.Y < this.Position.Y)
            {
                DirectionArmeRelative = -1;
                hasChange = true;
                ElementGraphique.SetSpriteCourant(this.TypeBouclier + "Haut");
                // The weapon's sprite name is the damage type plus the shield type plus the zone;
                // the body and the "Bras" child use the shield type plus the zone.
                ElementGraphique.GetFirstOrDefaultComposant<Element2DGraphique>("Arme").SetSpriteCourant(this.Arme.TypeDegat.ToString() + this.TypeBouclier + "Haut");
                ElementGraphique.GetFirstOrDefaultComposant<Element2DGraphique>("Bras").SetSpriteCourant(this.TypeBouclier + "Haut");
            }
            else if (DirectionArmeRelative <= 0 && joueur.PositionCentre.Y - 20 > this.Position.Y + ElementGraphique.Texture.TaileSprite.Y)
            {
                DirectionArmeRelative = 1;
                hasChange = true;
                ElementGraphique.SetSpriteCourant(this.TypeBouclier + "Bas");
                ElementGraphique.GetFirstOrDefaultComposant<Element2DGraphique>("Arme").SetSpriteCourant(this.Arme.TypeDegat.ToString() + this.TypeBouclier + "Bas");
                ElementGraphique.GetFirstOrDefaultComposant<Element2DGraphique>("Bras").SetSpriteCourant(this.TypeBouclier + "Bas");
            }
            else if (DirectionArmeRelative != 0 && joueur.PositionCentre.Y >= this.Position.Y &&
                joueur.PositionCentre.Y - 20 <= this.Position.Y + ElementGraphique.Texture.TaileSprite.Y)
            {
                DirectionArmeRelative = 0;
                hasChange = true;
                ElementGraphique.SetSpriteCourant(this.TypeBouclier + "Droit");
                ElementGraphique.GetFirstOrDefaultComposant<Element2DGraphique>("Arme").SetSpriteCourant(this.Arme.TypeDegat.ToString() + this.TypeBouclier + "Droit");
                ElementGraphique.GetFirstOrDefaultComposant<Element2DGraphique>("Bras").SetSpriteCourant(this.TypeBouclier + "Droit");
            }

            if (hasChange)
            {
                // Unflipped means facing left (-1); flipped means facing right (1).
                float xFleche = ElementGraphique.SpriteEffects == SpriteEffects.None ? -1 : 1;
                float yFleche = 0f;
                // Uses the same limits as the zone tests, so yFleche agrees with
                // DirectionArmeRelative.
                if (joueur.PositionCentre.Y < this.Position.Y)
                {
                    yFleche = -1;
                }
                else if (joueur.PositionCentre.Y - 20 > this.Position.Y + ElementGraphique.Texture.TaileSprite.Y)
                {
                    yFleche = 1;
                }

                this.Arme.Direction = new Vector2(xFleche, yFleche);

                // Weapon offset: facing right it is 110 when aiming down and 130 otherwise; facing
                // left it is 30 when aiming down and 10 otherwise. Facing left and aiming straight
                // gives (10, 72).
                float xArme = 0;
                if (xFleche == 1)
                {
                    xArme = yFleche == 1 ? 110 : 130;
                }
                else
                {
                    xArme = yFleche == 1 ? 30 : 10;
                }

                float yArme = 0;

                if (yFleche > 0)
                {
                    yArme = 130;
                }
                else if (yFleche < 0)
                {
                    yArme = 25;
                }
                else
                {
                    yArme = 72;
                }
                Arme.SetPosition(new Vector2(xArme, yArme));
                // Puts back the saved fade time and alpha after the sprite changes.
                ElementGraphique.TempsFade = fadeCourant;
                ElementGraphique.SetTransparence(oldAlpha);
            }
        }
    }
}
