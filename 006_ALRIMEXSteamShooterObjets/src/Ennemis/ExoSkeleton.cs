/*
 * Runs a boss made of a body and four turrets. The constructor builds the body, its jet pack, six
 * hit circles, six death-effect parts and the four turrets. InitialiseActions then registers one
 * body action per phase name, and under the same name one script in each turret's Actions.
 * SetActionCourante switches them together: it fires the first trigger of the body's action and of
 * each living turret's matching script, and it resets turret firing rate and direction linking for
 * the phase. Each Update checks whether the body's current action is still triggered and, once it
 * is not, picks the next phase from a fixed table, using ScriptSuivant to rotate among three
 * attack patterns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.GamePlay;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.IA.Behaviors;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.IA.Triggers;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    public class ExoSkeleton : EnnemiBoss
    {
        #region Fields and properties

        public override string Nom
        {
            get { return "ExoSkeleton"; }
        }

        /// <summary>
        /// Returns a new PotentielMouvement on every read, so each setter and script step gets its
        /// own instance. These default turret limits are null, 0f and 90f; the Action4 steps pass
        /// null, 300f and null instead.
        /// </summary>
        protected PotentielMouvement PotentielMouvementTourelles { get { return new PotentielMouvement(null, 0f, 90f); } }

        /// <summary>
        /// Stays true while at least one of the four turrets has Vie above zero, and turns false
        /// only once every turret is at or below 0.
        /// </summary>
        public override bool IsTourellesAlive
        {
            get { return Tourelle1.Vie > 0 || Tourelle2.Vie > 0 || Tourelle3.Vie > 0 || Tourelle4.Vie>0; }
        }

        public EnnemiTourelle Tourelle1
        {
            // Looks the turret up by its key on every read, so it returns whatever object the
            // setter last stored under "Tourelle1".
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle1"); }
            // The setter dereferences value, so assigning null throws. It re-centres the sprite
            // origin on (46, 61), the point also used for the reactors and the weapon. It gives
            // the turret the shared movement limits and stores it under its key at a fixed offset
            // from the body, with a trailing float that differs per turret. Tourelle2 to Tourelle4
            // repeat this with their own key, offset and float.
            set
            {
                value.ElementGraphique.Origin = new Vector2(46f, 61f);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                // The offset (66, 58) is also the point the Action0 script a00 sends Tourelle1
                // back to, so the two must change together.
                AddOrUpdateComposant("Tourelle1", value, new Vector2(66f, 58f), 0.002f);
            }
        }

        public EnnemiTourelle Tourelle2
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle2"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(46f, 61f);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                // The offset (115, 64) is repeated as the return point in the Action0 script a01.
                AddOrUpdateComposant("Tourelle2", value, new Vector2(115f, 64f), -0.002f);
            }
        }

        public EnnemiTourelle Tourelle3
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle3"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(46f, 61f);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                // The offset (161, 121) is repeated as the return point in the Action0 script a02.
                AddOrUpdateComposant("Tourelle3", value, new Vector2(161f, 121f), -0.004f);
            }
        }

        public EnnemiTourelle Tourelle4
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle4"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(46f, 61f);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                // The offset (112, 115) is repeated as the return point in the Action0 script a03.
                AddOrUpdateComposant("Tourelle4", value, new Vector2(112f, 115f), 0.004f);
            }
        }

        /// <summary>
        /// Names the phase that Update enters after Action2. In this class it starts at Action3 and
        /// is only ever set to Action4, Action5 or Action3. It moves on each time Action3, Action41
        /// or Action51 hands over to Action0.
        /// </summary>
        protected string ScriptSuivant { get; set; }

        #endregion

        public ExoSkeleton(Texture2DSprites textureCorps, Texture2DSprites textureTourelles, Texture2DSprites textureJetPackTourelles, Texture2DSprites textureJetPack, Texture2DSprites textureMunitions,
                           Texture2D textureBarreDeVie, Texture2DSprites textureMort, Texture2DSprites textureMort2, Difficulte difficulte)
            : base(textureCorps, null, 100)
        {
            // Turrets 1 and 3 are built with the back sprite variant and turrets 2 and 4 without
            // it. Turrets 1 and 2 deal Balle damage and turrets 3 and 4 Energie, and each starts
            // with 1000 life against the body's 100.
            Tourelle1 = InitialiseTourelle(textureTourelles, textureJetPackTourelles, textureMunitions, textureBarreDeVie, 1000, TypeDegat.Balle, true);
            Tourelle2 = InitialiseTourelle(textureTourelles, textureJetPackTourelles, textureMunitions, textureBarreDeVie, 1000, TypeDegat.Balle, false);
            Tourelle3 = InitialiseTourelle(textureTourelles, textureJetPackTourelles, textureMunitions, textureBarreDeVie, 1000, TypeDegat.Energie, true);
            Tourelle4 = InitialiseTourelle(textureTourelles, textureJetPackTourelles, textureMunitions, textureBarreDeVie, 1000, TypeDegat.Energie, false);

            // The jet pack is added with a null offset, unlike the turrets, which each get an
            // explicit position.
            AddOrUpdateComposant("JetPack", new Element2DGraphique(textureJetPack), null, 0.0005f);

            // Update reads this only after Action2 finishes, so the first attack pattern after the
            // opening moves is Action3.
            ScriptSuivant = "Action3";

            // Six circles of radius 45 form the body's hit area. They zigzag between x 60 and x
            // 110 (120 for the last) while y steps down by 50 from 125 to 325, then 355.
            AddOrUpdateCollisionShape("1", new CollisionCircle(new Vector2(60f, 125f), 45f));
            AddOrUpdateCollisionShape("2", new CollisionCircle(new Vector2(110f, 175f), 45f));
            AddOrUpdateCollisionShape("3", new CollisionCircle(new Vector2(60f, 225f), 45f));
            AddOrUpdateCollisionShape("4", new CollisionCircle(new Vector2(110f, 275f), 45f));
            AddOrUpdateCollisionShape("5", new CollisionCircle(new Vector2(60f, 325f), 45f));
            AddOrUpdateCollisionShape("6", new CollisionCircle(new Vector2(120f, 355f), 45f));

            // The six Eclair parts alternate the two death textures and zigzag between x 0 and x
            // 60, with y running from 60 to 310 in steps of 50. Each float is 0.001 lower than the
            // previous one. ActionMort later finds them by the "Eclair" prefix and sets them
            // active.
            AddOrUpdateComposant("Eclair1", new Element2DGraphique(textureMort), new Vector2(0f, 60f), -0.009f, false);
            AddOrUpdateComposant("Eclair2", new Element2DGraphique(textureMort2), new Vector2(60f, 110f), -0.010f, false);
            AddOrUpdateComposant("Eclair3", new Element2DGraphique(textureMort), new Vector2(0f, 160f), -0.011f, false);
            AddOrUpdateComposant("Eclair4", new Element2DGraphique(textureMort2), new Vector2(60f, 210f), -0.012f, false);
            AddOrUpdateComposant("Eclair5", new Element2DGraphique(textureMort), new Vector2(0f, 260f), -0.013f, false);
            AddOrUpdateComposant("Eclair6", new Element2DGraphique(textureMort2), new Vector2(60f, 310f), -0.014f, false);
        }

        /// <summary>
        /// Returns without using the weapon passed in, so the boss body gets none from this call.
        /// All of its fire comes from the Arme each turret receives in InitialiseTourelle.
        /// </summary>
        public override void SetArmes(Arme arme)
        {
            return;
        }

        /// <summary>
        /// Builds one turret with its reactors, shield type, sprite, collision circle and weapon.
        /// The caller must still assign the result to a TourelleN property, whose setter overwrites
        /// the origin and attaches the turret to the body.
        /// </summary>
        public EnnemiTourelle InitialiseTourelle(Texture2DSprites textureTourelles, Texture2DSprites textureJetPackTourelles, Texture2DSprites textureMunitions,
                                                 Texture2D textureBarreDeVie, int vie, TypeDegat typeDegat, bool arrierePlan)
        {
            // Any damage type other than Balle selects the energy particle bank.
            string nomBanqueParticules = typeDegat == TypeDegat.Balle ? "BalleSkeleton" : "EnergieSkeleton";

            // The vie argument is the turret's own life (1000 from the constructor), independent
            // of the body's.
            EnnemiTourelle tourelle = new EnnemiTourelle(textureTourelles, textureBarreDeVie, vie);
            // The reactors share the turret's pivot (46, 61) and its horizontal flip, and follow
            // the turret's direction. The back variant passes +0.001 as the trailing float and the
            // front variant -0.001.
            tourelle.AddOrUpdateComposant("Reacteurs", new Element2DGraphique(textureJetPackTourelles) { Origin = new Vector2(46f, 61f), IsDirectionLinkedWithParent = true, SpriteEffects = SpriteEffects.FlipHorizontally }, null,
                                          arrierePlan ? 0.001f : -0.001f);
            // Turrets start facing (-1, 0), the same direction the Action0 and Action2 scripts
            // restore.
            tourelle.Direction = new Vector2(-1f, 0f);
            // The shield always matches the turret's own damage type, with every type other than
            // Balle mapped to Energie.
            tourelle.TypeBouclier = typeDegat == TypeDegat.Balle ? TypeDegat.Balle : TypeDegat.Energie;
            // Concatenating the enum with a string uses its name. For example, Balle with
            // arrierePlan true selects sprite "BalleBack", and Energie with false selects
            // "Energie".
            tourelle.ElementGraphique.SetSpriteCourant(typeDegat + (arrierePlan ? "Back" : ""));
            tourelle.ElementGraphique.SpriteEffects = SpriteEffects.FlipHorizontally;
            // The flip is set both as sprite effects and as the turret flag, matching what the
            // weapon below also receives.
            tourelle.FlipHorizontally = true;
            // This circle is sized from the turret texture rather than from fixed numbers like the
            // body's circles.
            tourelle.AddOrUpdateCollisionShape("Default", new CollisionCircle(textureTourelles));

            // The second argument, Global.CadenceTirBase + 20, is the same expression
            // SetActionCourante writes into NiveauCadence for Action1 and Action2.
            tourelle.Arme = new Arme(1, Global.CadenceTirBase + 20, 0, 0, typeDegat, textureMunitions, nomBanqueParticules)
                                {
                                    IsDirectionLinkedWithParent = true,
                                    SpriteEffectsParticules = SpriteEffects.FlipHorizontally,
                                    FlipHorizontally = true
                                };
            // The weapon is placed on (46, 61), the same point set as the turret's sprite origin.
            tourelle.Arme.SetPosition(new Vector2(46f, 61f));

            return tourelle;
        }

        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            // Because && is evaluated before ||, the branch runs when the name is empty (and not
            // ActionMort) or when the body's current action is no longer triggered. With an empty
            // name the indexer on the right is never reached.
            if (ActionCourante != "ActionMort" && String.IsNullOrEmpty(ActionCourante) || !Actions[ActionCourante].IsTriggered)
            {
                // Actions contient le nourrissage mais, pas l'actionCourante
                string newActionCourante = ActionCourante;
                // Before InitialiseActions has run, Actions is empty, so no phase is chosen and
                // only the base update happens.
                if (Actions.Count > 0) // Prise en compte d'un possible nourrissage
                {
                    // Starting from Action1 as set by InitialiseActions, the phases run Action1,
                    // Action2, Action3, Action0, then Action1, Action2, Action4, Action41,
                    // Action0, then Action1, Action2, Action5, Action51, Action0, and back to
                    // Action1: fourteen steps per cycle. A name the table does not list, such as
                    // ActionMort, falls through unchanged.
                    switch (newActionCourante)
                    {
                        case "Action0":
                            newActionCourante = "Action1";
                            break;
                        case "Action1":
                            newActionCourante = "Action2";
                            break;
                        case "Action2":
                            // This is the only place ScriptSuivant is read, so Action2 branches to
                            // whichever attack pattern was queued last.
                            newActionCourante = ScriptSuivant;
                            break;
                        case "Action3":
                            newActionCourante = "Action0";
                            // ScriptSuivant moves on only when the pattern is left, so the next
                            // pass through Action2 lands on the following pattern.
                            ScriptSuivant = "Action4";
                            break;
                        case "Action4":
                            newActionCourante = "Action41";
                            break;
                        case "Action41":
                            newActionCourante = "Action0";
                            ScriptSuivant = "Action5";
                            break;
                        case "Action5":
                            newActionCourante = "Action51";
                            break;
                        case "Action51":
                            newActionCourante = "Action0";
                            ScriptSuivant = "Action3";
                            break;
                    }
                    // Runs even when no case matched, so the current action is re-applied and its
                    // manual switches are fired again.
                    SetActionCourante(newActionCourante);
                }
            }

            // The base update runs every frame and comes after any phase change, so it sees the
            // phase chosen above.
            base.Update(gameTime, multiplicateurVitesse);
        }

        /// <summary>
        /// Must run after the constructor has assigned all four turrets, because it reads their
        /// MovingBehavior and adds scripts to their Actions. It ends by entering Action1.
        /// </summary>
        public override void InitialiseActions(Rectangle titleSafeArea, Joueur joueur)
        {
            // The body size is a third of its sprite size and the turret size half of the turret
            // sprite size. Every position below is derived from these and the safe area.
            Vector2 tailleEnnemi = ElementGraphique.Texture.TaileSprite / 3f;
            Vector2 tailleTourelles = Tourelle1.ElementGraphique.Texture.TaileSprite / 2f;

            // Phase0

            Actions.Add("Action0", new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerManuelSwitch(), new TriggerDuree(TimeSpan.FromSeconds(8))}));

            // Action0's body entry above holds the manual switch and an eight-second TriggerDuree.
            // Meanwhile scripts a00 to a03 bring each turret back to its mount offset at speed 5
            // with the default limits, then aim it left.
            ActionScript a00 = new ActionScript(true);
            // Every action registered here has a TriggerManuelSwitch as its first trigger.
            // SetActionCourante casts Triggers[0] to that type to start an action, so putting any
            // other trigger first would throw an InvalidCastException.
            a00.Triggers.Add(new TriggerManuelSwitch());
            a00.AddAction(new MovingActionPositionParent(new Vector2(66f, 58f), true, 5f, Tourelle1.MovingBehavior, PotentielMouvementTourelles));
            a00.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle1.MovingBehavior, null, true));

            ActionScript a01 = new ActionScript(true);
            a01.Triggers.Add(new TriggerManuelSwitch());
            a01.AddAction(new MovingActionPositionParent(new Vector2(115f, 64f), true, 5f, Tourelle2.MovingBehavior, PotentielMouvementTourelles));
            a01.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle2.MovingBehavior, null, true));

            ActionScript a02 = new ActionScript(true);
            a02.Triggers.Add(new TriggerManuelSwitch());
            a02.AddAction(new MovingActionPositionParent(new Vector2(161f, 121f), true, 5f, Tourelle3.MovingBehavior, PotentielMouvementTourelles));
            a02.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle3.MovingBehavior, null, true));

            ActionScript a03 = new ActionScript(true);
            a03.Triggers.Add(new TriggerManuelSwitch());
            a03.AddAction(new MovingActionPositionParent(new Vector2(112f, 115f), true, 5f, Tourelle4.MovingBehavior, PotentielMouvementTourelles));
            a03.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle4.MovingBehavior, null, true));

            // Turret scripts are stored under the same key as the body action, so that
            // SetActionCourante starts them together.
            Tourelle1.Actions.Add("Action0", a00);
            Tourelle2.Actions.Add("Action0", a01);
            Tourelle3.Actions.Add("Action0", a02);
            Tourelle4.Actions.Add("Action0", a03);

            // Phase1

            ActionScript a10 = new ActionScript(true);
            a10.Triggers.Add(new TriggerManuelSwitch());
            // Action1 moves the body at speed 10 through four corners of a rectangle near the
            // right side. For example, with Right 1200, Top 40, Bottom 680 and tailleEnnemi (60,
            // 120), the points are (1020, 160), (900, 160), (900, 560) and (1020, 560).
            a10.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleEnnemi.X*3, titleSafeArea.Top + tailleEnnemi.Y), false, 10f, MovingBehavior));
            a10.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleEnnemi.X*5, titleSafeArea.Top + tailleEnnemi.Y), false, 10f, MovingBehavior));
            a10.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleEnnemi.X*5, titleSafeArea.Bottom - tailleEnnemi.Y), false, 10f, MovingBehavior));
            a10.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleEnnemi.X*3, titleSafeArea.Bottom - tailleEnnemi.Y), false, 10f, MovingBehavior));

            Actions.Add("Action1", a10);

            // During Action1 each turret steps through the four axis directions. Turrets 1 and 4
            // go left, up, right, down, while turrets 2 and 3 go left, down, right, up, turning
            // the opposite way.
            ActionScript a11 = new ActionScript(false);
            a11.Triggers.Add(new TriggerManuelSwitch());
            a11.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle1.MovingBehavior, null, true));
            a11.AddAction(new MovingActionDirection(new Vector2(0f, -1), Tourelle1.MovingBehavior, null, true));
            a11.AddAction(new MovingActionDirection(new Vector2(1f, 0), Tourelle1.MovingBehavior, null, true));
            a11.AddAction(new MovingActionDirection(new Vector2(0f, 1), Tourelle1.MovingBehavior, null, true));

            ActionScript a12 = new ActionScript(false);
            a12.Triggers.Add(new TriggerManuelSwitch());
            a12.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle2.MovingBehavior, null, true));
            a12.AddAction(new MovingActionDirection(new Vector2(0f, 1), Tourelle2.MovingBehavior, null, true));
            a12.AddAction(new MovingActionDirection(new Vector2(1f, 0), Tourelle2.MovingBehavior, null, true));
            a12.AddAction(new MovingActionDirection(new Vector2(0f, -1), Tourelle2.MovingBehavior, null, true));

            ActionScript a13 = new ActionScript(false);
            a13.Triggers.Add(new TriggerManuelSwitch());
            a13.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle3.MovingBehavior, null, true));
            a13.AddAction(new MovingActionDirection(new Vector2(0f, 1), Tourelle3.MovingBehavior, null, true));
            a13.AddAction(new MovingActionDirection(new Vector2(1f, 0), Tourelle3.MovingBehavior, null, true));
            a13.AddAction(new MovingActionDirection(new Vector2(0f, -1), Tourelle3.MovingBehavior, null, true));

            ActionScript a14 = new ActionScript(false);
            a14.Triggers.Add(new TriggerManuelSwitch());
            a14.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle4.MovingBehavior, null, true));
            a14.AddAction(new MovingActionDirection(new Vector2(0f, -1), Tourelle4.MovingBehavior, null, true));
            a14.AddAction(new MovingActionDirection(new Vector2(1f, 0), Tourelle4.MovingBehavior, null, true));
            a14.AddAction(new MovingActionDirection(new Vector2(0f, 1), Tourelle4.MovingBehavior, null, true));

            Tourelle1.Actions.Add("Action1", a11);
            Tourelle2.Actions.Add("Action1", a12);
            Tourelle3.Actions.Add("Action1", a13);
            Tourelle4.Actions.Add("Action1", a14);

            // Phase2

            ActionScript a20 = new ActionScript(true);
            a20.Triggers.Add(new TriggerManuelSwitch());
            // The body returns to the right edge, vertically centred on the safe area.
            a20.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleEnnemi.X/2, titleSafeArea.Center.Y), false, 10f, MovingBehavior));

            Actions.Add("Action2", a20);

            // In Action2 each turret only resets its aim to the left, undoing the turns it made
            // during Action1.
            ActionScript a21 = new ActionScript(true);
            a21.Triggers.Add(new TriggerManuelSwitch());
            a21.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle1.MovingBehavior, null, true));

            ActionScript a22 = new ActionScript(true);
            a22.Triggers.Add(new TriggerManuelSwitch());
            a22.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle2.MovingBehavior, null, true));

            ActionScript a23 = new ActionScript(true);
            a23.Triggers.Add(new TriggerManuelSwitch());
            a23.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle3.MovingBehavior, null, true));

            ActionScript a24 = new ActionScript(true);
            a24.Triggers.Add(new TriggerManuelSwitch());
            a24.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle4.MovingBehavior, null, true));

            Tourelle1.Actions.Add("Action2", a21);
            Tourelle2.Actions.Add("Action2", a22);
            Tourelle3.Actions.Add("Action2", a23);
            Tourelle4.Actions.Add("Action2", a24);

            // Phase3

            Actions.Add("Action3", new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerManuelSwitch(), new TriggerDuree(TimeSpan.FromSeconds(12))}));

            // Action3's body entry above has no movement and a 12-second TriggerDuree. Each turret
            // script first runs a null step on the body's MovingBehavior tied to a
            // TriggerVitesseMin on the boss at 0. It then flies its turret to a corner of the safe
            // area, inset by half a turret, and aims it at joueur. Turret 1 goes top-left, 2
            // bottom-right, 3 top-right and 4 bottom-left.
            ActionScript a30 = new ActionScript(true);
            a30.Triggers.Add(new TriggerManuelSwitch());
            a30.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            // For example, with Left 40, Top 40 and tailleTourelles (46, 61), turret 1 heads for
            // (63, 70.5).
            a30.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleTourelles.X/2, titleSafeArea.Top + tailleTourelles.Y/2), false, 5f, Tourelle1.MovingBehavior, PotentielMouvementTourelles));
            a30.AddAction(new MovingActionDirectionElement(joueur, Tourelle1.MovingBehavior));

            ActionScript a31 = new ActionScript(true);
            a31.Triggers.Add(new TriggerManuelSwitch());
            a31.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            a31.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelles.X/2, titleSafeArea.Bottom - tailleTourelles.Y/2), false, 5f, Tourelle2.MovingBehavior, PotentielMouvementTourelles));
            a31.AddAction(new MovingActionDirectionElement(joueur, Tourelle2.MovingBehavior));

            ActionScript a32 = new ActionScript(true);
            a32.Triggers.Add(new TriggerManuelSwitch());
            a32.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            a32.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelles.X/2, titleSafeArea.Top + tailleTourelles.Y/2), false, 5f, Tourelle3.MovingBehavior, PotentielMouvementTourelles));
            a32.AddAction(new MovingActionDirectionElement(joueur, Tourelle3.MovingBehavior));

            ActionScript a33 = new ActionScript(true);
            a33.Triggers.Add(new TriggerManuelSwitch());
            a33.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            a33.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleTourelles.X/2, titleSafeArea.Bottom - tailleTourelles.Y/2), false, 5f, Tourelle4.MovingBehavior, PotentielMouvementTourelles));
            a33.AddAction(new MovingActionDirectionElement(joueur, Tourelle4.MovingBehavior));

            Tourelle1.Actions.Add("Action3", a30);
            Tourelle2.Actions.Add("Action3", a31);
            Tourelle3.Actions.Add("Action3", a32);
            Tourelle4.Actions.Add("Action3", a33);

            // Phase4

            ActionScript a40 = new ActionScript(true);
            // Action4's body script is a single null step with a four-second TriggerDuree.
            a40.Triggers.Add(new TriggerManuelSwitch());
            a40.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(4))}));

            Actions.Add("Action4", a40);

            ActionScript a41 = new ActionScript(true);
            a41.Triggers.Add(new TriggerManuelSwitch());
            a41.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            // Turrets 1 and 4 go to the right end of the top and bottom rows, and turrets 2 and 3
            // to a point six turret widths in from the right plus 40. Top-row turrets then face
            // down and bottom-row turrets face up. These moves use the limits null, 300f and null
            // rather than the default.
            a41.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelles.X/2 + 10f, titleSafeArea.Top + tailleTourelles.Y/2), false, 5f, Tourelle1.MovingBehavior, new PotentielMouvement(null, 300f, null)));
            a41.AddAction(new MovingActionDirection(new Vector2(0f, 1), Tourelle1.MovingBehavior, null, true));

            ActionScript a42 = new ActionScript(true);
            a42.Triggers.Add(new TriggerManuelSwitch());
            a42.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            // For example, with Right 1200 and tailleTourelles.X 46, the x here is 1200 - 276 + 40
            // = 964.
            a42.AddAction(new MovingActionPosition(new Vector2((titleSafeArea.Right - tailleTourelles.X*6) + 40f, titleSafeArea.Bottom - tailleTourelles.Y/2), false, 5f, Tourelle2.MovingBehavior, new PotentielMouvement(null, 300f, null)));
            a42.AddAction(new MovingActionDirection(new Vector2(0f, -1), Tourelle2.MovingBehavior, null, true));

            ActionScript a43 = new ActionScript(true);
            a43.Triggers.Add(new TriggerManuelSwitch());
            a43.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            a43.AddAction(new MovingActionPosition(new Vector2((titleSafeArea.Right - tailleTourelles.X*6) + 40f, titleSafeArea.Top + tailleTourelles.Y/2), false, 5f, Tourelle3.MovingBehavior, new PotentielMouvement(null, 300f, null)));
            a43.AddAction(new MovingActionDirection(new Vector2(0f, 1), Tourelle3.MovingBehavior, null, true));

            ActionScript a44 = new ActionScript(true);
            a44.Triggers.Add(new TriggerManuelSwitch());
            a44.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            a44.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelles.X/2 + 10f, titleSafeArea.Bottom - tailleTourelles.Y/2), false, 5f, Tourelle4.MovingBehavior, new PotentielMouvement(null, 300f, null)));
            a44.AddAction(new MovingActionDirection(new Vector2(0f, -1), Tourelle4.MovingBehavior, null, true));

            Tourelle1.Actions.Add("Action4", a41);
            Tourelle2.Actions.Add("Action4", a42);
            Tourelle3.Actions.Add("Action4", a43);
            Tourelle4.Actions.Add("Action4", a44);

            // Phase41

            ActionScript a41_0 = new ActionScript(true);
            a41_0.Triggers.Add(new TriggerManuelSwitch());
            // Action41 keeps the body still under a ten-second TriggerDuree while the turrets
            // sweep along the top and bottom edges.
            a41_0.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(10))}));

            Actions.Add("Action41", a41_0);

            // Each turret moves toward the left side, pauses two seconds, returns toward the right
            // and pauses two seconds again. The outbound legs pass no PotentielMouvement, while
            // the return legs pass the default turret limits. Since SetActionCourante unlinks
            // turret direction in this phase, each turret keeps the vertical aim it took in
            // Action4.
            ActionScript a41_1 = new ActionScript(false);
            a41_1.Triggers.Add(new TriggerManuelSwitch());
            a41_1.AddAction(new MovingActionPosition(new Vector2((titleSafeArea.Left + tailleTourelles.X*6) + 40f, titleSafeArea.Top + tailleTourelles.Y/2), false, 5f, Tourelle1.MovingBehavior));
            a41_1.AddAction(new MovingActionNull(Tourelle1.MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(2))}));
            a41_1.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelles.X/2 + 10f, titleSafeArea.Top + tailleTourelles.Y/2), false, 5f, Tourelle1.MovingBehavior, PotentielMouvementTourelles));
            a41_1.AddAction(new MovingActionNull(Tourelle1.MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(2))}));

            ActionScript a41_2 = new ActionScript(false);
            a41_2.Triggers.Add(new TriggerManuelSwitch());
            a41_2.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleTourelles.X + 40f, titleSafeArea.Bottom - tailleTourelles.Y/2), false, 5f, Tourelle2.MovingBehavior));
            a41_2.AddAction(new MovingActionNull(Tourelle2.MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(2))}));
            a41_2.AddAction(new MovingActionPosition(new Vector2((titleSafeArea.Right - tailleTourelles.X*6) + 50f, titleSafeArea.Bottom - tailleTourelles.Y/2), false, 5f, Tourelle2.MovingBehavior, PotentielMouvementTourelles));
            a41_2.AddAction(new MovingActionNull(Tourelle2.MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(2))}));

            ActionScript a41_3 = new ActionScript(false);
            a41_3.Triggers.Add(new TriggerManuelSwitch());
            a41_3.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleTourelles.X + 40f, titleSafeArea.Top + tailleTourelles.Y/2), false, 5f, Tourelle3.MovingBehavior));
            a41_3.AddAction(new MovingActionNull(Tourelle3.MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(2))}));
            a41_3.AddAction(new MovingActionPosition(new Vector2((titleSafeArea.Right - tailleTourelles.X*6) + 50f, titleSafeArea.Top + tailleTourelles.Y/2), false, 5f, Tourelle3.MovingBehavior, PotentielMouvementTourelles));
            a41_3.AddAction(new MovingActionNull(Tourelle3.MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(2))}));

            ActionScript a41_4 = new ActionScript(false);
            a41_4.Triggers.Add(new TriggerManuelSwitch());
            a41_4.AddAction(new MovingActionPosition(new Vector2((titleSafeArea.Left + tailleTourelles.X*6) + 40f, titleSafeArea.Bottom - tailleTourelles.Y/2), false, 5f, Tourelle4.MovingBehavior));
            a41_4.AddAction(new MovingActionNull(Tourelle4.MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(2))}));
            a41_4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleTourelles.X/2 + 10f, titleSafeArea.Bottom - tailleTourelles.Y/2), false, 5f, Tourelle4.MovingBehavior, PotentielMouvementTourelles));
            a41_4.AddAction(new MovingActionNull(Tourelle4.MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(2))}));

            Tourelle1.Actions.Add("Action41", a41_1);
            Tourelle2.Actions.Add("Action41", a41_2);
            Tourelle3.Actions.Add("Action41", a41_3);
            Tourelle4.Actions.Add("Action41", a41_4);

            // Phase5

            ActionScript a50 = new ActionScript(true);
            a50.Triggers.Add(new TriggerManuelSwitch());
            // Action5's body script is a single null step with an eight-second TriggerDuree.
            a50.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(8))}));

            Actions.Add("Action5", a50);

            ActionScript a51 = new ActionScript(true);
            a51.Triggers.Add(new TriggerManuelSwitch());
            a51.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            // Turrets 1 and 3 move past the right edge by a quarter of the turret height, at Top +
            // 40 and Top + 80, and face left. Turrets 2 and 4 move to Left plus an eighth of the
            // turret width, at Bottom - 40 and Bottom - 80, and face right. For example, with
            // Right 1200 and tailleTourelles.Y 61, x is 1215.25.
            a51.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right + tailleTourelles.Y/4, titleSafeArea.Top + 40), false, 5f, Tourelle1.MovingBehavior, PotentielMouvementTourelles));
            a51.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle1.MovingBehavior, null, true));

            ActionScript a52 = new ActionScript(true);
            a52.Triggers.Add(new TriggerManuelSwitch());
            a52.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            a52.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleTourelles.X/8, titleSafeArea.Bottom - 40), false, 5f, Tourelle2.MovingBehavior, PotentielMouvementTourelles));
            a52.AddAction(new MovingActionDirection(new Vector2(1f, 0), Tourelle2.MovingBehavior, null, true));

            ActionScript a53 = new ActionScript(true);
            a53.Triggers.Add(new TriggerManuelSwitch());
            a53.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            a53.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right + tailleTourelles.Y/4, titleSafeArea.Top + 80), false, 5f, Tourelle3.MovingBehavior, PotentielMouvementTourelles));
            a53.AddAction(new MovingActionDirection(new Vector2(-1f, 0), Tourelle3.MovingBehavior, null, true));

            ActionScript a54 = new ActionScript(true);
            a54.Triggers.Add(new TriggerManuelSwitch());
            a54.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerVitesseMin(this, 0f)}));
            a54.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleTourelles.X/8, titleSafeArea.Bottom - 80), false, 5f, Tourelle4.MovingBehavior, PotentielMouvementTourelles));
            a54.AddAction(new MovingActionDirection(new Vector2(1f, 0), Tourelle4.MovingBehavior, null, true));

            Tourelle1.Actions.Add("Action5", a51);
            Tourelle2.Actions.Add("Action5", a52);
            Tourelle3.Actions.Add("Action5", a53);
            Tourelle4.Actions.Add("Action5", a54);

            // Phase51

            ActionScript a51_0 = new ActionScript(true);
            a51_0.Triggers.Add(new TriggerManuelSwitch());
            // Action51 keeps the body still under a ten-second TriggerDuree while the turrets
            // slide along their side.
            a51_0.AddAction(new MovingActionNull(MovingBehavior, new Trigger[] {new TriggerDuree(TimeSpan.FromSeconds(10))}));

            Actions.Add("Action51", a51_0);

            // Each turret goes to the far end of its side and back to the spot it reached in
            // Action5. For example, turret 1 moves from Top + 40 to Bottom - 80 and back, and
            // turret 2 from Bottom - 40 to Top + 80 and back. Their aim stays as set in Action5,
            // because direction is unlinked in this phase.
            ActionScript a51_1 = new ActionScript(false);
            a51_1.Triggers.Add(new TriggerManuelSwitch());
            a51_1.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right + tailleTourelles.Y/4, titleSafeArea.Bottom - 80), false, 5f, Tourelle1.MovingBehavior, PotentielMouvementTourelles));
            a51_1.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right + tailleTourelles.Y/4, titleSafeArea.Top + 40), false, 5f, Tourelle1.MovingBehavior, PotentielMouvementTourelles));

            ActionScript a51_2 = new ActionScript(false);
            a51_2.Triggers.Add(new TriggerManuelSwitch());
            a51_2.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleTourelles.X/8, titleSafeArea.Top + 80), false, 5f, Tourelle2.MovingBehavior, PotentielMouvementTourelles));
            a51_2.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleTourelles.X/8, titleSafeArea.Bottom - 40), false, 5f, Tourelle2.MovingBehavior, PotentielMouvementTourelles));

            ActionScript a51_3 = new ActionScript(false);
            a51_3.Triggers.Add(new TriggerManuelSwitch());
            a51_3.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right + tailleTourelles.Y/4, titleSafeArea.Bottom - 40), false, 5f, Tourelle3.MovingBehavior, PotentielMouvementTourelles));
            a51_3.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right + tailleTourelles.Y/4, titleSafeArea.Top + 80), false, 5f, Tourelle3.MovingBehavior, PotentielMouvementTourelles));

            ActionScript a51_4 = new ActionScript(false);
            a51_4.Triggers.Add(new TriggerManuelSwitch());
            a51_4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleTourelles.X/8, titleSafeArea.Top + 40), false, 5f, Tourelle4.MovingBehavior, PotentielMouvementTourelles));
            a51_4.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleTourelles.X/8, titleSafeArea.Bottom - 80), false, 5f, Tourelle4.MovingBehavior, PotentielMouvementTourelles));

            Tourelle1.Actions.Add("Action51", a51_1);
            Tourelle2.Actions.Add("Action51", a51_2);
            Tourelle3.Actions.Add("Action51", a51_3);
            Tourelle4.Actions.Add("Action51", a51_4);

            // Mort
            ActionScript aMort = new ActionScript(true);
            aMort.Triggers.Add(new TriggerManuelSwitch());
            // Sends the body at speed 15 to a point past the bottom-right of the screen:
            // ScreenWidth plus the body width plus 100, and ScreenHeight plus half the body
            // height. No turret has an ActionMort script, so SetActionCourante starts none for it.
            aMort.AddAction(new MovingActionPosition(new Vector2(Global.ScreenWidth + tailleEnnemi.X + 100f, Global.ScreenHeight + tailleEnnemi.Y/2), true, 15f, MovingBehavior));

            Actions.Add("ActionMort", aMort);

            // Must come last, because SetActionCourante indexes Actions by the new name, so every
            // body entry has to exist first.
            SetActionCourante("Action1");
        }

        public override void SetActionCourante(string action)
        {
            // The base call runs first, so ActionCourante already holds the new name for every
            // check below.
            base.SetActionCourante(action);

            // Hack pour les reacteurs
            bool? tourelleRotationManuelle = null;
            // The reactors are turned off for Action1 and on for Action3, Action4 and Action5. In
            // every other phase the value stays null and they keep their state, so during Action41
            // they stay as Action4 left them.
            if (ActionCourante == "Action1")
                tourelleRotationManuelle = false;
            else if ((ActionCourante == "Action3")
                     || (ActionCourante == "Action4")
                     || (ActionCourante == "Action5"))
                tourelleRotationManuelle = true;

            // hack cadence
            int cadence = Global.CadenceTirBase;
            // The firing rate is base + 20 for Action1 and Action2, base + 25 for Action41, base +
            // 5 for Action51, and the base value in every other phase.
            if (ActionCourante == "Action1"
                || ActionCourante == "Action2")
                cadence = Global.CadenceTirBase + 20;
            else if (ActionCourante == "Action41")
                cadence = Global.CadenceTirBase + 25;
            else if (ActionCourante == "Action51")
                cadence = Global.CadenceTirBase + 5;

            // In Action41 and Action51 each turret's sprite, weapon and reactors stop following
            // the parent and take the turret's own Direction. In all other phases their direction
            // is cleared to Vector2.Zero and linked to the parent again.
            bool rotationSuiviParent = true;
            if ((ActionCourante == "Action41")
                || (ActionCourante == "Action51"))
            {
                rotationSuiviParent = false;
            }

            // These settings reach every turret, dead or alive, unlike the trigger loop below.
            foreach (EnnemiTourelle t in GetComposants<EnnemiTourelle>().Values)
            {
                if (tourelleRotationManuelle != null)
                    t.GetFirstOrDefaultComposant<Element2DGraphique>("Reacteurs").IsActive = (bool) tourelleRotationManuelle;
                t.ElementGraphique.Direction = rotationSuiviParent ? Vector2.Zero : t.Direction;
                t.Arme.Direction = rotationSuiviParent ? Vector2.Zero : t.Direction;
                t.GetFirstOrDefaultComposant<Element2DGraphique>("Reacteurs").Direction = rotationSuiviParent ? Vector2.Zero : t.Direction;
                t.ElementGraphique.IsDirectionLinkedWithParent = rotationSuiviParent;
                t.Arme.IsDirectionLinkedWithParent = rotationSuiviParent;
                t.GetFirstOrDefaultComposant<Element2DGraphique>("Reacteurs").IsDirectionLinkedWithParent = rotationSuiviParent;
                t.Arme.NiveauCadence = cadence;
            }

            ((TriggerManuelSwitch) Actions[ActionCourante].Triggers[0]).Declenche();

            // Only turrets with life above zero and a script under the current name are started.
            // Dead turrets stay idle, and a phase with no turret entry, such as ActionMort, starts
            // only the body.
            foreach (EnnemiTourelle t in GetComposants<EnnemiTourelle>().Values)
                if (t.Vie > 0)
                {
                    if (t.Actions.ContainsKey(ActionCourante))
                        ((TriggerManuelSwitch) t.Actions[ActionCourante].Triggers[0]).Declenche();
                }
        }

        public override void ActionMort()
        {
            // Copies the matching parts into a list, sets each Eclair part from the constructor
            // active, then switches to ActionMort, whose body path leaves the screen.
            List<Element2DGraphique> eclairs = GetComposantsLike<Element2DGraphique>("Eclair*").Values.ToList();
            foreach (Element2DGraphique eclair in eclairs)
                eclair.IsActive = true;

            SetActionCourante("ActionMort");
        }
    }
}
