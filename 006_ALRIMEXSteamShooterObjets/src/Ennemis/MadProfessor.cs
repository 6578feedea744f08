/*
 * Builds and drives a three-turret boss: the constructor attaches two bullet turrets, one energy
 * turret, a jetpack graphic, a smoke particle generator, a support wave and a collision circle.
 * InitialiseActions must run once the turrets exist: it registers movement scripts for the body
 * and same-named scripts for individual turrets. Each frame, Update moves to the next phase in a
 * fixed cycle once the current body script is no longer triggered. SetActionCourante then sets
 * each turret's weapon state, speed and fire rate for that phase and fires the manual switch of
 * the body script and of each live turret's matching script. ActionMort turns on the smoke and
 * switches to a death script, which stops the phase cycle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.IA.GenerateursParticules;
using ALRIMEX.Library.IA.Triggers;
using System;
using System.Collections.Generic;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    public class MadProfessor : EnnemiBoss
    {
        #region Proprietes

        /// <summary>
        /// Fixed identifier string for this boss type, independent of difficulty or state.
        /// </summary>
        public override string Nom
        {
            get { return "MadProfessor"; }
        }

        /// <summary>
        /// A new instance is built on every read, so Tourelle1 and Tourelle2 each receive their own
        /// object with the same values.
        /// </summary>
        protected PotentielMouvement PotentielMouvementTourelles
        {
            get { return new PotentielMouvement(null, 0, 60); }
        }

        /// <summary>
        /// Stays true while at least one turret has Vie above zero; it becomes false only when all
        /// three are at zero or below.
        /// </summary>
        public override bool IsTourellesAlive
        {
            get { return Tourelle1.Vie > 0 || Tourelle2.Vie > 0 || Tourelle3.Vie > 0; }
        }

        public EnnemiTourelle Tourelle1
        {
            // Looks the turret up by the same key the setter stores it under.
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle1"); }
            // The setter changes the passed turret before storing it; the origin (40, 30) is the
            // same point InitialiseTourelle gives the weapon through SetPosition.
            set
            {
                value.ElementGraphique.Origin = new Vector2(40, 30);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                // Tourelle1 is the only turret created with arrierePlan true, and the only one
                // stored with a positive last argument (0.002f instead of -0.002f).
                this.AddOrUpdateComposant("Tourelle1", value, new Vector2(21, 65),0.002f);
            }
        }

        public EnnemiTourelle Tourelle2
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle2"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(40, 30);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                this.AddOrUpdateComposant("Tourelle2", value, new Vector2(54, 65), -0.002f);
            }
        }

        public EnnemiTourelle Tourelle3
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle3"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(40, 30);
                // The energy turret gets its own movement values, with 90 in place of the 60 the
                // two bullet turrets share.
                value.SetPotentielMouvement(new PotentielMouvement(null, 0, 90));
                this.AddOrUpdateComposant("Tourelle3", value, new Vector2(55, 110), -0.002f);
            }
        }

        public GenerateurParticules GenerateurFumee
        {
            // Finds the generator by type only; the constructor registers just one, under
            // "GenerateurFumee".
            get { return GetFirstOrDefaultComposant<GenerateurParticules>(); }
        }
        #endregion

        #region Constructeurs
        /// <summary>
        /// Turrets are created first because the rest of the class reads them through the Tourelle
        /// properties; difficulte only affects the weapon level of the support wave.
        /// </summary>
        public MadProfessor(Texture2DSprites textureCorps, Texture2DSprites textureTourelles, Texture2DSprites textureJetPack, Texture2DSprites textureMunitions, Texture2DSprites textureFumee, Texture2D textureBarreDeVie,Difficulte difficulte)
            : base(textureCorps, null, 100)
        {
            // The two bullet turrets each have 1000 life and the energy turret has 1400; the
            // shield of each is the opposite of its damage type.
            Tourelle1 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie,1000, TypeDegat.Balle, true);
            Tourelle2 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 1000, TypeDegat.Balle, false);
            Tourelle3 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 1400, TypeDegat.Energie, false);

            // The jetpack is added to the body's graphic element, not as a game component, so it
            // has no collision or life of its own.
            ElementGraphique.AddOrUpdateComposant("JetPack", new Element2DGraphique(textureJetPack),profondeur: 0.0005f);
            
            // The smoke generator's particles live 3000 ms, and the "Temps" countdown trigger is
            // set to 200 ms.
            GenerateurParticules generateur = new GenerateurParticules(20, 2);
            generateur.InitialiseParticules(new List<Texture2DSprites> { textureFumee }, null, new ProprietesParticuleBasic(null, TimeSpan.FromMilliseconds(3000)), new PotentielMouvement(50, 100, null), -0.01f);
            generateur.Triggers.Add("Temps", new TriggerCompteARebour(TimeSpan.FromMilliseconds(200)));
            // Each particle batch this generator creates goes through
            // GenerateurFumee_ParticuleCreated, which gives every particle a random scale.
            generateur.ParticulesCreated += GenerateurFumee_ParticuleCreated;
            
            // The generator is only switched on by ActionMort, which sets IsActive to true.
            AddOrUpdateComposant("GenerateurFumee", generateur, new Vector2(90, 80), -0.001f, false);
        
            // On crée les soutiens
            GroupeEnnemisVague ennemisVague = new GroupeEnnemisVague();
            // One support wave, starting at x 1400 and halfway down the screen, using a single
            // enemy template.
            ennemisVague.NombreCycleEnnemis = 1;
            ennemisVague.PositionsDepart = new List<Vector2>();
            ennemisVague.PositionsDepart.Add(new Vector2(1400, Global.ScreenHeight / 2));
            ennemisVague.TemplatesEnnemi = new List<TemplateEnnemi>();

            var wave = new TemplateEnnemi();
            wave.MovingScript = TypeMovingScript.Random;
            wave.PeutEviterTir = true;
            wave.OverrideVie = true;
            // Life is rounded from the base enemy life; for example, a base of 25 gives 25 × 1.8 =
            // 45.
            wave.Vie = (int)Math.Round(Global.VieBaseEnnemis*1.8f);
            // Easy, Normal and Hard give weapon levels 1, 3 and 5; any other difficulty value
            // leaves NiveauArme as the template's default.
            switch (difficulte)
            {
                case Difficulte.Easy:
                    wave.NiveauArme = 1;
                    break;
                case Difficulte.Normal:
                    wave.NiveauArme = 3;
                    break;
                case Difficulte.Hard:
                    wave.NiveauArme = 5;
                    break;
            }
            wave.Type = "Robot06";
            wave.TypeArme = TypeArme.MultiFusil;
            wave.TypeBouclier = TypeDegat.Random;
            wave.TypeDegat = TypeDegat.Random;
            ennemisVague.TemplatesEnnemi.Add(wave);

            // The "Default" key is what SetActionCourante uses to reset, activate or deactivate
            // this support group.
            Soutiens.Add("Default", new GroupeSoutiensBoss(new GroupeEnnemis[] { ennemisVague }));

            // The body's hit area is a single circle under key "1"; the turrets get their own
            // circles in InitialiseTourelle.
            AddOrUpdateCollisionShape("1", new CollisionCircle(new Vector2(63, 80), 70));
        }
        #endregion

        /// <summary>
        /// Deliberately empty: a weapon passed to the boss body is not applied, and all firing
        /// comes from the turrets' own Arme objects.
        /// </summary>
        public override void SetArmes(Arme arme)
        {
        }

        #region Methodes
        /// <summary>
        /// Builds one turret that faces left and is flipped horizontally. Its sprite name is the
        /// damage type plus "Back" when arrierePlan is true, so Balle with true gives "BalleBack"
        /// and Energie with false gives "Energie". Its ammunition name is "BalleProfessor" or
        /// "EnergieProfessor".
        /// </summary>
        public EnnemiTourelle InitialiseTourelle(Texture2DSprites textureTourelles, Texture2DSprites textureMunitions, Texture2D textureBarreDeVie, int vie, TypeDegat typeDegat, bool arrierePlan)
        {
            var texteEnergieBalle = typeDegat == TypeDegat.Balle ? "BalleProfessor" : "EnergieProfessor";
            var tourelle = new EnnemiTourelle(textureTourelles, textureBarreDeVie, vie);
            tourelle.Direction = new Vector2(-1, 0);
            // The shield is the opposite of the damage type, so a bullet turret is shielded
            // against energy and the reverse.
            tourelle.TypeBouclier = typeDegat == TypeDegat.Balle ? TypeDegat.Energie : TypeDegat.Balle;
            tourelle.ElementGraphique.SetSpriteCourant(typeDegat.ToString() + (arrierePlan ? "Back" : ""));
            tourelle.ElementGraphique.SpriteEffects = SpriteEffects.FlipHorizontally;
            tourelle.FlipHorizontally = true;
            // The collision circle is derived from the turret texture rather than from fixed
            // coordinates.
            tourelle.AddOrUpdateCollisionShape("Default", new CollisionCircle(textureTourelles, false));

            // Bullet turrets start at CadenceTirBase + 40 with a full 360° spread; energy turrets
            // start at CadenceTirBase + 20 with no spread set. SetActionCourante later overwrites
            // NiveauCadence on every phase change.
            if (typeDegat == TypeDegat.Balle)
            {
                tourelle.Arme = new Arme(4, Global.CadenceTirBase + 40, 2, 0, typeDegat, textureMunitions, texteEnergieBalle);
                tourelle.Arme.AngleDispersion = 360;
            }
            else
            {
                tourelle.Arme = new Arme(4, Global.CadenceTirBase + 20, 0, 2, typeDegat, textureMunitions, texteEnergieBalle);
            }

            // The weapon follows the turret's direction, and its particles and firing are flipped
            // to match the flipped sprite.
            tourelle.Arme.IsDirectionLinkedWithParent = true;
            tourelle.Arme.SpriteEffectsParticules = SpriteEffects.FlipHorizontally;
            tourelle.Arme.FlipHorizontally = true;
            // Matches the origin (40, 30) set by the Tourelle setters, so shots leave from the
            // turret's pivot.
            tourelle.Arme.SetPosition(new Vector2(40, 30));
            return tourelle;
        }

        /// <summary>
        /// Phase selection is skipped entirely while dying; base.Update still runs on every call.
        /// </summary>
        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            if (ActionCourante != "ActionMort")
            {
                // Changement d'actions
                if (string.IsNullOrEmpty(ActionCourante) || !Actions[ActionCourante].IsTriggered)
                {
                    // Starts from the current name, so a name the switch does not know (for
                    // example null before any phase) is passed back unchanged.
                    var actionCourante = ActionCourante;

                    if (Actions.Count > 0)
                    {
                        // Fixed cycle: Action1, Action11, Action2, Action3, Action31, Action4,
                        // Action5, Action51, Action6, Action7, then back to Action1.
                        switch (ActionCourante)
                        {
                            case "Action1":
                                actionCourante = "Action11";
                                break;
                            case "Action11":
                                actionCourante = "Action2";
                                break;
                            case "Action2":
                                actionCourante = "Action3";
                                break;
                            case "Action3":
                                actionCourante = "Action31";
                                break;
                            case "Action31":
                                actionCourante = "Action4";
                                break;
                            case "Action4":
                                actionCourante = "Action5";
                                break;
                            case "Action5":
                                actionCourante = "Action51";
                                break;
                            case "Action51":
                                actionCourante = "Action6";
                                break;
                            case "Action6":
                                actionCourante = "Action7";
                                break;
                            case "Action7":
                                actionCourante = "Action1";
                                break;
                        }

                        // Losing both bullet turrets, or the energy turret alone, overrides the
                        // cycle. Every switch then lands on Action7 again, and each entry to
                        // Action7 under this condition resets and reactivates the supports.
                        if ((Tourelle1.Vie <= 0 && Tourelle2.Vie <= 0) || Tourelle3.Vie <= 0)
                        {
                            actionCourante = "Action7";
                        }

                        // Called even when the name is unchanged, so the same script's switches
                        // are fired again when it ends.
                        SetActionCourante(actionCourante);
                    }
                }
            }

            base.Update(gameTime, multiplicateurVitesse);
        }

        /// <summary>
        /// Needs the turrets built by the constructor, and must run before Update relies on
        /// Actions. Every script registered here has a TriggerManuelSwitch at Triggers[0], because
        /// SetActionCourante casts that entry.
        /// </summary>
        public override void InitialiseActions(Rectangle titleSafeArea, Joueur joueur)
        {
            // Body positions use half of this value as an edge margin and twice it to go off
            // screen. With a 200-pixel-wide sprite, the half is 100, the margin is 50 and the
            // off-screen offset is 200.
            var tailleMoitieeSprite = ElementGraphique.Texture.TaileSprite / 2;
            var tailleMoitieeSpriteTourelles = Tourelle1.ElementGraphique.Texture.TaileSprite / 2;

            // Action 1
            // Toutes les tourelles en arrière plan, pas de mouvement
            var action1 = new ActionScript(false);
            action1.Triggers.Add(new TriggerManuelSwitch());
            // The same action1 instance points Tourelle3 left and is reused for it in Action1,
            // Action11, Action3, Action5 and Action51.
            action1.AddAction(new MovingActionDirection(new Vector2(-1, 0), Tourelle3.MovingBehavior));

            var action1Moyen = new ActionScript(true);
            action1Moyen.Triggers.Add(new TriggerManuelSwitch());
            // The body heads to the centre of the safe area; all three turret weapons are off in
            // this phase.
            action1Moyen.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Center.X, titleSafeArea.Center.Y),
                false, 20, MovingBehavior));

            Actions.Add("Action1", action1Moyen);
            Tourelle3.Actions.Add("Action1", action1);

            // Action 1.1
            // Stationnaire pendant 8 secondes
            var action11 = new ActionScript(true);
            action11.Triggers.Add(new TriggerManuelSwitch());
            // Holds position until an 8-second duration trigger fires.
            action11.AddAction(new MovingActionNull(MovingBehavior, new[] { new TriggerDuree(TimeSpan.FromSeconds(8))}));
            Actions.Add("Action11", action11);

            var action11T1 = new ActionScript(false);
            action11T1.Triggers.Add(new TriggerManuelSwitch());
            // Tourelle1 steps through left, up, right and down, while Tourelle2 goes left, down,
            // right and up, so their aim turns in opposite directions.
            action11T1.AddAction(new MovingActionDirection(new Vector2(-1, 0), Tourelle1.MovingBehavior));
            action11T1.AddAction(new MovingActionDirection(new Vector2(0, -1), Tourelle1.MovingBehavior));
            action11T1.AddAction(new MovingActionDirection(new Vector2(1, 0), Tourelle1.MovingBehavior));
            action11T1.AddAction(new MovingActionDirection(new Vector2(0, 1), Tourelle1.MovingBehavior));

            var action11T2 = new ActionScript(false);
            action11T2.Triggers.Add(new TriggerManuelSwitch());
            action11T2.AddAction(new MovingActionDirection(new Vector2(-1, 0), Tourelle2.MovingBehavior));
            action11T2.AddAction(new MovingActionDirection(new Vector2(0, 1), Tourelle2.MovingBehavior));
            action11T2.AddAction(new MovingActionDirection(new Vector2(1, 0), Tourelle2.MovingBehavior));
            action11T2.AddAction(new MovingActionDirection(new Vector2(0, -1), Tourelle2.MovingBehavior));

            Tourelle1.Actions.Add("Action11", action11T1);
            Tourelle2.Actions.Add("Action11", action11T2);
            // Tourelle3 keeps facing left, and SetActionCourante disables its weapon for Action11.
            Tourelle3.Actions.Add("Action11", action1);

            // Action 2
            // Descends par la droite, joueur visé par la tourelle
            var action2 = new ActionScript(true);
            action2.Triggers.Add(new TriggerManuelSwitch());
            // Goes to a quarter sprite width inside the right edge at mid height, then holds for 8
            // seconds.
            action2.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - (tailleMoitieeSprite.X / 2), titleSafeArea.Center.Y),
                false, 10, MovingBehavior));
            action2.AddAction(new MovingActionNull(MovingBehavior, new[] { new TriggerDuree(TimeSpan.FromSeconds(8)) }));
            Actions.Add("Action2", action2);

            var action2T3 = new ActionScript(false);
            action2T3.Triggers.Add(new TriggerManuelSwitch());
            // The energy turret tracks the player element for this phase.
            action2T3.AddAction(new MovingActionDirectionElement(joueur, Tourelle3.MovingBehavior));
            Tourelle3.Actions.Add("Action2", action2T3);

            // Action 3
            // Descends par la droite
            var action3 = new ActionScript(true);
            action3.Triggers.Add(new TriggerManuelSwitch());
            // The target x lies one full sprite width beyond the right edge, which takes the body
            // off screen.
            action3.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right + (tailleMoitieeSprite.X *2), titleSafeArea.Center.Y),
                false, 10, MovingBehavior));
            Actions.Add("Action3", action3);
            Tourelle3.Actions.Add("Action3", action1);

            // Action 3.1
            // Arrete au centre pendant 2 secondes
            var action31 = new ActionScript(true);
            action31.Triggers.Add(new TriggerManuelSwitch());
            // The target lies one sprite width left of x = 0, and the body moves at a slower speed
            // (base enemy speed divided by 1.5), then holds for 2 seconds.
            action31.AddAction(new MovingActionPosition(new Vector2(-tailleMoitieeSprite.X * 2, titleSafeArea.Center.Y),
                false, 10, MovingBehavior, new PotentielMouvement(Global.VitesseBaseEnnemis / 1.5f)));
            action31.AddAction(new MovingActionNull(MovingBehavior, new[] { new TriggerDuree(TimeSpan.FromSeconds(2)) }));
            Actions.Add("Action31", action31);

            var action31T1 = new ActionScript(false);
            action31T1.Triggers.Add(new TriggerManuelSwitch());
            // Both bullet turrets aim almost straight up, splayed slightly apart (+0.05 and -0.05
            // on x).
            action31T1.AddAction(new MovingActionDirection(new Vector2(0.05f, -0.9f), Tourelle1.MovingBehavior));
            var action31T2 = new ActionScript(false);
            action31T2.Triggers.Add(new TriggerManuelSwitch());
            action31T2.AddAction(new MovingActionDirection(new Vector2(-0.05f, -0.9f), Tourelle2.MovingBehavior));
            Tourelle1.Actions.Add("Action31", action31T1);
            Tourelle2.Actions.Add("Action31", action31T2);

            var action31T3 = new ActionScript(false);
            action31T3.Triggers.Add(new TriggerManuelSwitch());
            // The energy turret faces right here; its weapon is off in Action31.
            action31T3.AddAction(new MovingActionDirection(new Vector2(1, 0), Tourelle3.MovingBehavior));
            Tourelle3.Actions.Add("Action31", action31T3);

            // Action 4
            // Monte et descend par la droite en ligne droite
            var action4 = new ActionScript(true);
            action4.Triggers.Add(new TriggerManuelSwitch());
            // Goes round the four inset corners twice: top-left, top-right, bottom-right,
            // bottom-left.
            action4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y /2),
                false, 10, MovingBehavior));
            action4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
            false, 10, MovingBehavior));
            action4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
            false, 10, MovingBehavior));
            action4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + (tailleMoitieeSprite.X / 2), titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - (tailleMoitieeSprite.X / 2), titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - (tailleMoitieeSprite.X / 2), titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
            false, 10, MovingBehavior));
            action4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + (tailleMoitieeSprite.X / 2), titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
            false, 10, MovingBehavior));

            Actions.Add("Action4", action4);

            var action4T3 = new ActionScript(false);
            action4T3.Triggers.Add(new TriggerManuelSwitch());
            action4T3.AddAction(new MovingActionDirectionElement(joueur, Tourelle3.MovingBehavior));
            Tourelle3.Actions.Add("Action4", action2T3);

            // Action 5
            // Arrive par la gauche, se stabilise au centre
            var action5 = new ActionScript(true);
            action5.Triggers.Add(new TriggerManuelSwitch());
            // Same off-screen left target as Action31, but at the default speed and with no hold
            // afterwards.
            action5.AddAction(new MovingActionPosition(new Vector2(-tailleMoitieeSprite.X * 2, titleSafeArea.Center.Y),
              false, 10, MovingBehavior));
            Actions.Add("Action5", action5);
            Tourelle3.Actions.Add("Action5", action1);

            // Action 5.1
            // Repart vers la droite
            var action51 = new ActionScript(true);
            action51.Triggers.Add(new TriggerManuelSwitch());
            // Crosses back to one sprite width beyond the right edge at the slower speed, then
            // holds for 2 seconds.
            action51.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right + tailleMoitieeSprite.X * 2, titleSafeArea.Center.Y),
              false, 10, MovingBehavior, new PotentielMouvement(Global.VitesseBaseEnnemis / 1.5f)));
            action51.AddAction(new MovingActionNull(MovingBehavior, new[] { new TriggerDuree(TimeSpan.FromSeconds(2)) }));
            Actions.Add("Action51", action51);

            var action51T1 = new ActionScript(false);
            action51T1.Triggers.Add(new TriggerManuelSwitch());
            action51T1.AddAction(new MovingActionDirection(new Vector2(0.05f, -0.9f), Tourelle1.MovingBehavior));

            var action51T2 = new ActionScript(false);
            action51T2.Triggers.Add(new TriggerManuelSwitch());
            action51T2.AddAction(new MovingActionDirection(new Vector2(-0.05f, -0.9f), Tourelle2.MovingBehavior));
            Tourelle1.Actions.Add("Action51", action51T1);
            Tourelle2.Actions.Add("Action51", action51T2);
            Tourelle3.Actions.Add("Action51", action1);

            // Action 6
            var action6 = new ActionScript(true);
            // Goes round the corners twice in the reverse order of Action4: bottom-right,
            // bottom-left, top-left, top-right.
            action6.Triggers.Add(new TriggerManuelSwitch());
            action6.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action6.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action6.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action6.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action6.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action6.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action6.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action6.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            Actions.Add("Action6", action6);

            var action6T3 = new ActionScript(false);
            action6T3.Triggers.Add(new TriggerManuelSwitch());
            action6T3.AddAction(new MovingActionDirectionElement(joueur, Tourelle3.MovingBehavior));
            Tourelle3.Actions.Add("Action6", action6T3);

            // Action 7
            var action7 = new ActionScript(true);
            action7.Triggers.Add(new TriggerManuelSwitch());
            // Runs three laps of top-left, bottom-left, bottom-right, top-right.
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Bottom - tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            action7.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleMoitieeSprite.X / 2, titleSafeArea.Top + tailleMoitieeSprite.Y / 2),
                false, 10, MovingBehavior));
            Actions.Add("Action7", action7);

            // Unlike the other turret scripts, the Action7 turret scripts are constructed with
            // true. The two bullet turrets point diagonally apart, up-right and down-right.
            var action7T1 = new ActionScript(true);
            action7T1.Triggers.Add(new TriggerManuelSwitch());
            action7T1.AddAction(new MovingActionDirection(new Vector2(1f, -1f), Tourelle1.MovingBehavior));

            var action7T2 = new ActionScript(true);
            action7T2.Triggers.Add(new TriggerManuelSwitch());
            action7T2.AddAction(new MovingActionDirection(new Vector2(1f, 1f), Tourelle2.MovingBehavior));

            var action7T3 = new ActionScript(true);
            action7T3.Triggers.Add(new TriggerManuelSwitch());
            action7T3.AddAction(new MovingActionDirectionElement(joueur, Tourelle3.MovingBehavior));

            Tourelle1.Actions.Add("Action7", action7T1);
            Tourelle2.Actions.Add("Action7", action7T2);
            Tourelle3.Actions.Add("Action7", action7T3);

            // Action de la mort
            var actionMort = new ActionScript(true);
            // The death script's switch is built with false, unlike every other switch here.
            actionMort.Triggers.Add(new TriggerManuelSwitch(false));
            // Loops through four fixed screen points forming a square, ignoring titleSafeArea,
            // with its own movement values.
            actionMort.AddAction(new MovingActionPosition(new Vector2(550,550), false, 10, MovingBehavior, new PotentielMouvement(400, 400, 180)));
            actionMort.AddAction(new MovingActionPosition(new Vector2(300, 550), false, 10, MovingBehavior, new PotentielMouvement(400, 400, 180)));
            actionMort.AddAction(new MovingActionPosition(new Vector2(300, 300), false, 10, MovingBehavior, new PotentielMouvement(400, 400, 180)));
            actionMort.AddAction(new MovingActionPosition(new Vector2(550, 300), false, 10, MovingBehavior, new PotentielMouvement(400, 400, 180)));
            // No turret gets an "ActionMort" script, so SetActionCourante fires no turret switch
            // during death.
            Actions.Add("ActionMort", actionMort);

            // Starts in Action7, so the first switch made by Update goes to Action1.
            SetActionCourante("Action7");
        }

        /// <summary>
        /// Every call first re-enables the weapons of live turrets and resets ammunition speeds
        /// (500, 500, 300) and fire-rate offsets to zero. The phase switch then narrows this down,
        /// so nothing from the previous phase carries over. Dead turrets are never re-enabled here.
        /// </summary>
        public override void SetActionCourante(string action)
        {
            base.SetActionCourante(action);

            if (Tourelle1.Vie > 0)
            {
                Tourelle1.Arme.IsActive = true;
            }
            if (Tourelle2.Vie > 0)
            {
                Tourelle2.Arme.IsActive = true;
            }
            if (Tourelle3.Vie > 0)
            {
                Tourelle3.Arme.IsActive = true;
            }
            Tourelle1.Arme.VitesseMunitions = 500;
            Tourelle2.Arme.VitesseMunitions = 500;
            Tourelle3.Arme.VitesseMunitions = 300;

            var cadenceBalle = 0;
            var cadenceEnergie = 0;

            // The switch reads ActionCourante after the base call, not the parameter.
            switch (ActionCourante)
            {
                case "Action1":
                    Tourelle1.Arme.IsActive = false;
                    Tourelle2.Arme.IsActive = false;
                    Tourelle3.Arme.IsActive = false;
                    break;
                case "Action11":
                    // For example, with CadenceTirBase = 10, the bullet turrets get NiveauCadence
                    // 7 in Action11 and 20 in Action31 or Action51. The energy offset stays 0 in
                    // every phase.
                    cadenceBalle = -3;
                    Tourelle1.Arme.VitesseMunitions = 50;
                    Tourelle2.Arme.VitesseMunitions = 50;

                    Tourelle3.Arme.IsActive = false;
                    break;
                case "Action2":
                // Only the energy turret keeps firing in these three phases; the bullet turrets
                // are switched off.
                case "Action4":
                case "Action6":
                    Tourelle1.Arme.VitesseMunitions = 50;
                    Tourelle2.Arme.VitesseMunitions = 50;

                    Tourelle1.Arme.IsActive = false;
                    Tourelle2.Arme.IsActive = false;
                    break;
                case "Action3":
                case "Action5":
                    Tourelle1.Arme.IsActive = false;
                    Tourelle2.Arme.IsActive = false;
                    Tourelle3.Arme.IsActive = false;
                    break;
                case "Action31":
                case "Action51":
                    cadenceBalle = 10;
                    Tourelle1.Arme.VitesseMunitions = 25;
                    Tourelle2.Arme.VitesseMunitions = 50;

                    Tourelle3.Arme.IsActive = false;
                    break;
                case "Action7":
                    // Same turret-loss test as in Update; otherwise Action7 leaves every live
                    // turret firing with slowed bullet ammunition.
                    if ((Tourelle1.Vie <= 0 && Tourelle2.Vie <= 0) || Tourelle3.Vie <= 0)
                    {
                        Soutiens["Default"].Reset();
                        Soutiens["Default"].IsActive = true;
                    }
                    else
                    {
                        Tourelle1.Arme.VitesseMunitions = 50;
                        Tourelle2.Arme.VitesseMunitions = 50;
                    }
                    break;
                case "ActionMort":
                    // Death switches off the supports and all three turret weapons.
                    Soutiens["Default"].IsActive = false;
                    Tourelle1.Arme.IsActive = false;
                    Tourelle2.Arme.IsActive = false;
                    Tourelle3.Arme.IsActive = false;
                    break;
            }

            // Covers dead turrets as well, choosing the offset by each weapon's damage type.
            foreach (var ennemiTourelle in GetComposants<EnnemiTourelle>().Values)
            {
                if (ennemiTourelle.Arme.TypeDegat == TypeDegat.Balle)
                {
                    ennemiTourelle.Arme.NiveauCadence = Global.CadenceTirBase + cadenceBalle;
                }
                else
                {
                    ennemiTourelle.Arme.NiveauCadence = Global.CadenceTirBase + cadenceEnergie;
                }
            }

            ((TriggerManuelSwitch)Actions[ActionCourante].Triggers[0]).Declenche();

            // A turret gets its switch fired only when it is alive and has a script under the
            // current phase name. For example, in Action2 only Tourelle3 has one.
            foreach (var tourelle in GetComposants<EnnemiTourelle>().Values)
            {
                if (tourelle.Vie > 0)
                {
                    if (tourelle.Actions.ContainsKey(ActionCourante))
                    {
                        ((TriggerManuelSwitch)tourelle.Actions[ActionCourante].Triggers[0]).Declenche();
                    }
                }
            }
        }

        public override void ActionMort()
        {
            // The smoke is switched on before the death phase starts; after this, Update stops
            // choosing new phases.
            GenerateurFumee.IsActive = true;
            SetActionCourante("ActionMort");
        }

        #endregion

        #region Event Handler
        /// <summary>
        /// Gives each new particle a random scale. For example, Next returning 73 gives a Taille of
        /// 0.73.
        /// </summary>
        private void GenerateurFumee_ParticuleCreated(object sender, ParticulesEventArgs e)
        {
            foreach (var particule in e.Particules)
            {
                particule.GetFirstOrDefaultComposant<Element2DGraphique>().Taille = Random.Next(50, 100) / 100f;
            }
        }
        #endregion

    }
}
