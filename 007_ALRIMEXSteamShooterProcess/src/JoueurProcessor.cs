/*
 * Drives the player character each frame and turns input commands into movement, firing, shield
 * use and weapon-level changes. InitializeJoueur builds the Joueur with its sprites, shields,
 * collision circles and two weapons, and sets EnergieRestante from game mode, difficulty and level
 * number; the input handlers use Joueur without a null check, so they rely on it having run.
 * Update picks a homing target from the enemies that EnnemisProcessor reports for any weapon whose
 * particle properties are ProprietesParticuleCibleElement2D, counts down the two incapacity
 * timers, then updates the Joueur. The input handlers read those same timers to slow, reverse or
 * freeze movement, and the flags CanSwitchArme, CanActivateBouclier and IsControlLocked decide
 * what each command is allowed to do.
 */
using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.GenerateursParticules;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.GamePlay.Templates;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.Input;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.SteamShooter.Objets.Ennemis;

namespace ALRIMEX.SteamShooter.Process
{
    /// <summary>
    /// Géreur du joueur
    /// </summary>
    public class JoueurProcessor : DrawableGameElementComponent
    {
        #region Propriétés

        /// <summary>
        /// Nom des Drawing Parameters utilisé lors des Dessins
        /// </summary>
        public override string DrawingParametersName
        {
            get
            {
                return "Transparent";
            }
        }
        /// <summary>
        /// Joueur
        /// </summary>
        public Joueur Joueur
        {
            // Stays null until InitializeJoueur builds it; Draw and Update skip their work while
            // it is null, but the input handlers do not check it.
            get;
            set;
        }
        /// <summary>
        /// Energie restante du joueur
        /// </summary>
        public float EnergieRestante
        {
            // Set by InitializeJoueur, then reduced in Survival mode by each down event of a
            // shield command; nothing in this class clamps it at zero.
            get;
            set;
        }
        /// <summary>
        /// Peut-on changer d'arme
        /// </summary>
        public bool CanSwitchArme
        {
            // InitializeJoueur sets it to false on bonus levels. It gates weapon and damage-type
            // switching, and it decides whether a fire command really shoots or only swaps the
            // weapon sprite.
            get;
            set;
        }
        /// <summary>
        /// Peut-on activer les boucliers
        /// </summary>
        public bool CanActivateBouclier
        {
            // InitializeJoueur sets it to false on bonus levels; it gates both shield activation
            // on press and deactivation on release.
            get;
            set;
        }
        /// <summary>
        /// Controle du joueur verouillé
        /// </summary>
        public bool IsControlLocked
        {
            // When true, all three input handlers ignore every command, so a shield that is active
            // when the lock is set is not turned off by a later release. Update keeps running
            // regardless, and InitializeJoueur resets the flag to false.
            get;
            set;
        }
        /// <summary>
        /// Niveau des boucliers
        /// </summary>
        public int NiveauBoucliers
        {
            // Lowers the Survival-mode shield cost per press, 1.4 − 0.05 × level for activation:
            // level 4 gives 1.2. It is 0 unless an Histoire save supplies it.
            get;
            set;
        }
        /// <summary>
        /// Mode de jeux courant
        /// </summary>
        protected ModeJeux ModeJeuxCourant
        {
            // Read from the game's object store on every access rather than cached, so a mode
            // change made elsewhere is seen at once.
            get { return Game.GetObjet<ModeJeux>(false); }
            set { Game.SetObjet(value); }
        }

        #endregion

        #region Constructeur

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        /// <param name="game">Jeu parent</param>
        public JoueurProcessor(NNGame game)
            : base(game)
        {
        }
        /// <summary>
        /// Obtention des objets du jeu
        /// </summary>
        protected override void LoadContent()
        {
        }
        #endregion

        #region Dessin

        /// <summary>
        /// Dessin de l'élément
        /// </summary>
        /// <param name="gameTime">Temps du jeu</param>
        /// <param name="spriteBatch">Dessineur de sprite</param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Only the Joueur itself is drawn; its shields, weapon sprite and components are
            // reached through Joueur.Draw.
            if(IsVisible && Joueur != null)
            {
                Joueur.Draw(spriteBatch);
            }
        }

        #endregion

        #region Mise à jour

