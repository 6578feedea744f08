/*
 * Runs a boss enemy built from a body and four turret components, each turret with its own weapon
 * and movement scripts. The constructor builds the turrets through InitialiseTourelle and
 * registers a missile support group under "Default", a collision circle and four "Eclair" effect
 * components. InitialiseActions must run before any phase switch: it builds the body scripts
 * Action0, Action1, Action2 and ActionMort plus same-named turret scripts, then starts Action0.
 * Update advances the cycle Action0, Action1, Action2, back to Action0 whenever the current body
 * script is no longer triggered. SetActionCourante retunes supports and fire rates and fires the
 * manual switches of the body and of each living turret.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.IA.Triggers;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.Base;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    public class BallTank : EnnemiBoss
    {
        #region properties

        public override string Nom
        {
            get
            {
                return "BallTank";
            }
        }

        /// <summary>
        /// Builds a new PotentielMouvement on every read, so each turret setter hands its turret a
        /// separate instance.
        /// </summary>
        protected PotentielMouvement PotentielMouvementTourelles
        {
            get
            {
                return new PotentielMouvement(0f, 0f, 180f);
            }
        }

        /// <summary>
        /// True while at least one turret has Vie above zero; once all four are at zero or below,
        /// Update stops advancing the phase cycle.
        /// </summary>
        public override bool IsTourellesAlive
        {
            get
            {
                return (Tourelle1.Vie > 0) || (Tourelle2.Vie > 0) || (Tourelle3.Vie > 0) || (Tourelle4.Vie > 0);
            }
        }

        /// <summary>
        /// The four turret properties differ only in key, offset inside the body and the last float
        /// given to AddOrUpdateComposant. The offsets form a 2 by 2 grid 76 px apart: (128,130),
        /// (128,206), (204,130), (204,206). The getter returns the default when the key was never
        /// set.
        /// </summary>
        public EnnemiTourelle Tourelle1
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle1"); }
            // The setter writes to value before storing it, so assigning null throws here.
            set
            {
                // This origin equals the point passed to Arme.SetPosition in InitialiseTourelle;
                // change both together.
                value.ElementGraphique.Origin = new Vector2(27f, 30f);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                value.Direction = new Vector2(-1f, 0f);
                AddOrUpdateComposant("Tourelle1", value, new Vector2(128f, 130f), -0.002f);
            }
        }

        public EnnemiTourelle Tourelle2
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle2"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(27f, 30f);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                value.Direction = new Vector2(-1f, 0f);
                AddOrUpdateComposant("Tourelle2", value, new Vector2(128f, 206f), -0.002f);
            }
        }

        public EnnemiTourelle Tourelle3
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle3"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(27f, 30f);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                value.Direction = new Vector2(-1f, 0f);
                AddOrUpdateComposant("Tourelle3", value, new Vector2(204f, 130f), -0.004f);
            }
        }

        public EnnemiTourelle Tourelle4
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle4"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(27f, 30f);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                value.Direction = new Vector2(-1f, 0f);
                AddOrUpdateComposant("Tourelle4", value, new Vector2(204f, 206f), -0.004f);
            }
        }

        #endregion

        public BallTank(Texture2DSprites textureCorps, Texture2DSprites textureTourelles, Texture2DSprites textureJetPack, Texture2DSprites textureMunitions, Texture2D textureBarreDeVie, Texture2DSprites textureMort, Texture2DSprites textureMort2, Difficulte difficulte)
            : base(textureCorps, null, 100)
        {
            #region Construction des tourelles

            // Balle turrets get 700 Vie and Energie turrets 300, and each turret's shield type
            // ends up equal to its damage type.
            Tourelle1 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 700, TypeDegat.Balle);
            Tourelle2 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 700, TypeDegat.Balle);
            Tourelle3 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 300, TypeDegat.Energie);
            Tourelle4 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 300, TypeDegat.Energie);

            #endregion

            #region Soutiens

            // Missiles spawn every 500 ms for 100 cycles from one start point at x 1400, half the
            // screen height, using a single template.
            GroupeEnnemisMissile missileCurieux = new GroupeEnnemisMissile() { DelaiEntreMissile = TimeSpan.FromMilliseconds(500d), NombreCycleEnnemis = 100, PositionsDepart = new List<Vector2>(), TemplatesMissile = new List<TemplateMissile>() };
            missileCurieux.PositionsDepart.Add(new Vector2(1400f, Global.ScreenHeight / 2));
            missileCurieux.TemplatesMissile.Add(new TemplateMissile(1));
            // Easy allows one simultaneous missile, Normal and Hard two; any other Difficulte
            // value leaves NombreMissilesSimultanes unset here.
            switch (difficulte)
            {
                case Difficulte.Easy:
                    missileCurieux.NombreMissilesSimultanes = 1;
                    break;

                case Difficulte.Normal:
                    missileCurieux.NombreMissilesSimultanes = 2;
                    break;

                case Difficulte.Hard:
                    missileCurieux.NombreMissilesSimultanes = 2;
                    break;
            }
            // SetActionCourante reads this group through the "Default" key, so both places must
            // use the same key.
            Soutiens.Add("Default", new GroupeSoutiensBoss(missileCurieux));

            #endregion

            AddOrUpdateComposant("JetPack", new Element2DGraphique(textureJetPack), null, -0.0005f);

            // A single circle of radius 150 centred at (170, 160) is the body's hit area.
            AddOrUpdateCollisionShape("1", new CollisionCircle(new Vector2(170f, 160f), 150f, true));

            // ActionMort finds these by the "Eclair*" pattern, so any added effect must keep that
            // prefix; the two death textures alternate over four rectangle corners.
            AddOrUpdateComposant("Eclair1", new Element2DGraphique(textureMort), new Vector2(55f, 40f), -0.009f, false);
            AddOrUpdateComposant("Eclair2", new Element2DGraphique(textureMort2), new Vector2(180f, 150f), -0.010f, false);
            AddOrUpdateComposant("Eclair3", new Element2DGraphique(textureMort), new Vector2(55f, 150f), -0.011f, false);
            AddOrUpdateComposant("Eclair4", new Element2DGraphique(textureMort2), new Vector2(180f, 40f), -0.012f, false);
        }

        /// <summary>
        /// Weapons are built per turret in InitialiseTourelle, so the weapon passed here is
        /// ignored.
        /// </summary>
        public override void SetArmes(Arme arme)
        {
        }

        public EnnemiTourelle InitialiseTourelle(Texture2DSprites textureTourelles, Texture2DSprites textureMunitions, Texture2D textureBarreDeVie, int vie, TypeDegat typeDegat)
        {
            // Balle picks the "BalleBallTank" projectile sprite; every other damage type picks
            // "EnergieBallTank".
            string textureBalle = typeDegat == TypeDegat.Balle ? "BalleBallTank" : "EnergieBallTank";

            EnnemiTourelle tourelle = new EnnemiTourelle(textureTourelles, textureBarreDeVie, vie);
            // Any type other than Balle maps to Energie, so the shield always equals the damage
            // type for the two types the constructor uses.
            tourelle.TypeBouclier = typeDegat == TypeDegat.Balle ? TypeDegat.Balle : TypeDegat.Energie;
            // The sprite is chosen by the enum name, so the turret texture needs sprites named
            // after each TypeDegat value used.
            tourelle.ElementGraphique.SetSpriteCourant(typeDegat.ToString());
            tourelle.ElementGraphique.SpriteEffects = SpriteEffects.FlipHorizontally;
            tourelle.FlipHorizontally = true;
            tourelle.AddOrUpdateCollisionShape("Default", new CollisionCircle(textureTourelles, false));

            // Every turret starts at the base fire rate; SetActionCourante later offsets
            // NiveauCadence per turret and phase.
            tourelle.Arme = new Arme(1, Global.CadenceTirBase, 0, 0, typeDegat, textureMunitions, textureBalle);
            tourelle.Arme.IsDirectionLinkedWithParent = true;
            tourelle.Arme.SpriteEffectsParticules = SpriteEffects.FlipHorizontally;
            tourelle.Arme.FlipHorizontally = true;
            // The weapon point matches the turret origin set in the Tourelle setters.
            tourelle.Arme.SetPosition(new Vector2(27f, 30f));

            return tourelle;
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            // Phase cycling stops in the death script and once all turrets are destroyed;
            // base.Update still runs either way.
            if ((ActionCourante != "ActionMort") && IsTourellesAlive)
            {
                // A new phase is chosen only when no phase is set or the current body script's
                // trigger has ended.
                if ((String.IsNullOrEmpty(ActionCourante)) || (!Actions[ActionCourante].IsTriggered))
                {
                    string nouvelleAction = null;

                    // Names outside the three-phase cycle match no case and leave nouvelleAction
                    // null.
                    switch (ActionCourante)
                    {
                        case "Action0":
                            nouvelleAction = "Action1";
                            break;

                        case "Action1":
                            nouvelleAction = "Action2";
                            break;

                        case "Action2":
                            nouvelleAction = "Action0";
                            break;
                    }

                    SetActionCourante(nouvelleAction);
                }
            }

            // Runs last so the frame moves the body and components under the phase just chosen.
            base.Update(gameTime, multiplicateurVitesse);
        }

        public override void InitialiseActions(Rectangle titleSafeArea, Joueur joueur)
        {
            // All positions below are offsets from the safe area in units of a quarter-and-a-bit
            // of the body sprite; for example a 360 by 324 sprite gives 80 by 72.
            Vector2 tailleTourelleInitiale = ElementGraphique.Texture.TaileSprite / 4.5f;

            // Opening phase: move to 3.5 widths left of the right edge at mid height, then hold
            // for 13 seconds, after which Update moves on to Action1.
            ActionScript action0 = new ActionScript(true);
            action0.Triggers.Add(new TriggerManuelSwitch());
            action0.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - (tailleTourelleInitiale.X * 3.5f), titleSafeArea.Center.Y), true, 10f, MovingBehavior));
            action0.AddAction(new MovingActionNull(MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(13.0))));
            Actions.Add("Action0", action0);

            // Turret scripts for Action0 sweep the barrel through four directions; the four
            // turrets use mirrored orders so they never point the same way in step.
            ActionScript actionT1 = new ActionScript(false);
            actionT1.Triggers.Add(new TriggerManuelSwitch());
            actionT1.AddAction(new MovingActionDirection(new Vector2(1f, 0f), Tourelle1.MovingBehavior));
            actionT1.AddAction(new MovingActionDirection(new Vector2(0f, 1f), Tourelle1.MovingBehavior));
            actionT1.AddAction(new MovingActionDirection(new Vector2(-1f, 0f), Tourelle1.MovingBehavior));
            actionT1.AddAction(new MovingActionDirection(new Vector2(0f, -1f), Tourelle1.MovingBehavior));

            ActionScript actionT2 = new ActionScript(false);
            actionT2.Triggers.Add(new TriggerManuelSwitch());
            actionT2.AddAction(new MovingActionDirection(new Vector2(1f, 0f), Tourelle2.MovingBehavior));
            actionT2.AddAction(new MovingActionDirection(new Vector2(0f, -1f), Tourelle2.MovingBehavior));
            actionT2.AddAction(new MovingActionDirection(new Vector2(-1f, 0f), Tourelle2.MovingBehavior));
            actionT2.AddAction(new MovingActionDirection(new Vector2(0f, 1f), Tourelle2.MovingBehavior));

            ActionScript actionT3 = new ActionScript(false);
            actionT3.Triggers.Add(new TriggerManuelSwitch());
            actionT3.AddAction(new MovingActionDirection(new Vector2(-1f, 0f), Tourelle3.MovingBehavior));
            actionT3.AddAction(new MovingActionDirection(new Vector2(0f, 1f), Tourelle3.MovingBehavior));
            actionT3.AddAction(new MovingActionDirection(new Vector2(1f, 0f), Tourelle3.MovingBehavior));
            actionT3.AddAction(new MovingActionDirection(new Vector2(0f, -1f), Tourelle3.MovingBehavior));

            ActionScript actionT4 = new ActionScript(false);
            actionT4.Triggers.Add(new TriggerManuelSwitch());
            actionT4.AddAction(new MovingActionDirection(new Vector2(-1f, 0f), Tourelle4.MovingBehavior));
            actionT4.AddAction(new MovingActionDirection(new Vector2(0f, -1f), Tourelle4.MovingBehavior));
            actionT4.AddAction(new MovingActionDirection(new Vector2(1f, 0f), Tourelle4.MovingBehavior));
            actionT4.AddAction(new MovingActionDirection(new Vector2(0f, 1f), Tourelle4.MovingBehavior));

            // Turret scripts use the same keys as the body scripts because SetActionCourante looks
            // them up by the body's current name.
            Tourelle1.Actions.Add("Action0", actionT1);
            Tourelle2.Actions.Add("Action0", actionT2);
            Tourelle3.Actions.Add("Action0", actionT3);
            Tourelle4.Actions.Add("Action0", actionT4);

            ActionScript action1 = new ActionScript(true);
            action1.Triggers.Add(new TriggerManuelSwitch());
            
            // The target point appears both as destination and in the 5-pixel position check, so
            // both copies must change together.
            action1.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelleInitiale.X, titleSafeArea.Bottom - tailleTourelleInitiale.Y), false, null, MovingBehavior, null, new TriggerNegation(new TriggerPosition(this, new Vector2(titleSafeArea.Right - tailleTourelleInitiale.X, titleSafeArea.Bottom - tailleTourelleInitiale.Y), 5))));
            bool isBas = true;
            // Two zigzag rounds run at PotentielMouvement(300, 2000), then one more round runs at
            // (350, 200). isBas flips after every leg, so each diagonal leg heads toward the
            // opposite vertical limit. Each leg ends at its TriggerLimiteY bound, not at any x.
            for (int indiceData = 0; indiceData < 2; indiceData++)
            {
                // x only counts legs: with Right 1280, Width 1280 and 80 px width, x runs 1160,
                // 1060, 960, 860, giving four legs each sweeping slightly left.
                for (float x = titleSafeArea.Right - (tailleTourelleInitiale.X * 1.5f); x >= ((titleSafeArea.Width / 1.6f)); x -= 100f)
                {
                    action1.AddAction(
                        new MovingActionDirection(
                            new Vector2(-0.15f, isBas ? -1 : 1),
                            MovingBehavior,
                            new PotentielMouvement(300f, 2000f),
                            false,
                            new TriggerLimiteY(this, isBas ? (float?)titleSafeArea.Top - tailleTourelleInitiale.Y : null, isBas ? null : (float?)titleSafeArea.Bottom - (tailleTourelleInitiale.Y * 2f))));
                    isBas = !isBas;
                }

                // The return sweep counts from Width / 1.6 up to the same limit, giving the same
                // leg count in the example, with a slight rightward drift.
                for (float x = titleSafeArea.Width / 1.6f; x <= (titleSafeArea.Right - (tailleTourelleInitiale.X * 1.5f)); x += 100f)
                {
                    action1.AddAction(
                        new MovingActionDirection(
                            new Vector2(0.15f, isBas ? -1 : 1),
                            MovingBehavior,
                            new PotentielMouvement(300f, 2000f),
                            false,
                            new TriggerLimiteY(this, isBas ? (float?)titleSafeArea.Top - tailleTourelleInitiale.Y : null, isBas ? null : (float?)titleSafeArea.Bottom - (tailleTourelleInitiale.Y * 2f))));
                    isBas = !isBas;
                }
            }

            // isBas carries over from the earlier rounds; with an even number of legs per sweep
            // each round starts in the same vertical direction.
            for (float x = titleSafeArea.Right - (tailleTourelleInitiale.X * 1.5f); x >= ((titleSafeArea.Width / 1.6f)); x -= 100f)
            {
                action1.AddAction(
                    new MovingActionDirection(
                        new Vector2(-0.15f, isBas ? -1 : 1),
                        MovingBehavior,
                        new PotentielMouvement(350f, 200f),
                        false,
                        new TriggerLimiteY(this, isBas ? (float?)titleSafeArea.Top - tailleTourelleInitiale.Y : null, isBas ? null : (float?)titleSafeArea.Bottom - (tailleTourelleInitiale.Y * 2f))));
                isBas = !isBas;
            }

            for (float x = titleSafeArea.Width / 1.6f; x <= (titleSafeArea.Right - (tailleTourelleInitiale.X * 1.5f)); x += 100f)
            {
                action1.AddAction(
                    new MovingActionDirection(
                        new Vector2(0.15f, isBas ? -1 : 1),
                        MovingBehavior,
                        new PotentielMouvement(350f, 200f),
                        false,
                        new TriggerLimiteY(this, isBas ? (float?)titleSafeArea.Top - tailleTourelleInitiale.Y : null, isBas ? null : (float?)titleSafeArea.Bottom - (tailleTourelleInitiale.Y * 2f))));
                isBas = !isBas;
            }
            Actions.Add("Action1", action1);

            // During the zigzag, turrets 1 and 2 fire straight left while 3 and 4 tilt slightly up
            // and down to fan the shots.
            Tourelle1.Actions.Add("Action1", new MovingActionDirection(new Vector2(-1f, 0f), Tourelle1.MovingBehavior, null, true, new TriggerManuelSwitch()));
            Tourelle2.Actions.Add("Action1", new MovingActionDirection(new Vector2(-1f, 0f), Tourelle2.MovingBehavior, null, true, new TriggerManuelSwitch()));
            Tourelle3.Actions.Add("Action1", new MovingActionDirection(new Vector2(-1f, -0.2f), Tourelle3.MovingBehavior, null, true, new TriggerManuelSwitch()));
            Tourelle4.Actions.Add("Action1", new MovingActionDirection(new Vector2(-1f, 0.2f), Tourelle4.MovingBehavior, null, true, new TriggerManuelSwitch()));

            // Action2 carries a manual switch first, as SetActionCourante casts trigger 0, plus a
            // 20-second duration trigger.
            ActionScript action2 = new ActionScript(false);
            action2.Triggers.Add(new TriggerManuelSwitch());
            action2.Triggers.Add(new TriggerDuree(TimeSpan.FromSeconds(20.0)));
            // The four points trace a rectangle one scaled width wide at the right edge: top
            // right, top left, bottom left, bottom right.
            action2.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelleInitiale.X, titleSafeArea.Top + tailleTourelleInitiale.Y), false, null, MovingBehavior, null, new TriggerNegation(new TriggerPosition(this, new Vector2(titleSafeArea.Right - tailleTourelleInitiale.X, titleSafeArea.Top + tailleTourelleInitiale.Y), 5))));
            action2.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelleInitiale.X - tailleTourelleInitiale.X, titleSafeArea.Top + tailleTourelleInitiale.Y), false, null, MovingBehavior, null, new TriggerNegation(new TriggerPosition(this, new Vector2(titleSafeArea.Right - tailleTourelleInitiale.X - tailleTourelleInitiale.X, titleSafeArea.Top + tailleTourelleInitiale.Y), 5))));
            action2.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelleInitiale.X - tailleTourelleInitiale.X, titleSafeArea.Bottom - tailleTourelleInitiale.Y), false, null, MovingBehavior, null, new TriggerNegation(new TriggerPosition(this, new Vector2(titleSafeArea.Right - tailleTourelleInitiale.X - tailleTourelleInitiale.X, titleSafeArea.Bottom - tailleTourelleInitiale.Y), 5))));
            action2.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelleInitiale.X, titleSafeArea.Bottom - tailleTourelleInitiale.Y), false, null, MovingBehavior, null, new TriggerNegation(new TriggerPosition(this, new Vector2(titleSafeArea.Right - tailleTourelleInitiale.X, titleSafeArea.Bottom - tailleTourelleInitiale.Y), 5))));
            Actions.Add("Action2", action2);

            // In Action2 each turret's direction is bound to the joueur element instead of a fixed
            // vector.
            Tourelle1.Actions.Add("Action2", new MovingActionDirectionElement(joueur, Tourelle1.MovingBehavior, null, new TriggerManuelSwitch()));
            Tourelle2.Actions.Add("Action2", new MovingActionDirectionElement(joueur, Tourelle2.MovingBehavior, null, new TriggerManuelSwitch()));
            Tourelle3.Actions.Add("Action2", new MovingActionDirectionElement(joueur, Tourelle3.MovingBehavior, null, new TriggerManuelSwitch()));
            Tourelle4.Actions.Add("Action2", new MovingActionDirectionElement(joueur, Tourelle4.MovingBehavior, null, new TriggerManuelSwitch()));


            ActionScript actionMort = new ActionScript(true);
            actionMort.Triggers.Add(new TriggerManuelSwitch());
            // The target lies past the bottom-right corner of the screen: with 1280 by 720 and 80
            // by 72 it is (1460, 756).
            actionMort.AddAction(new MovingActionPosition(new Vector2(Global.ScreenWidth + tailleTourelleInitiale.X + 100, Global.ScreenHeight + tailleTourelleInitiale.Y / 2), true, 15f, MovingBehavior));
            Actions.Add("ActionMort", actionMort);

            // Starts the fight; this call needs the Action0 script just added, since
            // SetActionCourante looks it up.
            SetActionCourante("Action0");
        }

        public override void SetActionCourante(string action)
        {
            // Runs first because the trigger lookups below read ActionCourante rather than the
            // argument.
            base.SetActionCourante(action);

            // ActionMort matches no fire-rate case and keeps the base rate.
            int niveauCadence = Global.CadenceTirBase;

            switch (action)
            {
                case "Action0":
                    // Supports are off and reset in Action0, untouched in Action1, on in Action2,
                    // so the missile group runs only from Action2 until the next Action0 or
                    // ActionMort.
                    Soutiens["Default"].IsActive = false;
                    Soutiens["Default"].Reset();
                    niveauCadence = Global.CadenceTirBase + 20;
                    break;

                case "Action1":
                    niveauCadence = Global.CadenceTirBase + 7;
                    break;

                case "Action2":
                    Soutiens["Default"].IsActive = true;
                    niveauCadence = Global.CadenceTirBase + 5;
                    break;

                case "ActionMort":
                    Soutiens["Default"].IsActive = false;
                    break;
            }

            // Offsets keep the four turrets from firing in step: with a base of 10 in Action1 the
            // levels are 17, 18, 16 and 19.
            Tourelle1.Arme.NiveauCadence = niveauCadence;
            Tourelle2.Arme.NiveauCadence = niveauCadence + 1;
            Tourelle3.Arme.NiveauCadence = niveauCadence - 1;
            Tourelle4.Arme.NiveauCadence = niveauCadence + 2;

            ((TriggerManuelSwitch)Actions[ActionCourante].Triggers[0]).Declenche();

            // Only living turrets that define a script under the current name are switched, so
            // destroyed turrets stay idle and ActionMort, which no turret defines, is skipped.
            foreach (EnnemiTourelle tourelle in GetComposants<EnnemiTourelle>().Values)
            {
                if ((tourelle.Vie > 0) && (tourelle.Actions.ContainsKey(ActionCourante)))
                {
                    ((TriggerManuelSwitch)tourelle.Actions[ActionCourante].Triggers[0]).Declenche();
                }
            }
        }

        public override void ActionMort()
        {
            // The list is a snapshot of every component whose key matches "Eclair*", made before
            // the phase switch.
            List<Element2DGraphique> eclairs = GetComposantsLike<Element2DGraphique>("Eclair*").Values.ToList();

            foreach (Element2DGraphique eclair in eclairs)
            {
                eclair.IsActive = true;
            }

            // Switching to ActionMort also makes Update stop cycling phases and turns the missile
            // supports off.
            SetActionCourante("ActionMort");
        }
    }
}
