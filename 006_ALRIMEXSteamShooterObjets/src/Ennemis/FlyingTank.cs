/*
 * Builds and drives a flying-carrier boss whose weapons sit on three turret sub-elements. It also
 * carries two hull shields, a jetpack sprite, ten collision circles and ten death effects. The
 * constructor assembles the parts, and InitialiseActions registers the boss and turret movement
 * scripts under shared action names. Update then chains those names in a fixed cycle while any
 * turret lives. Each switch goes through SetActionCourante, which resets movement, fire rate and
 * shields for the new phase and then fires the manual trigger of the boss and of every living
 * turret under that same name. ActionMort shows the lightning effects and moves to the exit phase.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.IA.Triggers;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    /// <summary>
	/// Porte avion volant boss (FlyingTank)
	/// </summary>
    public class FlyingTank : EnnemiBoss
    {
        // Type de l'élément IA
        public override string Nom { get { return "FlyingTank"; } }

        // Potentiel de mouvement des tourelles à l'arrêt
        protected PotentielMouvement PotentielMouvementTourelles
        {
            // A new PotentielMouvement is built on every read, so each turret gets its own
            // instance rather than one shared object.
            get { return new PotentielMouvement(null, 0, 80); }
        }

        // Au moins une tourelle est-elle encore en vie ?
        public override bool IsTourellesAlive
        { 
            // Any single turret with positive Vie keeps the boss alive for the action cycle; once
            // all three reach zero, Update stops choosing new phases.
            get { return Tourelle1.Vie > 0 || Tourelle2.Vie > 0 || Tourelle3.Vie > 0; }
        }

        /// <summary>
        /// Première tourelle intégrée au porte avion volant
        /// Lecture/Ecriture (Composant associé)
        /// </summary>
        public EnnemiTourelle Tourelle1
        {
            // Turrets are looked up by component key on every access, so Tourelle1 always reflects
            // whatever was last stored under "Tourelle1".
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle1"); }
            set
            {
                // The value is dereferenced at once, so the setter needs a non-null turret; (31,
                // 50) is the pivot, and InitialiseTourelle uses the same point for the weapon and
                // shield overlay.
                value.ElementGraphique.Origin = new Vector2(31, 50);
                // Every turret starts with the stationary potential; SetActionCourante replaces it
                // on each phase change.
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                // Attached at offset (285, 60) relative to the hull; the turrets use depths
                // -0.005, -0.004 and -0.002, so each is drawn at a distinct layer.
                this.AddOrUpdateComposant(
                    "Tourelle1",
                    value,
                    new Vector2(285, 60),
                    -0.005f);
            }
        }

        /// <summary>
        /// Deuxième tourelle intégrée au porte avion volant
        /// Lecture/Ecriture (Composant associé)
        /// </summary>
        public EnnemiTourelle Tourelle2
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle2"); }
            set
            {
                // Same pivot, potential and attachment steps as Tourelle1; only the offset (52,
                // 117) and depth differ.
                value.ElementGraphique.Origin = new Vector2(31, 50);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                this.AddOrUpdateComposant(
                    "Tourelle2",
                    value,
                    new Vector2(52, 117),
                    -0.004f);
            }
        }

        /// <summary>
        /// Troisième tourelle intégrée au porte avion volant
        /// Lecture/Ecriture (Composant associé)
        /// </summary>
        public EnnemiTourelle Tourelle3
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle3"); }
            set
            {
                // Same steps again, placed at (400, 117), which is level with Tourelle2 at the
                // other end of the hull.
                value.ElementGraphique.Origin = new Vector2(31, 50);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                this.AddOrUpdateComposant(
                    "Tourelle3",
                    value,
                    new Vector2(400, 117),
                    -0.002f);
            }
        }

        /// <summary>
        /// Bouclier jaune du porte avion volant
        /// Lecture/Ecriture (Composant associé)
        /// </summary>
        public ElementPhysique BouclierJaune
        {
            // Neither shield is created in the constructor, but SetActionCourante reads both, so
            // this property and BouclierRouge must be assigned before InitialiseActions runs.
            get { return GetFirstOrDefaultComposant<ElementPhysique>("BouclierJaune"); }
            set
            {
                // Both shields share the offset (-90, -89) and depth -0.001 and differ only in
                // sprite; the trailing false is also passed for the Eclair components, which
                // ActionMort later switches on.
                this.AddOrUpdateComposant(
                    "BouclierJaune",
                    value,
                    new Vector2(-90, -89),
                    -0.001f, false);
            }
        }

        /// <summary>
        /// Bouclier rouge du porte avion volant
        /// Lecture/Ecriture (Composant associé)
        /// </summary>
        public ElementPhysique BouclierRouge
        {
            get { return GetFirstOrDefaultComposant<ElementPhysique>("BouclierRouge"); }
            set
            {
                this.AddOrUpdateComposant(
                    "BouclierRouge",
                    value,
                    new Vector2(-90, -89),
                    -0.001f, false);
            }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="textureCorps">Texture du corps</param>
        /// <param name="textureTourelles">Texture principale des tourelles</param>
        /// <param name="textureJetPack">Texture principale des jets pack</param>
        /// <param name="textureMunitions">Texture principale des munitions</param>
        /// <param name="textureBouclierTourelle">Texture principale des boucliers des tourelles</param>
        /// <param name="textureBarreDeVie">Texture de la barre de vie</param>
        /// <param name="textureMort">Texture principale de mort 1</param>
        /// <param name="textureMort2">Texture principale de mort 2</param>
        /// <param name="difficulte">Difficulté de la partie</param>
        public FlyingTank(Texture2DSprites textureCorps, Texture2DSprites textureTourelles, 
            Texture2DSprites textureJetPack, Texture2DSprites textureMunitions,
            Texture2DSprites textureBouclierTourelle, Texture2D textureBarreDeVie,
            Texture2DSprites textureMort, Texture2DSprites textureMort2, 
            Difficulte difficulte) : base(textureCorps, null, 100)
        {         
            #region Composants normaux du porte avion

            // The jetpack is added with a null offset and is the only part attached before the
            // collision shapes.
            this.AddOrUpdateComposant(
                "JetPack",
                new Element2DGraphique(textureJetPack),
                null,
                -0.0005f);

            #endregion

            #region Collisions

            // Nine circles of radius 74 run along y = 171 in 38-pixel steps, from x = 96 to x = 96
            // + 8 * 38 = 400, so neighbouring circles overlap heavily and cover the hull as one
            // band.
            this.AddOrUpdateCollisionShape("1", new CollisionCircle(new Vector2(96, 171), 74f, true));
            this.AddOrUpdateCollisionShape("2", new CollisionCircle(new Vector2(134, 171), 74f, true));
            this.AddOrUpdateCollisionShape("3", new CollisionCircle(new Vector2(172, 171), 74f, true));
            this.AddOrUpdateCollisionShape("4", new CollisionCircle(new Vector2(210, 171), 74f, true));
            this.AddOrUpdateCollisionShape("5", new CollisionCircle(new Vector2(248, 171), 74f, true));
            this.AddOrUpdateCollisionShape("6", new CollisionCircle(new Vector2(286, 171), 74f, true));
            this.AddOrUpdateCollisionShape("7", new CollisionCircle(new Vector2(324, 171), 74f, true));
            this.AddOrUpdateCollisionShape("8", new CollisionCircle(new Vector2(362, 171), 74f, true));
            this.AddOrUpdateCollisionShape("9", new CollisionCircle(new Vector2(400, 171), 74f, true));
            // The tenth, larger circle (radius 100) is centred higher at (336, 52) and covers the
            // upper structure.
            this.AddOrUpdateCollisionShape("10", new CollisionCircle(new Vector2(336, 52), 100f, true));

            #endregion

            #region Mort

            // The ten lightning effects alternate between textureMort and textureMort2 and step
            // mostly 38 pixels to the right, e.g. Eclair5 at 26 + 4 * 38 = 178. Their y is lowered
            // by 0 to 60 pixels, or 128 for Eclair10, from a base of 150.
            this.AddOrUpdateComposant(
                    "Eclair1",
                    new Element2DGraphique(textureMort),
                    new Vector2(26, 150),
                    -0.009f, false);
            this.AddOrUpdateComposant(
                    "Eclair2",
                    new Element2DGraphique(textureMort2),
                    new Vector2(26 + 38, 150 - 50),
                    -0.010f, false);
            this.AddOrUpdateComposant(
                    "Eclair3",
                    new Element2DGraphique(textureMort),
                    new Vector2(92, 150 - 10),
                    -0.011f, false);
            this.AddOrUpdateComposant(
                    "Eclair4",
                    new Element2DGraphique(textureMort2),
                    new Vector2(130, 150 - 40),
                    -0.012f, false);
            this.AddOrUpdateComposant(
                    "Eclair5",
                    new Element2DGraphique(textureMort),
                    new Vector2(26 + 4 * 38, 150),
                    -0.013f, false);
            this.AddOrUpdateComposant(
                    "Eclair6",
                    new Element2DGraphique(textureMort2),
                    new Vector2(26 + 5 * 38, 150 - 50),
                    -0.014f, false);
            this.AddOrUpdateComposant(
                    "Eclair7",
                    new Element2DGraphique(textureMort),
                    new Vector2(26 + 6 * 38, 150 - 10),
                    -0.015f, false);
            this.AddOrUpdateComposant(
                    "Eclair8",
                    new Element2DGraphique(textureMort2),
                    new Vector2(26 + 7 * 38, 150 - 60),
                    -0.016f, false);
            this.AddOrUpdateComposant(
                    "Eclair9",
                    new Element2DGraphique(textureMort),
                    new Vector2(26 + 8 * 38, 150),
                    -0.017f, false);
            // Eclair10 shares depth -0.017 with Eclair9, while the other eight each get their own
            // depth, decreasing by 0.001 per effect.
            this.AddOrUpdateComposant(
                    "Eclair10",
                    new Element2DGraphique(textureMort2),
                    new Vector2(246, 150 - 128),
                    -0.017f, false);

            #endregion

            #region Tourelles

            // Turret 1 fires bullets with 1000 life; turrets 2 and 3 fire energy with 500 each.
            // SetActionCourante later pairs the yellow shield with turret 1 and the red shield
            // with turrets 2 and 3.
            Tourelle1 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 1000, TypeDegat.Balle, textureBouclierTourelle);
            Tourelle2 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 500, TypeDegat.Energie, textureBouclierTourelle);
            Tourelle3 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 500, TypeDegat.Energie, textureBouclierTourelle);

            #endregion
        }

        /// <summary>
        /// The boss body carries no weapon, so any weapon handed in here is ignored; firing comes
        /// from each turret's own Arme set in InitialiseTourelle.
        /// </summary>
        public override void SetArmes(Arme arme)
        {
            // Pas d'arme (elle se trouve sur les tourelles)
        }

        /// <summary>
        /// Renvoi la tourelle initialisée
        /// </summary>
        /// <param name="textureTourelles">Texture principale des tourelles</param>
        /// <param name="textureMunitions">Texture principale des munitions</param>
        /// <param name="textureBarreDeVie">Texture de la barre de vie</param>
        /// <param name="vie">vie de la tourelle</param>
        /// <param name="typeDegat">Type du degat</param>
        /// <param name="textureBouclierTourelle">Texture principale des boucliers des tourelles</param>
        /// <returns>La tourelle initialisée</returns>
        public EnnemiTourelle InitialiseTourelle(Texture2DSprites textureTourelles, Texture2DSprites textureMunitions,
            Texture2D textureBarreDeVie, int vie, TypeDegat typeDegat, Texture2DSprites textureBouclierTourelle)
        {
            // The ammunition prefab name is picked from the damage type: "BalleFlyingTank" for
            // Balle and "EnergieFlyingTank" for anything else.
            string nomPrefabMunitions = (typeDegat == TypeDegat.Balle) ? "BalleFlyingTank" : "EnergieFlyingTank";
            EnnemiTourelle tourelle = new EnnemiTourelle(textureTourelles, textureBarreDeVie, vie);
            // Any non-Balle damage type maps to an Energie shield type, so TypeBouclier only ever
            // takes these two values here.
            tourelle.TypeBouclier = (typeDegat == TypeDegat.Balle) ? TypeDegat.Balle : TypeDegat.Energie;
            // The sprite name for bullets is "Balle3". For other types it is the enum name, e.g.
            // "Energie", and the shield overlay below builds its name the same way.
            if (typeDegat == TypeDegat.Balle)
                tourelle.ElementGraphique.SetSpriteCourant("Balle3");
            else
                tourelle.ElementGraphique.SetSpriteCourant(typeDegat.ToString());
            // The flip is set both on the sprite and on the element's own flag, and the weapon
            // gets the same pair below, so visuals and fired particles face the same way.
            tourelle.ElementGraphique.SpriteEffects = SpriteEffects.FlipHorizontally;
            tourelle.FlipHorizontally = true;
            // A single "Default" collision circle is derived from the turret texture, unlike the
            // hand-placed circles of the hull.
            tourelle.AddOrUpdateCollisionShape("Default", new CollisionCircle(textureTourelles, false));
            // The two weapons differ only in the third argument: 2 for bullet turrets and 0 for
            // energy turrets.
            if (typeDegat == TypeDegat.Balle)
                tourelle.Arme = new Arme(3, Global.CadenceTirBase, 2, 0, typeDegat, textureMunitions, nomPrefabMunitions);
            else
                tourelle.Arme = new Arme(3, Global.CadenceTirBase, 0, 0, typeDegat, textureMunitions, nomPrefabMunitions);
            // The weapon follows the turret's direction, so whatever aiming script the turret runs
            // also aims its shots.
            tourelle.Arme.IsDirectionLinkedWithParent = true;
            tourelle.Arme.SpriteEffectsParticules = SpriteEffects.FlipHorizontally;
            tourelle.Arme.FlipHorizontally = true;
            // The weapon sits at (31, 50), the same point as the turret origin, so shots start
            // from the pivot the turret rotates around.
            tourelle.Arme.SetPosition(new Vector2(31, 50));
            // The shield overlay gets the same flip and origin as the turret so the two line up
            // while rotating.
            Element2DGraphique bouclier = new Element2DGraphique(textureBouclierTourelle);
            bouclier.SpriteEffects = SpriteEffects.FlipHorizontally;
            bouclier.Origin = new Vector2(31, 50);
            // The initial overlay is the red variant, e.g. "EnergieRouge"; SetActionCourante
            // switches it between "Rouge" and "Jaune" and turns it on or off.
            if (typeDegat == TypeDegat.Balle)
                bouclier.SetSpriteCourant("Balle3Rouge");
            else
                bouclier.SetSpriteCourant(typeDegat.ToString() + "Rouge");
            // Linking the direction to the parent makes the overlay rotate with its turret.
            bouclier.IsDirectionLinkedWithParent = true;
            // Stored under the key "Bouclier", which SetActionCourante looks up on all three
            // turrets.
            tourelle.AddOrUpdateComposant("Bouclier", bouclier, null, -0.001f, false);

            return tourelle;
        }

        /// <summary>
        /// Met à jour l'élément 
        /// </summary>
        /// <param name="gameTime">Temps de jeu écoulé</param>
        /// <param name="multiplicateurVitesse">Multiplicateur de vitesse</param>
        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            // Once the death phase starts, or once every turret is dead, phase switching stops and
            // only base.Update runs.
            if (ActionCourante != "ActionMort" && IsTourellesAlive)
            {
                // A new phase is chosen only when there is no current action or the current
                // script's IsTriggered is false; while a phase is running, nothing changes here.
                if (string.IsNullOrEmpty(this.ActionCourante) || !this.Actions[this.ActionCourante].IsTriggered)
                {
                    string action = this.ActionCourante;
                    if (Actions.Count > 0)
                    {
                        // The cycle is Action0 → Action1 → Action11 → Action3 → Action31 → Action2
                        // → Action21 → Action1, so Action0 runs once. Any name outside the switch
                        // keeps its value and is set again below.
                        switch (action)
                        {
                            case "Action0":
                                action = "Action1";
                                break;
                            case "Action1":
                                action = "Action11";
                                break;
                            case "Action11":
                                action = "Action3";
                                break;
                            case "Action2":
                                action = "Action21";
                                break;
                            case "Action21":
                                action = "Action1";
                                break;
                            case "Action3":
                                action = "Action31";
                                break;
                            case "Action31":
                                action = "Action2";
                                break;
                        }
                    }
                    // Going through SetActionCourante, not just storing the name, is what resets
                    // shields, fire rate and movement and fires the new phase's triggers.
                    this.SetActionCourante(action);
                }
            }

            // The base update runs on every frame, whether or not a phase was switched above.
            base.Update(gameTime, multiplicateurVitesse);
        }

        /// <summary>
        /// Initialise les actions de l'élément
        /// </summary>
        /// <param name="titleSafeArea">SafeArea d'affichage</param>
        /// <param name="joueur">Le joueur (pour la visée)</param>
        public override void InitialiseActions(Rectangle titleSafeArea, Joueur joueur)
        {
            // All positions below are derived from the per-sprite size, so they scale with the
            // body texture.
            Vector2 tailleSprite = this.ElementGraphique.Texture.TaileSprite;

            #region Actions du porte avion volant

            ActionScript action;

            // Positionnement à la droite de l'écran
            action = new ActionScript(true);
            // Every boss script gets a TriggerManuelSwitch as its first trigger, because
            // SetActionCourante casts Triggers[0] to that type to start the phase.
            action.Triggers.Add(new TriggerManuelSwitch());
            // Entry position: x = safe-area width minus half a sprite width; for a width of 1280
            // and a sprite 480 wide that is 1040, at a fixed y of 550. It then holds still for 4
            // seconds.
            action.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Width - tailleSprite.X / 2, 550), true, 5,
                this.MovingBehavior, null));
            action.AddAction(new MovingActionNull(this.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(4))));
            this.Actions.Add("Action0", action);
            // In the entry phase all three turrets track the player, each through its own manual
            // switch trigger under the same key "Action0".
            Tourelle1.Actions.Add(
                    "Action0",
                    new MovingActionDirectionElement(joueur, Tourelle1.MovingBehavior, null,
                        new TriggerManuelSwitch()));
            Tourelle2.Actions.Add(
                    "Action0",
                    new MovingActionDirectionElement(joueur, Tourelle2.MovingBehavior, null,
                        new TriggerManuelSwitch()));
            Tourelle3.Actions.Add(
                    "Action0",
                    new MovingActionDirectionElement(joueur, Tourelle3.MovingBehavior, null,
                        new TriggerManuelSwitch()));

            // Va à gauche de l'écran puis revient à droite
            action = new ActionScript(true);
            action.Triggers.Add(new TriggerManuelSwitch());
            // Crosses to x = half a sprite width (240 for a 480-wide sprite) and waits 2 seconds.
            // It returns to x = width - width/8 (1280 - 60 = 1220), so it comes back further right
            // than the entry position.
            action.AddAction(new MovingActionPosition(new Vector2(tailleSprite.X / 2, 550), true, 5,
                this.MovingBehavior, null));
            action.AddAction(new MovingActionNull(this.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(2))));
            action.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Width - tailleSprite.X / 8, 550), true, 5,
                this.MovingBehavior, null));
            action.AddAction(new MovingActionNull(this.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(2))));
            // The same script instance is registered again under "Action11" below, so both keys
            // share one object and any progress state it holds.
            this.Actions.Add("Action1", action);
            Tourelle1.Actions.Add(
                    "Action1",
                    new MovingActionDirectionElement(joueur, Tourelle1.MovingBehavior, null,
                        new TriggerManuelSwitch()));
            // Turrets 2 and 3 hold the fixed direction (0, -1) during this sweep while turret 1
            // keeps tracking the player; Action11 repeats this split.
            Tourelle2.Actions.Add(
                    "Action1",
                    new MovingActionDirection(new Vector2(0, -1), Tourelle2.MovingBehavior, null,
                        true, new TriggerManuelSwitch()));
            Tourelle3.Actions.Add(
                    "Action1",
                    new MovingActionDirection(new Vector2(0, -1), Tourelle3.MovingBehavior, null,
                        true, new TriggerManuelSwitch()));
            
            // Même script de déplacement que l'action 1
            this.Actions.Add("Action11", action);
            Tourelle1.Actions.Add(
                    "Action11",
                    new MovingActionDirectionElement(joueur, Tourelle1.MovingBehavior, null,
                        new TriggerManuelSwitch()));
            Tourelle2.Actions.Add(
                    "Action11",
                    new MovingActionDirection(new Vector2(0, -1), Tourelle2.MovingBehavior, null,
                        true, new TriggerManuelSwitch()));
            Tourelle3.Actions.Add(
                    "Action11",
                    new MovingActionDirection(new Vector2(0, -1), Tourelle3.MovingBehavior, null,
                        true, new TriggerManuelSwitch()));

            action = new ActionScript(true);
            action.Triggers.Add(new TriggerManuelSwitch());
            // Leaves past the right screen edge by a full sprite width plus 100 pixels, waits,
            // then goes just as far past the left edge. y sits a quarter sprite height above the
            // screen bottom.
            action.AddAction(new MovingActionPosition(new Vector2(Global.ScreenWidth + tailleSprite.X + 100, Global.ScreenHeight - tailleSprite.Y / 4), true, 5,
                this.MovingBehavior, null));
            action.AddAction(new MovingActionNull(this.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(2))));
            action.AddAction(new MovingActionPosition(new Vector2(-tailleSprite.X - 100, Global.ScreenHeight - tailleSprite.Y / 4), true, 5,
                this.MovingBehavior, null));
            action.AddAction(new MovingActionNull(this.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(2))));
            this.Actions.Add("Action2", action);
            // During both off-screen sweeps every turret holds the fixed direction (0, -1).
            Tourelle1.Actions.Add(
                "Action2",
                new MovingActionDirection(new Vector2(0, -1), Tourelle1.MovingBehavior, null,
                    true, new TriggerManuelSwitch()));
            Tourelle2.Actions.Add(
                "Action2",
                new MovingActionDirection(new Vector2(0, -1), Tourelle2.MovingBehavior, null,
                    true, new TriggerManuelSwitch()));
            Tourelle3.Actions.Add(
                "Action2",
                new MovingActionDirection(new Vector2(0, -1), Tourelle3.MovingBehavior, null,
                        true, new TriggerManuelSwitch()));

            action = new ActionScript(true);
            action.Triggers.Add(new TriggerManuelSwitch());
            // Action21 only makes the return pass off the right edge, which brings the boss back
            // from the left side where Action2 leaves it, before Action1 starts again.
            action.AddAction(new MovingActionPosition(new Vector2(Global.ScreenWidth + tailleSprite.X + 100, Global.ScreenHeight - tailleSprite.Y / 4), true, 5,
                this.MovingBehavior, null));
            action.AddAction(new MovingActionNull(this.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(2))));
            this.Actions.Add("Action21", action);
            Tourelle1.Actions.Add(
                "Action21",
                new MovingActionDirection(new Vector2(0, -1), Tourelle1.MovingBehavior, null,
                    true, new TriggerManuelSwitch()));
            Tourelle2.Actions.Add(
                "Action21",
                new MovingActionDirection(new Vector2(0, -1), Tourelle2.MovingBehavior, null,
                    true, new TriggerManuelSwitch()));
            Tourelle3.Actions.Add(
                "Action21",
                new MovingActionDirection(new Vector2(0, -1), Tourelle3.MovingBehavior, null,
                        true, new TriggerManuelSwitch()));

            action = new ActionScript(true);
            action.Triggers.Add(new TriggerManuelSwitch());
            // Settles at horizontal screen centre with half a sprite height above the bottom; this
            // script has no wait step.
            action.AddAction(new MovingActionPosition(new Vector2(Global.ScreenWidth / 2, Global.ScreenHeight - tailleSprite.Y / 2), true, 5,
                this.MovingBehavior, null));
            this.Actions.Add("Action3", action);
            Tourelle1.Actions.Add(
                "Action3",
                new MovingActionDirection(new Vector2(0, -1), Tourelle1.MovingBehavior, null,
                        true, new TriggerManuelSwitch()));
            Tourelle2.Actions.Add(
                "Action3",
                new MovingActionDirection(new Vector2(0, -1), Tourelle2.MovingBehavior, null,
                    true, new TriggerManuelSwitch()));
            Tourelle3.Actions.Add(
                "Action3",
                new MovingActionDirection(new Vector2(0, -1), Tourelle3.MovingBehavior, null,
                        true, new TriggerManuelSwitch()));
            
            action = new ActionScript(true);
            action.Triggers.Add(new TriggerManuelSwitch());
            // The boss holds its place for 10 seconds while the turrets do their own work.
            action.AddAction(new MovingActionNull(this.MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(10))));
            this.Actions.Add("Action31", action);
            // Turret 1 gets its own script that points right, down, left and then up in turn;
            // turrets 2 and 3 track the player meanwhile.
            ActionScript rotationTourelle1 = new ActionScript(false);
            rotationTourelle1.Triggers.Add(new TriggerManuelSwitch());
            // These four direction steps pass no trigger of their own; the TriggerManuelSwitch
            // added to the script above is the one SetActionCourante fires.
            rotationTourelle1.AddAction(new MovingActionDirection(new Vector2(1, 0), Tourelle1.MovingBehavior, null, true));
            rotationTourelle1.AddAction(new MovingActionDirection(new Vector2(0, 1), Tourelle1.MovingBehavior, null, true));
            rotationTourelle1.AddAction(new MovingActionDirection(new Vector2(-1, 0), Tourelle1.MovingBehavior, null, true));
            rotationTourelle1.AddAction(new MovingActionDirection(new Vector2(0, -1), Tourelle1.MovingBehavior, null, true));
            Tourelle1.Actions.Add("Action31", rotationTourelle1);
            Tourelle2.Actions.Add(
                "Action31",
                new MovingActionDirectionElement(joueur, Tourelle2.MovingBehavior, null, 
                    new TriggerManuelSwitch()));
            Tourelle3.Actions.Add(
                "Action31",
                new MovingActionDirectionElement(joueur, Tourelle3.MovingBehavior, null, 
                    new TriggerManuelSwitch()));

            action = new ActionScript(true);
            action.Triggers.Add(new TriggerManuelSwitch());
            // The death exit moves off the bottom-right corner. No turret has an "ActionMort"
            // entry, so SetActionCourante starts only the boss here.
            action.AddAction(new MovingActionPosition(new Vector2(Global.ScreenWidth + tailleSprite.X + 100, Global.ScreenHeight + tailleSprite.Y / 2), true, 5,
                this.MovingBehavior, null));
            this.Actions.Add("ActionMort", action);
            
            #endregion

            // Called last because SetActionCourante needs every script, both shields and all three
            // turrets to be in place.
            SetActionCourante("Action0");
        }

        /// <summary>
        /// Définit l'action courante de l'élément
        /// </summary>
        public override void SetActionCourante(string action)
        {
            // The base call runs first, so ActionCourante already holds the new name when the
            // switch below reads it.
            base.SetActionCourante(action);
            // The default fire rate; only Action2 and Action21 raise it, to Global.CadenceTirBase
            // + 20.
            int cadenceTirTourelle = Global.CadenceTirBase;

            // Déclaration vitesse de base des tourelles
            foreach (EnnemiTourelle tourelle in GetComposants<EnnemiTourelle>().Values)
            {
                // Only living turrets are reset to the stationary potential; dead turrets keep
                // whatever potential they had.
                if (tourelle.Vie > 0)
                    tourelle.PotentielMouvement = PotentielMouvementTourelles;
            }
            // Default boss movement potential (100, 125); three phases raise it to (300, 500).
            this.SetPotentielMouvement(100, 125);

            // Déclaration du status du bouclier et des paramètres de bouclage des joueurs
            bool isJaune = false;
            bool isRouge = false;
            // All turret overlays are hidden first, so a phase that sets neither shield flag, such
            // as Action0 or ActionMort, ends with no shield shown.
            Tourelle1.GetFirstOrDefaultComposant<Element2DGraphique>("Bouclier").IsActive = false;
            Tourelle2.GetFirstOrDefaultComposant<Element2DGraphique>("Bouclier").IsActive = false;
            Tourelle3.GetFirstOrDefaultComposant<Element2DGraphique>("Bouclier").IsActive = false;
            // Each phase turns on at most one shield colour: red for Action1, Action3 and Action2,
            // yellow for Action11 and Action21.
            switch (ActionCourante)
            {
                case "ActionMort":
                    break;
                case "Action1": 
                    isRouge = true;
                    break;
                case "Action11":
                    isJaune = true;
                    break;
                case "Action3": 
                    isRouge = true;
                    break;
                case "Action31":
                    // Random.Next(2) returns 0 or 1, so the shield colour in the stationary phase
                    // is picked with equal odds.
                    if (Random.Next(2) == 1)
                        isJaune = true;
                    else
                        isRouge = true;
                    // Besides the faster boss potential, a living turret 1 gets its third
                    // potential value doubled from 80 to 160 while it runs its rotation script.
                    this.SetPotentielMouvement(300, 500);
                    if (Tourelle1.Vie > 0)
                        Tourelle1.PotentielMouvement = new PotentielMouvement(null, 0, 160);
                    break;
                case "Action2": // Spécificité : Rapidité augmentée à cette action
                    isRouge = true;
                    this.SetPotentielMouvement(300, 500);
                    // This phase also raises the turret fire rate, which the loop below applies to
                    // living turrets only.
                    cadenceTirTourelle = Global.CadenceTirBase + 20;
                    break;
                case "Action21": // Spécificité : Rapidité augmentée à cette action
                    isJaune = true;
                    this.SetPotentielMouvement(300, 500);
                    cadenceTirTourelle = Global.CadenceTirBase + 20;
                    break;
            }
            // The red shield needs turret 2 or turret 3 alive, and the yellow shield needs turret
            // 1 alive. Destroying the matching turrets therefore removes that colour's protection
            // in later phases.
            this.BouclierRouge.IsActive = isRouge && (Tourelle2.Vie > 0 || Tourelle3.Vie > 0);
            this.BouclierJaune.IsActive = isJaune && Tourelle1.Vie > 0;
            // When either shield is up, the overlay is shown on all three turrets, including dead
            // ones, in the active colour.
            if (this.BouclierRouge.IsActive || this.BouclierJaune.IsActive)
            {
                Tourelle1.GetFirstOrDefaultComposant<Element2DGraphique>("Bouclier").IsActive = true;
                Tourelle2.GetFirstOrDefaultComposant<Element2DGraphique>("Bouclier").IsActive = true;
                Tourelle3.GetFirstOrDefaultComposant<Element2DGraphique>("Bouclier").IsActive = true;

                // Red wins if both were active, though each phase above sets at most one flag.
                // Names come out as e.g. "Balle3Jaune" for turret 1 and "EnergieJaune" for turrets
                // 2 and 3.
                string couleur = this.BouclierRouge.IsActive ? "Rouge" : "Jaune";
                Tourelle1.GetFirstOrDefaultComposant<Element2DGraphique>("Bouclier").SetSpriteCourant("Balle3" + couleur);
                Tourelle2.GetFirstOrDefaultComposant<Element2DGraphique>("Bouclier").SetSpriteCourant("Energie" + couleur);
                Tourelle3.GetFirstOrDefaultComposant<Element2DGraphique>("Bouclier").SetSpriteCourant("Energie" + couleur);
            }
            // Déclaration de la vitesse des tourelles
            foreach (EnnemiTourelle tourelle in GetComposants<EnnemiTourelle>().Values)
            {
                // The fire rate is reassigned on every phase change, so the +20 boost from Action2
                // or Action21 falls back to the base rate in the next phase.
                if (tourelle.Vie > 0)
                    tourelle.Arme.NiveauCadence = cadenceTirTourelle;
            }

            // Passage des tourelles en mode IA
            ((TriggerManuelSwitch)this.Actions[ActionCourante].Triggers[0]).Declenche();
            // The boss's own trigger has just been fired. Each living turret then has its trigger
            // fired only if it has a script under the same name, so turrets without a matching
            // entry, as in ActionMort, are skipped.
            foreach (EnnemiTourelle tourelle in GetComposants<EnnemiTourelle>().Values)
            {
                if (tourelle.Vie > 0 && tourelle.Actions.ContainsKey(ActionCourante))
                    ((TriggerManuelSwitch)tourelle.Actions[ActionCourante].Triggers[0]).Declenche();
            }
        }

        /// <summary>
        /// Gère la mort de l'élément
        /// </summary>
        public override void ActionMort()
        {
            // Every component whose key matches "Eclair*" is switched on, which covers the ten
            // lightning effects added in the constructor.
            var eclairs = this.GetComposantsLike<Element2DGraphique>("Eclair*").Values.ToList();
            foreach (Element2DGraphique composant in eclairs)
            {
                composant.IsActive = true;
            }
            // Once ActionMort is set, Update never chooses another phase, because its first check
            // excludes this name.
            this.SetActionCourante("ActionMort");
        }
    }
}