        /// <summary>
        /// Mise à jour de l'élément
        /// </summary>
        /// <param name="gameTime">Temps du jeu</param>
        public override void Update(GameTime gameTime)
        {
            // When the component is disabled, the timers stop counting down and the Joueur is not
            // updated, though base.Update still runs.
            if(Enabled && Joueur != null)
            {
                // Obtention de la cible la plus proche du joueur
                if(Joueur.Arme2 != null && Joueur.Arme2.ProprietesParticules is ProprietesParticuleCibleElement2D
                    || Joueur.Arme1 != null && Joueur.Arme1.ProprietesParticules is ProprietesParticuleCibleElement2D)
                {
                    // This is reached only when at least one weapon uses target-following
                    // particles. The returned list is filtered in place below with RemoveAt.
                    List<Ennemi> listeEnnemis = Game.GameComponentManager.GetComponent<EnnemisProcessor>().GetEnnemisCiblable(false);
                    // With no enemies, the targeting step is skipped, so each weapon keeps
                    // whatever Cible it had from an earlier frame.
                    if(listeEnnemis != null && listeEnnemis.Count > 0)
                    {
                        // Retrait des ennemis hors champ du joueur (en cours d'arme)
                        float angle = Joueur.ArmeCourante.Angle;
                        // Drops enemies behind the current weapon's aim, using the enemy box
                        // against the weapon centre. Angle ≤ 0 drops those whose top is below the
                        // centre; angle ≥ 0 drops those whose bottom is above it; |angle| ≤ 90
                        // drops those entirely to the left; |angle| ≥ 90 drops those entirely to
                        // the right. At angle 0 both vertical tests apply, so only enemies whose
                        // box crosses the centre's Y line and that are not wholly to its left
                        // survive.
                        for(int i = 0; i < listeEnnemis.Count; i++)
                        {
                            if(angle <= 0 && listeEnnemis[i].Position.Y > Joueur.ArmeCourante.PositionCentre.Y
                                || angle >= 0 && listeEnnemis[i].Position.Y + listeEnnemis[i].ElementGraphique.Texture.TaileSprite.Y < Joueur.ArmeCourante.PositionCentre.Y
                                || Math.Abs(angle) <= 90 && listeEnnemis[i].Position.X + listeEnnemis[i].ElementGraphique.Texture.TaileSprite.X < Joueur.ArmeCourante.PositionCentre.X
                                || Math.Abs(angle) >= 90 && listeEnnemis[i].Position.X > Joueur.ArmeCourante.PositionCentre.X)
                            {
                                // Stepping i back keeps the loop on the enemy that slid into the
                                // removed slot; without it, that enemy would never be tested.
                                listeEnnemis.RemoveAt(i);
                                i--;
                            }
                        }
                        // Retrait des ennemis avec bouclier du même type que le joueur ou du même type que les ennemis eux-mêmes
                        List<Element2D> listeCibles = new List<Element2D>();
                        // Keeps living enemies whose shield type is neither Tous nor the player's
                        // current damage type. Switching damage type therefore changes which
                        // enemies can be targeted on the next frame.
                        foreach(Ennemi ennemi in listeEnnemis)
                        {
                            if(ennemi.Vie > 0 && ennemi.TypeBouclier != TypeDegat.Tous && ennemi.TypeBouclier != Joueur.TypeDegatsCourant)
                            {
                                listeCibles.Add(ennemi);
                            }
                        }
                        // Récupération de la cible la plus proche
                        Element2D elemCourant = Joueur.GetNearest(listeCibles);
                        // Affectation de la cible trouvée
                        if(Joueur.Arme1 != null && Joueur.Arme1.ProprietesParticules is ProprietesParticuleCibleElement2D)
                        {
                            ((ProprietesParticuleCibleElement2D)Joueur.Arme1.ProprietesParticules).Cible = elemCourant;
                        }
                        // Both weapons get the same nearest target. If the filtering left
                        // listeCibles empty, whatever GetNearest returns for it is assigned
                        // unchanged.
                        if(Joueur.Arme2 != null && Joueur.Arme2.ProprietesParticules is ProprietesParticuleCibleElement2D)
                        {
                            ((ProprietesParticuleCibleElement2D)Joueur.Arme2.ProprietesParticules).Cible = elemCourant;
                        }
                    }
                }
                // Forme d'invincibilité
                if(Joueur.TempsIncapaciteRestante > TimeSpan.Zero)
                {
                    // The timers can end slightly below zero after the last frame's subtraction.
                    // Every check uses "> TimeSpan.Zero", so a negative value counts as expired.
                    Joueur.TempsIncapaciteRestante -= gameTime.ElapsedGameTime;
                }
                // Both timers count down independently and can overlap; the input handlers apply
                // both effects when both are running.
                if(Joueur.TempsSuperIncapaciteRestante > TimeSpan.Zero)
                {
                    Joueur.TempsSuperIncapaciteRestante -= gameTime.ElapsedGameTime;
                }
                // Mise à jour du joueur
                Joueur.Update(gameTime);
            }
            // Mise à jour du base
            base.Update(gameTime);
        }

        #endregion

        #region Gestion des évênements de Controle

        /// <summary>
        /// Evênement appelé lors d'un appuie d'une commande spéciale
        /// </summary>
        /// <param name="sender">Expéditeur de l'évênement</param>
        /// <param name="e">Argument de l'évênement</param>
        protected override void InputManager_InputCommandDown(object sender, InputCommandEventArgs e)
        {
            // Builds the movement step from e.Value: an active incapacity timer divides it by 3,
            // and an active super incapacity negates it. With both active and a value of 1, the
            // step becomes −1/3, or −4 pixels after the × 12 below, in the opposite direction.
            if(!IsControlLocked)
            {
                // Vitesse du joueur
                float vitesse = e.Value;
                if(Joueur.TempsIncapaciteRestante > TimeSpan.Zero)
                {
                    vitesse = e.Value / 3;
                }
                if(Joueur.TempsSuperIncapaciteRestante > TimeSpan.Zero)
                {
                    vitesse = -vitesse;
                }
                // Traitement de la commande en cours
                switch(e.Command)
                {
                    // Digital movement goes straight to Joueur.Move; the TitleSafeArea bounds
                    // check exists only in the left-stick path of InputManager_VectorCommand.
                    case "UpDown":
                        // Déplacement Haut/Bas
                        Joueur.Move(0, vitesse * 12);
                        break;
                    case "LeftRight":
                        // Déplacement Gauche/Droite
                        Joueur.Move(vitesse * 12, 0);
                        break;
                    // The fire cases set the same direction on both weapons and on the weapon
                    // sprite, in screen coordinates where (0, −1) points up. They shoot only when
                    // CanSwitchArme is true; otherwise, as on bonus levels, they only show the
                    // ArmeTirOn sprite, which the matching release event turns back to ArmeTirOff.
                    case "TirDroite":
                        // Tir vers la Droite
                        Joueur.Arme2.Direction = new Vector2(1, 0);
                        Joueur.Arme1.Direction = new Vector2(1, 0);
                        Joueur.ElementGraphiqueArme.Direction = new Vector2(1, 0);
                        if(CanSwitchArme)
                        {
                            Joueur.Tir();
                        }
                        else
                        {
                            Joueur.ElementGraphiqueArme.SetSpriteCourant("ArmeTirOn");
                        }
                        break;
                    // Mirrors the right-fire case, with (0, −1) because screen Y grows downward.
                    case "TirHaut":
                        // Tir vers le Haut
                        Joueur.Arme2.Direction = new Vector2(0, -1);
                        Joueur.Arme1.Direction = new Vector2(0, -1);
                        Joueur.ElementGraphiqueArme.Direction = new Vector2(0, -1);
                        if(CanSwitchArme)
                        {
                            Joueur.Tir();
                        }
                        else
                        {
                            Joueur.ElementGraphiqueArme.SetSpriteCourant("ArmeTirOn");
                        }
                        break;
                    // Mirrors the right-fire case, with (0, 1) for a downward shot.
                    case "TirBas":
                        // Tir vers le Bas
                        Joueur.Arme2.Direction = new Vector2(0, 1);
                        Joueur.Arme1.Direction = new Vector2(0, 1);
                        Joueur.ElementGraphiqueArme.Direction = new Vector2(0, 1);
                        if(CanSwitchArme)
                        {
                            Joueur.Tir();
                        }
                        else
                        {
                            Joueur.ElementGraphiqueArme.SetSpriteCourant("ArmeTirOn");
                        }
                        break;
                    // Mirrors the right-fire case, with (−1, 0) for a leftward shot.
                    case "TirGauche":
                        // Tir vers la Gauche
                        Joueur.Arme2.Direction = new Vector2(-1, 0);
                        Joueur.Arme1.Direction = new Vector2(-1, 0);
                        Joueur.ElementGraphiqueArme.Direction = new Vector2(-1, 0);
                        if(CanSwitchArme)
                        {
                            Joueur.Tir();
                        }
                        else
                        {
                            Joueur.ElementGraphiqueArme.SetSpriteCourant("ArmeTirOn");
                        }
                        break;
                    case "SwitchArme":
                        // Changement d'arme
                        if(CanSwitchArme)
                        {
                            // Which weapon becomes current is left to Joueur.SwitchArme; Update
                            // later reads ArmeCourante.Angle for targeting.
                            Joueur.SwitchArme();
                        }
                        break;
                    case "SwitchTypeDegats":
                        // Changement de type de dégats
                        if(CanSwitchArme)
                        {
                            // After the switch, both weapons are rebuilt for the new damage type
                            // from the Bullets01 sheet. Balle maps to the BalleSteam sprite, and
                            // every other type maps to EnergieSteam.
                            Joueur.SwitchTypeDegat();
                            Texture2DSprites bulletTexture = ContentManager.Get<Texture2DSprites>("Bullets01");
                            string spriteCourant;
                            if(Joueur.TypeDegatsCourant == TypeDegat.Balle)
                            {
                                spriteCourant = "BalleSteam";
                            }
                            else
                            {
                                spriteCourant = "EnergieSteam";
                            }
                            Joueur.Arme1.SetTypeDegat(Joueur.TypeDegatsCourant, bulletTexture, spriteCourant);
                            Joueur.Arme2.SetTypeDegat(Joueur.TypeDegatsCourant, bulletTexture, spriteCourant);                            
                        }
                        break;
                    case "ActiveBouclierBalle":
                        // Active le bouclier Balle
                        if(CanActivateBouclier)
                        {
                            // In Survival mode, the first press costs 1.4 − 0.05 ×
                            // NiveauBoucliers, and each further down event while the shield is
                            // already active costs 0.6 − 0.03 × NiveauBoucliers. At level 2 that
                            // is 1.3, then 0.54 per event. In other modes activation costs nothing
                            // here; InitializeJoueur set the shields' UseEnergy to true there
                            // instead.
                            if(ModeJeuxCourant.TypePartie == TypePartie.Survival)
                            {
                                if(!Joueur.BouclierBalle.IsActive)
                                {
                                    EnergieRestante -= 1.4f - 0.05f * NiveauBoucliers;
                                    Joueur.BouclierBalle.Activate();
                                }
                                else
                                {
                                    EnergieRestante -= 0.6f - 0.03f * NiveauBoucliers;
                                }
                            }
                            else
                            {
                                if(!Joueur.BouclierBalle.IsActive)
                                {
                                    Joueur.BouclierBalle.Activate();
                                }
                            }
                        }
                        break;
                    case "ActiveBouclierEnergie":
                        // Active le bouclier Energie
                        if(CanActivateBouclier)
                        {
                            // Same costs and rules as the bullet shield case, applied to
                            // BouclierEnergie.
                            if(ModeJeuxCourant.TypePartie == TypePartie.Survival)
                            {
                                if(!Joueur.BouclierEnergie.IsActive)
                                {
                                    EnergieRestante -= 1.4f - 0.05f * NiveauBoucliers;
                                    Joueur.BouclierEnergie.Activate();
                                }
                                else
                                {
                                    EnergieRestante -= 0.6f - 0.03f * NiveauBoucliers;
                                }
                            }
                            else
                            {
                                if(!Joueur.BouclierEnergie.IsActive)
                                {
                                    Joueur.BouclierEnergie.Activate();
                                }
                            }
                        }
                        break;
                    case "Cadence+":
                        // Each press moves the current weapon's level by one within 0..5, so
                        // Cadence+ at 5 stays at 5. The clamp works on floats, hence the int cast.
                        // These level commands ignore CanSwitchArme and CanActivateBouclier.
                        Joueur.ArmeCourante.NiveauCadence = (int) MathHelper.Clamp(Joueur.ArmeCourante.NiveauCadence + 1, 0, 5);
                        break;
                    case "Cadence-":
                        Joueur.ArmeCourante.NiveauCadence = (int) MathHelper.Clamp(Joueur.ArmeCourante.NiveauCadence - 1, 0, 5);
                        break;
                    case "Puissance+":
                        Joueur.ArmeCourante.NiveauPuissance = (int) MathHelper.Clamp(Joueur.ArmeCourante.NiveauPuissance + 1, 0, 5);
                        break;
                    case "Puissance-":
                        Joueur.ArmeCourante.NiveauPuissance = (int) MathHelper.Clamp(Joueur.ArmeCourante.NiveauPuissance - 1, 0, 5);
                        break;
                    case "Guidage+":
                        Joueur.ArmeCourante.NiveauGuidage = (int) MathHelper.Clamp(Joueur.ArmeCourante.NiveauGuidage + 1, 0, 5);
                        break;
                    case "Guidage-":
                        Joueur.ArmeCourante.NiveauGuidage = (int) MathHelper.Clamp(Joueur.ArmeCourante.NiveauGuidage - 1, 0, 5);
                        break;
                    case "MultiTir+":
                        Joueur.ArmeCourante.NiveauMultiTir = (int) MathHelper.Clamp(Joueur.ArmeCourante.NiveauMultiTir + 1, 0, 5);
                        break;
                    case "MultiTir-":
                        Joueur.ArmeCourante.NiveauMultiTir = (int) MathHelper.Clamp(Joueur.ArmeCourante.NiveauMultiTir - 1, 0, 5);
                        break;
                }
            }
        }
        /// <summary>
        /// Evênement appelé lors d'un relachement d'évênement de controle
        /// </summary>
        /// <param name="sender">Expéditeur de l'évênement</param>
        /// <param name="e">Argument de l'évênement</param>
        protected override void InputManager_InputCommandUp(object sender, InputCommandEventArgs e)
        {
            // Release handling is skipped entirely while controls are locked, like the press
            // handling.
            if(!IsControlLocked)
            {
                // Traitement de la commande en cours
                switch(e.Command)
                {
                    case "ActiveBouclierBalle":
                        // Releasing the key turns the shield off whether or not the press had
                        // activated it; Survival energy is charged only on press events.
                        if(CanActivateBouclier)
                        {
                            Joueur.BouclierBalle.DeActivate();
                        }
                        break;
                    case "ActiveBouclierEnergie":
                        if(CanActivateBouclier)
                        {
                            Joueur.BouclierEnergie.DeActivate();
                        }
                        break;
                    // All four fire directions share the release handling: only bonus-style play,
                    // where CanSwitchArme is false, puts the ArmeTirOff sprite back.
                    case "TirDroite":
                    case "TirGauche":
                    case "TirHaut":
                    case "TirBas":
                        // Ne change plus la texture de l'arme si relachement (de ne garder que le manche)
                        if(!CanSwitchArme)
                        {
                            Joueur.ElementGraphiqueArme.SetSpriteCourant("ArmeTirOff");
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Evênement appelé lors d'un évênement de controle Vectoriel
        /// </summary>
        /// <param name="sender">Expéditeur de l'évênement</param>
        /// <param name="e">Argument de l'évênement</param>
        protected override void InputManager_VectorCommand(object sender, VectorCommandEventArgs e)
        {
            // Stick movement uses 16 pixels per unit of stick deflection. An incapacity timer
            // divides the stick value by 3, while super incapacity zeroes it, so the player
            // freezes here instead of moving in reverse as in the digital path.
            if(!IsControlLocked)
            {
                // Vitesse du joueur
                int vitesse = 16;
                Vector2 valeurCommande = e.Value;
                if(Joueur.TempsIncapaciteRestante > TimeSpan.Zero)
                {
                    valeurCommande = e.Value / 3;
                }
                if(Joueur.TempsSuperIncapaciteRestante > TimeSpan.Zero)
                {
                    valeurCommande = Vector2.Zero;
                }
                // Traitement de la commande en cours
                switch(e.Command)
                {
                    case "RightThumbSticks":
                        // Tir dans la direction du stick
                        Joueur.Arme2.Direction = new Vector2(e.Value.X, -e.Value.Y);
                        Joueur.Arme1.Direction = new Vector2(e.Value.X, -e.Value.Y);
                        Joueur.ElementGraphiqueArme.Direction = new Vector2(e.Value.X, -e.Value.Y);
                        if(CanSwitchArme)
                        {
                            Joueur.Tir();
                        }
                        else
                        {
                            // The sprite is set only when it is not already ArmeTirOn, since this
                            // event can repeat while the stick stays deflected.
                            if(Joueur.ElementGraphiqueArme.SpriteCourant.Nom != "ArmeTirOn")
                            {
                                Joueur.ElementGraphiqueArme.SetSpriteCourant("ArmeTirOn");
                            }
                        }
                        break;
                    case "RightThumbSticksOff":
                        // Ne change plus la texture de l'arme si relachement (de ne garder que le manche)
                        if(!CanSwitchArme)
                        {
                            Joueur.ElementGraphiqueArme.SetSpriteCourant("ArmeTirOff");
                        }
                        break;
                    case "LeftThumbSticks":
                        // Each axis is checked on its own against TitleSafeArea using the sprite
                        // size, so at a side edge the player can still slide vertically. For
                        // example, with X at 1200, width 100, Right at 1280 and a stick X of 0.5,
                        // the step is 8 and 1200 + 100 + 8 = 1308 exceeds 1280, so the X move is
                        // refused.
                        float deplacementX = valeurCommande.X * vitesse;
                        float deplacementY = valeurCommande.Y * vitesse;
                        Rectangle boundsBlackStrip = this.Game.GraphicsDevice.Viewport.TitleSafeArea;
                        // When there is no graphic or texture, width and height fall back to 0,
                        // and the bounds test then covers only the top-left point.
                        int largeur = (Joueur.ElementGraphique != null && Joueur.ElementGraphique.Texture != null) ? (int) Joueur.ElementGraphique.Texture.TaileSprite.X : 0;
                        int hauteur = (Joueur.ElementGraphique != null && Joueur.ElementGraphique.Texture != null) ? (int) Joueur.ElementGraphique.Texture.TaileSprite.Y : 0;
                        if(Joueur.Position.X + deplacementX >= boundsBlackStrip.Left && Joueur.Position.X + largeur + deplacementX <= boundsBlackStrip.Right)
                        {
                            Joueur.Move(deplacementX, 0);
                        }
                        // Y is subtracted because pushing the stick up gives a positive value that
                        // must lower the screen Y.
                        if(Joueur.Position.Y - deplacementY >= boundsBlackStrip.Top && Joueur.Position.Y + hauteur - deplacementY <= boundsBlackStrip.Bottom)
                        {
                            Joueur.Move(0, -deplacementY);
                        }
                        break;
                }
            }
        }

        #endregion

        #region Méthodes publiques

        /// <summary>
        /// Initialisation du joueur
        /// </summary>
        public void InitializeJoueur(bool isNiveauBonus, Partie partie, int numeroNiveau, int energieNiveau)
        {
            // Paramètres de jeu
            CanSwitchArme = !isNiveauBonus;
            // On bonus levels both weapon/damage switching and shields are turned off, so fire
            // commands only animate the weapon sprite. Controls start unlocked.
            CanActivateBouclier = !isNiveauBonus;
            IsControlLocked = false;
            // Obtention des sprites
            Texture2DSprites milieTexture = ContentManager.Get<Texture2DSprites>("Milie");
            Texture2DSprites jetpackTexture = ContentManager.Get<Texture2DSprites>("JetPack");
            Texture2DSprites bouclierTexture = ContentManager.Get<Texture2DSprites>("Boucliers");
            Texture2D barreDeVie = ContentManager.Get<Texture2D>("BarreDeVie");
            // Définition du joueur - Vie maximale
            int vieJoueur = 450;
            // Life is 900 on Easy, 630 on Normal, and 450 for any other difficulty.
            switch(ModeJeuxCourant.Difficulte)
            {
                case Difficulte.Easy:
                    vieJoueur = 900;
                    break;
                case Difficulte.Normal:
                    vieJoueur = 630;
                    break;
            }
            // A new Joueur replaces any previous one, so calling this again discards the earlier
            // shields, weapons and their event subscriptions.
            Joueur = new Joueur(milieTexture, barreDeVie, vieJoueur);
            Joueur.FlipHorizontally = true;
            Joueur.SetPotentielMouvement(300, 600);
            // Starts one and a quarter sprite widths from the left, centred vertically. A 128 ×
            // 160 sprite on a 720-pixel-high screen is placed at (160, 280).
            Joueur.SetPosition(new Vector2(milieTexture.TaileSprite.X + (milieTexture.TaileSprite.X / 4), (Global.ScreenHeight - milieTexture.TaileSprite.Y) / 2));
            // Arme du joueur
            if(isNiveauBonus)
            {
                Joueur.ElementGraphiqueArme = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("ArmePollen"));
            }
            else
            {
                Joueur.ElementGraphiqueArme = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("Armes"));
            }
            // Flamme du Jet Pack
            Element2DGraphique jetPack = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("JetPack"));
            jetPack.SpriteEffects = SpriteEffects.FlipHorizontally;
            // The jet pack and hair get SpriteEffects.FlipHorizontally themselves, to match the
            // player, who is flipped through FlipHorizontally above.
            Joueur.ElementGraphique.AddOrUpdateComposant("Reacteur", jetPack, null, 0.001f);
            // Cheveux de Milie
            Element2DGraphique cheveux = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("HairMilie"));            
            cheveux.SpriteEffects = SpriteEffects.FlipHorizontally;
            Joueur.ElementGraphique.AddOrUpdateComposant("Cheveux", cheveux, null, 0.001f);
            // Dialogue avec la télécommande
            Joueur.ElementGraphiqueBulle = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("BulleDialogue01"));
            // The dialogue bubble starts hidden, with an empty text component placed at (25, 37)
            // inside it.
            Joueur.ElementGraphiqueBulle.IsActive = false;
            Joueur.ElementGraphiqueBulle.AddOrUpdateComposant("Texte", new Element2DTexte(ContentManager.Get<SpriteFont>("Arial14"), "", new Color(25, 174, 241)), 
                                                              new Vector2(25, 37), -0.0001f);
            // Les sprites pour les boucliers
            Bouclier bouclierBalle = new Bouclier(100, 50, 1.5f, 0.8f);
            // Both shields are built the same way, differing only in their sprite. UseEnergy is
            // true only outside Survival; in Survival this class charges EnergieRestante instead,
            // in InputManager_InputCommandDown.
            bouclierBalle.IsActive = false;
            bouclierBalle.ElementGraphique = new Element2DGraphique(bouclierTexture);
            bouclierBalle.ElementGraphique.SetSpriteCourant("Balle");
            bouclierBalle.UseEnergy = (ModeJeuxCourant.TypePartie != TypePartie.Survival);
            bouclierBalle.AddOrUpdateCollisionShape("Default", new CollisionCircle(bouclierTexture, 80, true));
            Bouclier bouclierEnergie = new Bouclier(100, 50, 1.5f, 0.8f);
            bouclierEnergie.IsActive = false;
            bouclierEnergie.ElementGraphique = new Element2DGraphique(bouclierTexture);
            bouclierEnergie.ElementGraphique.SetSpriteCourant("Energie");
            bouclierEnergie.UseEnergy = (ModeJeuxCourant.TypePartie != TypePartie.Survival);
            bouclierEnergie.AddOrUpdateCollisionShape("Default", new CollisionCircle(bouclierTexture, 80, true));
            // Mort du joueur
            Element2DGraphique mortJoueurEleGraph = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("FxDeadVert"));
            mortJoueurEleGraph.IsActive = false;
            // The death effect is attached inactive, ready for other code to show.
            Joueur.AddOrUpdateComposant("Dead", mortJoueurEleGraph, null, -0.03f);
            // Collision du joueur
            Joueur.AddOrUpdateCollisionShape("TeteMilie", new CollisionCircle(new Vector2(47, 39), 14, true));
            // The player's hitbox is made of three circles, each at a fixed offset.
            Joueur.AddOrUpdateCollisionShape("Telly", new CollisionCircle(new Vector2(83, 59), 12, true));
            Joueur.AddOrUpdateCollisionShape("Moto", new CollisionCircle(new Vector2(52, 96), 20, true));
            // Affectation des boucliers
            Joueur.BouclierBalle = bouclierBalle;
            Joueur.BouclierEnergie = bouclierEnergie;
            // Chargement des Textures
            Texture2DSprites bulletTexture = ContentManager.Get<Texture2DSprites>("Bullets01");
            // Niveaux des armes et des armes spéciales
            int niveauSpeArme1 = 0;
            int niveauSpeArme2 = 0;
            int niveauArme1 = 0;
            int niveauArme2 = 0;
            // Niveau des boucliers
            NiveauBoucliers = 0;
            // A non-zero energieNiveau is used as given; 0 selects the mode default of 800 for
            // TimeAttack, 300 for Survival and 400 otherwise. The difficulty bonus below is added
            // in both cases.
            if(energieNiveau != 0)
            {
                EnergieRestante = energieNiveau;
            }
            else
            {
                switch(ModeJeuxCourant.TypePartie)
                {
                    case TypePartie.TimeAttack:
                        EnergieRestante = 800;
                        break;
                    case TypePartie.Survival:
                        EnergieRestante = 300;
                        break;
                    default:
                        EnergieRestante = 400;
                        break;
                }
            }
            int bonusDifficulte = 0;
            // The level-6 rule applies only to Histoire, giving 50 on Easy and 25 on Normal.
            // Histoire and TimeAttack otherwise give 90 or 180 on Easy, and on Normal the same for
            // level 1 but 50 or 100 after it. Survival and other difficulties get 0. For example,
            // Histoire on Normal at level 3 with energieNiveau 0 gives 400 + 50 = 450.
            if(numeroNiveau == 6 && ModeJeuxCourant.TypePartie == TypePartie.Histoire)
            {
                switch(ModeJeuxCourant.Difficulte)
                {
                    case Difficulte.Easy:
                        bonusDifficulte = 50;
                        break;
                    case Difficulte.Normal:
                        bonusDifficulte = 25;
                        break;
                }
            }
            else if(ModeJeuxCourant.TypePartie == TypePartie.Histoire || ModeJeuxCourant.TypePartie == TypePartie.TimeAttack)
            {
                switch(ModeJeuxCourant.Difficulte)
                {
                    case Difficulte.Easy:
                        bonusDifficulte = (ModeJeuxCourant.TypePartie == TypePartie.Histoire) ? 90 : 180;
                        break;
                    case Difficulte.Normal:
                        if(numeroNiveau == 1)
                        {
                            bonusDifficulte = (ModeJeuxCourant.TypePartie == TypePartie.Histoire) ? 90 : 180;
                        }
                        else
                        {
                            bonusDifficulte = (ModeJeuxCourant.TypePartie == TypePartie.Histoire) ? 50 : 100;
                        }
                        break;
                }
            }
            EnergieRestante += bonusDifficulte;
            // With a saved Histoire game, the weapon and shield levels come from the save. Each
            // NiveauEnergie point adds 5 to each shield's EnergyMax, and each NiveauBoucliers
            // point takes 0.1 off its EnergyUse: NiveauEnergie 3 adds 15.
            if(ModeJeuxCourant.TypePartie == TypePartie.Histoire && partie != null)
            {
                // Armes
                niveauArme1 = partie.NiveauArmeMulti;
                niveauArme2 = partie.NiveauArmeHome;
                niveauSpeArme1 = partie.NiveauSpeArmeMulti;
                niveauSpeArme2 = partie.NiveauSpeArmeHome;
                // Ajustements des caractéristiques des armes
                NiveauBoucliers = partie.NiveauBoucliers;
                // Ajustement de l'énergie des boucliers
                Joueur.BouclierBalle.EnergyMax += 5 * partie.NiveauEnergie;
                Joueur.BouclierEnergie.EnergyMax += 5 * partie.NiveauEnergie;
                Joueur.BouclierBalle.EnergyUse -= 0.1f * partie.NiveauBoucliers;
                Joueur.BouclierEnergie.EnergyUse -= 0.1f * partie.NiveauBoucliers;
            }
            else
            {
                // Armes
                niveauArme1 = numeroNiveau - 1;
                // Without a save, including Histoire with a null partie, every level comes from
                // the level number minus one, so level 1 starts both weapons at 0.
                niveauArme2 = numeroNiveau - 1;
                niveauSpeArme1 = numeroNiveau - 1;
                niveauSpeArme2 = numeroNiveau - 1;
            }
            // Définition des armes
            Joueur.Arme1 = new Arme(-1, niveauArme1, niveauSpeArme1 + 1, 15, 0, TypeDegat.Balle, bulletTexture, "BalleSteam");
            // Both weapons subscribe to ParticulesCreated, so every particle creation from either
            // one plays the shot sound.
            Joueur.Arme1.ParticulesCreated += new EventHandler<ParticulesEventArgs>(Arme_ParticuleCreated);
            if(isNiveauBonus)
            {
                // These extra collision circles are added to Arme1 only on bonus levels.
                Joueur.Arme1.AddOrUpdateCollisionShape("Default", new CollisionCircle(new Vector2(-90, 1), 40, false));
                Joueur.Arme1.AddOrUpdateCollisionShape("SurArme", new CollisionCircle(new Vector2(0, 0), 5, false));
            }
            // Arme1 fires faster munitions (1050) than Arme2 (900).
            Joueur.Arme1.VitesseMunitions = 1050;
            Joueur.Arme2 = new Arme(0, niveauArme2, 0, niveauSpeArme2 + 1, TypeDegat.Balle, bulletTexture, "BalleSteam");
            Joueur.Arme2.ParticulesCreated += new EventHandler<ParticulesEventArgs>(Arme_ParticuleCreated);
            Joueur.Arme2.VitesseMunitions = 900;
        }
        /// <summary>
        /// Evênement de création d'une particule par d'une arme
        /// </summary>
        /// <param name="sender">Expéditeur (émetteur)</param>
        /// <param name="e">Argument de l'évênement</param>
        private void Arme_ParticuleCreated(Object sender, ParticulesEventArgs e)
        {
            // Plays on every ParticulesCreated event from either weapon, whoever the sender is.
            this.Game.SoundManager.PlaySoundEffect("BulletShoot01");
        }

        #endregion
    }
}
