/*
 * Runs a sliding tank boss: a body carrying a gear sprite, five aiming turrets, seven collision
 * circles along its length, nine lightning sprites for its death, and one wave of support robots.
 * InitialiseActions builds the body's movement scripts and each turret's aiming action under the
 * same names, and it must run before Update or SetActionCourante, which both index those
 * dictionaries. While the boss is not dying and any turret lives, Update swaps between Action1 and
 * Action2 each time the running script stops being triggered. Each switch goes through
 * SetActionCourante, which sets turret fire rates and the support wave for the phase and fires the
 * manual trigger of the body script and of every living turret's matching action. ActionMort shows
 * the lightning sprites and switches to the exit script.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.IA.Triggers;
using ALRIMEX.Library.Base;
using ALRIMEX.Library.IA.Collisions;

namespace ALRIMEX.SteamShooter.Objets.Ennemis
{
    public class SlidingTank : EnnemiBoss
    {
        public override String Nom
        {
            get { return "SlidingTank"; }
        }

        /// <summary>
        /// Each read builds a new PotentielMouvement, so every turret setter hands its turret a
        /// distinct instance.
        /// </summary>
        protected PotentielMouvement  PotentielMouvementTourelles
        {
            get
            {
                return new PotentielMouvement (0f, 0f, 60f);
            }
        }

        public override bool IsTourellesAlive
        {
            // True while at least one turret has positive Vie; once all five are at zero, Update
            // stops alternating phases.
            get { return Tourelle1.Vie > 0 || Tourelle2.Vie > 0 || Tourelle3.Vie > 0 || Tourelle4.Vie > 0 || Tourelle5.Vie > 0; }
        }

        /// <summary>
        /// All five turret setters follow one pattern: pivot the sprite at (31, 50), give the
        /// turret its motion potential, then register it under a fixed key at depth -0.002, just
        /// above the gear at -0.001. Offsets run from x -2 to 501 along the body, with the outer
        /// two near y 55 and the middle three near y 100. The getter looks the turret up by that
        /// same key.
        /// </summary>
        public EnnemiTourelle Tourelle1
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle1"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(31f, 50);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                AddOrUpdateComposant("Tourelle1", value, new Vector2(-2, 57), -0.002f);
            }
        }

        public EnnemiTourelle Tourelle2
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle2"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(31f, 50);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                AddOrUpdateComposant("Tourelle2", value, new Vector2(127, 100), -0.002f);
            }
        }

        public EnnemiTourelle Tourelle3
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle3"); }
            set 
            {
                value.ElementGraphique.Origin = new Vector2(31f, 50); 
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                AddOrUpdateComposant("Tourelle3", value, new Vector2(253, 98), -0.002f); 
            }
        }

        public EnnemiTourelle Tourelle4
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle4"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(31f, 50);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                AddOrUpdateComposant("Tourelle4", value, new Vector2(379, 98), -0.002f);
            }
        }

        public EnnemiTourelle Tourelle5
        {
            get { return GetFirstOrDefaultComposant<EnnemiTourelle>("Tourelle5"); }
            set
            {
                value.ElementGraphique.Origin = new Vector2(31f, 50);
                value.SetPotentielMouvement(PotentielMouvementTourelles);
                AddOrUpdateComposant("Tourelle5", value, new Vector2(501f, 55), -0.002f);
            }
        }

        /// <summary>
        /// Builds every part with fixed offsets and depths, then one support wave whose strength
        /// comes from difficulte and niveauCourant. Turrets 1, 3 and 5 fire bullets, turrets 2 and
        /// 4 fire energy, and each starts with 500 life.
        /// </summary>
        public SlidingTank(Texture2DSprites textureCorps, Texture2DSprites textureRouage, Texture2DSprites textureTourelles, Texture2DSprites textureMunitions, Texture2D textureBarreDeVie,
            Texture2DSprites textureMort, Texture2DSprites textureMort2, Difficulte difficulte, int niveauCourant)
            : base(textureCorps, null, 100)
        {
            this.AddOrUpdateComposant("Rouage", new Element2DGraphique(textureRouage), null, -0.001f);
            this.Tourelle1 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 500, TypeDegat.Balle);
            this.Tourelle2 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 500, TypeDegat.Energie);
            this.Tourelle3 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 500, TypeDegat.Balle);
            this.Tourelle4 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 500, TypeDegat.Energie);
            this.Tourelle5 = InitialiseTourelle(textureTourelles, textureMunitions, textureBarreDeVie, 500, TypeDegat.Balle);
            
            // Seven circles of radius 70 at y 100 cover the hull from x 80 to 480, 70 apart except
            // between the second and third, which are 50 apart.
            AddOrUpdateCollisionShape("1", new CollisionCircle (new Vector2 (80, 100), 70, true));
            AddOrUpdateCollisionShape("2", new CollisionCircle(new Vector2(150, 100), 70, true));
            AddOrUpdateCollisionShape("3", new CollisionCircle(new Vector2(200, 100), 70, true));
            AddOrUpdateCollisionShape("4", new CollisionCircle(new Vector2(270, 100), 70, true));
            AddOrUpdateCollisionShape("5", new CollisionCircle(new Vector2(340, 100), 70, true));
            AddOrUpdateCollisionShape("6", new CollisionCircle(new Vector2(410, 100), 70, true));
            AddOrUpdateCollisionShape("7", new CollisionCircle(new Vector2(480, 100), 70, true));

            // Nine lightning sprites alternate the two death textures, step 60 in x from -20 to
            // 460, alternate y between 0 and 60, and sit at depths -0.009 to -0.017. They are
            // added with false, and ActionMort later sets IsActive to true on every component
            // matching Eclair*.
            AddOrUpdateComposant("Eclair1", new Element2DGraphique(textureMort), new Vector2(-20, 0), -0.009f, false);
            AddOrUpdateComposant("Eclair2", new Element2DGraphique(textureMort2), new Vector2(40, 60), -0.010f, false);
            AddOrUpdateComposant("Eclair3", new Element2DGraphique(textureMort), new Vector2(100, 0), -0.011f, false);
            AddOrUpdateComposant("Eclair4", new Element2DGraphique(textureMort2), new Vector2(160, 60), -0.012f, false);
            AddOrUpdateComposant("Eclair5", new Element2DGraphique(textureMort), new Vector2(220, 0), -0.013f, false);
            AddOrUpdateComposant("Eclair6", new Element2DGraphique(textureMort2), new Vector2(280, 60), -0.014f, false);
            AddOrUpdateComposant("Eclair7", new Element2DGraphique(textureMort), new Vector2(340, 0), -0.015f, false);
            AddOrUpdateComposant("Eclair8", new Element2DGraphique(textureMort2), new Vector2(400, 60), -0.016f, false);
            AddOrUpdateComposant("Eclair9", new Element2DGraphique(textureMort), new Vector2(460, 0), -0.017f, false);

            #region Soutiens
            // One cycle of one robot entering at x 1400, halfway down the screen.
            GroupeEnnemisVague vagueUn = new GroupeEnnemisVague();
            vagueUn.NombreCycleEnnemis = 1;
            vagueUn.PositionsDepart = new List<Vector2>();
            vagueUn.PositionsDepart.Add(new Vector2(1400f, Global.ScreenHeight / 2));
            vagueUn.TemplatesEnnemi = new List<TemplateEnnemi>();
            TemplateEnnemi templateUn = new TemplateEnnemi();
            templateUn.MovingScript = TypeMovingScript.Random;
            templateUn.PeutEviterTir = true;
            // Easy, Normal and Hard give weapon levels 1, 3 and 5; any other Difficulte value
            // leaves NiveauArme at its default.
            switch (difficulte)
            {
                case Difficulte.Easy:
                    templateUn.NiveauArme = 1;
                    break;
                case Difficulte.Normal:
                    templateUn.NiveauArme = 3;
                    break;
                case Difficulte.Hard:
                    templateUn.NiveauArme = 5;
                    break;
            }
            templateUn.Type = "Robot06";
            templateUn.TypeArme = TypeArme.MultiFusil;
            templateUn.TypeBouclier = TypeDegat.Random;
            templateUn.TypeDegat = TypeDegat.Random;
            templateUn.OverrideVie = true;
            // Level 1 multiplies base life by 2.2, level 2 by 2.6, and any other level, including
            // 0 or above 3, by 3.2. With a base of 100, that gives 220, 260 or 320, rounded and
            // then cast to int.
            if (niveauCourant == 1)
            {
                templateUn.Vie = (int)Math.Round(Global.VieBaseEnnemis * 2.2f);
            }
            else if (niveauCourant == 2)
            {
                templateUn.Vie = (int)Math.Round(Global.VieBaseEnnemis * 2.6f);
            }
            else
            {
                templateUn.Vie = (int)Math.Round(Global.VieBaseEnnemis * 3.2f);
            }

            vagueUn.TemplatesEnnemi.Add(templateUn);

            // The key "Default" is the one SetActionCourante uses to reset, enable and disable
            // this wave.
            this.Soutiens.Add("Default", new GroupeSoutiensBoss(new GroupeEnnemis[] { vagueUn }));      
            #endregion
        }

        /// <summary>
        /// Does nothing: the boss fires only through the weapons InitialiseTourelle puts on each
        /// turret, so a weapon passed here is ignored.
        /// </summary>
        public override void SetArmes(Arme arme)
        {         
        }

        /// <summary>
        /// Any typeDegat other than Balle gets the energy projectile sprite and an Energie shield.
        /// The turret sprite frame is chosen by the enum's name, and the weapon is placed at (31,
        /// 50), the same point the setters use as the sprite origin, so shots start at the pivot.
        /// </summary>
        public EnnemiTourelle InitialiseTourelle(Texture2DSprites textureTourelles, Texture2DSprites textureMunitions, Texture2D textureBarreDeVie, int vie, TypeDegat typeDegat)
        {
            String spriteMunition = typeDegat == TypeDegat.Balle ? "BalleSlidingTank" : "EnergieSlidingTank";
            EnnemiTourelle tourelle = new EnnemiTourelle(textureTourelles, textureBarreDeVie, vie);
            tourelle.TypeBouclier = typeDegat == TypeDegat.Balle ? TypeDegat.Balle : TypeDegat.Energie;
            tourelle.ElementGraphique.SetSpriteCourant(typeDegat.ToString());
            tourelle.ElementGraphique.SpriteEffects = SpriteEffects.FlipHorizontally;
            tourelle.FlipHorizontally = true;
            // Starts aimed along +y, the same direction the fixed-aim actions in InitialiseActions
            // use.
            tourelle.Direction = new Vector2(0, 1);
            tourelle.AddOrUpdateCollisionShape("Default", new CollisionCircle(textureTourelles, false));
            tourelle.Arme = new Arme(3, Global.CadenceTirBase, 0, 0, typeDegat, textureMunitions, spriteMunition);
            tourelle.Arme.IsDirectionLinkedWithParent = true;
            tourelle.Arme.SpriteEffectsParticules = SpriteEffects.FlipHorizontally;
            tourelle.Arme.FlipHorizontally = true;
            tourelle.Arme.SetPosition(new Vector2(31f, 50));
            return tourelle;
        }

        /// <summary>
        /// The phase switch only happens when no action is set yet or the current script has
        /// stopped being triggered. Any name other than Action1 or Action2 is passed back to
        /// SetActionCourante unchanged. The base update runs every frame, including during death.
        /// </summary>
        public override void Update(GameTime gameTime, float multiplicateurVitesse)
        {
            if (ActionCourante != "ActionMort" && this.IsTourellesAlive)
            {
                if (String.IsNullOrEmpty(ActionCourante) || !this.Actions[this.ActionCourante].IsTriggered)
                {
                    String prochaineAction = this.ActionCourante;
                    switch (prochaineAction)
                    {                                                
                        case "Action1":     prochaineAction = "Action2";    break;
                        case "Action2":     prochaineAction = "Action1";    break;
                    }
                    this.SetActionCourante(prochaineAction);            
                }
            }
            base.Update(gameTime, multiplicateurVitesse);
        }

        public override void InitialiseActions(Rectangle titleSafeArea, Joueur joueur)
        {
            // The margin kept from the safe-area edges is the sprite size divided by 2.5. All
            // movement targets keep the body's current Y, read once here.
            Vector2 tailleSprite = this.ElementGraphique.Texture.TaileSprite / 2.5f;

            #region Action1
            // Crosses to the left edge, then the right edge, then left, then right, at speed 10,
            // pausing one second after each move.
            ActionScript action1 = new ActionScript(true);
            action1.Triggers.Add(new TriggerManuelSwitch());
            action1.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleSprite.X, this.PositionCentre.Y), true, new Nullable<float>(10f), this.MovingBehavior, null));
            action1.AddAction(new MovingActionNull(MovingBehavior, new TriggerDuree (TimeSpan.FromSeconds(1))));            
            action1.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleSprite.X, this.PositionCentre.Y), true, new Nullable<float>(10f), this.MovingBehavior, null));
            action1.AddAction(new MovingActionNull(MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(1))));            
            action1.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Left + tailleSprite.X, this.PositionCentre.Y), true, new Nullable<float>(10f), this.MovingBehavior, null));
            action1.AddAction(new MovingActionNull(MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(1))));        
           action1.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleSprite.X, this.PositionCentre.Y), true, new Nullable<float>(10f), this.MovingBehavior, null));
            action1.AddAction(new MovingActionNull(MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(1))));     
            this.Actions.Add("Action1", action1);

            // In Action1, the end turrets 1 and 5 track the player, while the middle three hold a
            // fixed downward direction with the true flag.
            Tourelle1.Actions.Add("Action1", new MovingActionDirectionElement (joueur, Tourelle1.MovingBehavior, null,
                new TriggerManuelSwitch ()));
            Tourelle2.Actions.Add("Action1", new MovingActionDirection(new Vector2 (0, 1), Tourelle2.MovingBehavior, null, true, new TriggerManuelSwitch ()));
            Tourelle3.Actions.Add("Action1", new MovingActionDirection(new Vector2(0, 1), Tourelle3.MovingBehavior, null, true, new TriggerManuelSwitch()));
            Tourelle4.Actions.Add("Action1", new MovingActionDirection(new Vector2(0, 1), Tourelle4.MovingBehavior, null, true, new TriggerManuelSwitch()));
            Tourelle5.Actions.Add("Action1", new MovingActionDirectionElement(joueur, Tourelle5.MovingBehavior, null, new TriggerManuelSwitch ()));
            #endregion
            #region Action2

            // Goes to the right edge and holds for 27 seconds, the window in which
            // SetActionCourante activates the support wave. All five turrets face a fixed
            // direction with the false flag.
            ActionScript action2 = new ActionScript(true);
            action2.Triggers.Add(new TriggerManuelSwitch());
            action2.AddAction(new MovingActionPosition(new Vector2(titleSafeArea.Right - tailleSprite.X, this.PositionCentre.Y), true, new Nullable<float>(10f), this.MovingBehavior, null));
            action2.AddAction(new MovingActionNull(MovingBehavior, new TriggerDuree(TimeSpan.FromSeconds(27))));
            this.Actions.Add("Action2", action2);
            Tourelle1.Actions.Add("Action2", new MovingActionDirection(new Vector2(0, 1), Tourelle1.MovingBehavior, null, false, new TriggerManuelSwitch ()));
            Tourelle2.Actions.Add("Action2", new MovingActionDirection(new Vector2(0, 1), Tourelle2.MovingBehavior, null, false, new TriggerManuelSwitch ()));
            Tourelle3.Actions.Add("Action2", new MovingActionDirection(new Vector2(0, 1), Tourelle3.MovingBehavior, null, false, new TriggerManuelSwitch()));
            Tourelle4.Actions.Add("Action2", new MovingActionDirection(new Vector2(0, 1), Tourelle4.MovingBehavior, null, false, new TriggerManuelSwitch()));
            Tourelle5.Actions.Add("Action2", new MovingActionDirection(new Vector2(0, 1), Tourelle5.MovingBehavior, null, false, new TriggerManuelSwitch ()));
            #endregion

            // Called before ActionMort is added; this is fine because SetActionCourante only looks
            // up the entry for the requested name.
            this.SetActionCourante("Action1");

            #region ActionMort
            ActionScript actionMort = new ActionScript(true);
            actionMort.Triggers.Add(new TriggerManuelSwitch());
            // Drives the body at speed 15 to a point past the right edge of the screen, beyond
            // ScreenWidth by tailleSprite.X plus 100.
            actionMort.AddAction(new MovingActionPosition(new Vector2(Global.ScreenWidth + tailleSprite.X + 100, this.PositionCentre.Y), true, new Nullable<float>(15f), this.MovingBehavior, null));
            this.Actions.Add("ActionMort", actionMort);
            #endregion
        }

        /// <summary>
        /// base.SetActionCourante runs first so that ActionCourante already holds the new name when
        /// its script and the turret actions are looked up below. Each script's first trigger must
        /// be a TriggerManuelSwitch, which holds for every script built in InitialiseActions.
        /// </summary>
        public override void SetActionCourante(string action)
        {
            int nbSalvesAction = 22;
            base.SetActionCourante(action);
            switch (action)
            {
                // Each turret gets its own rate offset. With a CadenceTirBase of 5, turrets 1 to 5
                // get 8, 1, 2, 0 and 7.
                case "Action1":
                    this.Tourelle1.Arme.NiveauCadence = Global.CadenceTirBase + 3;
                    this.Tourelle2.Arme.NiveauCadence = Global.CadenceTirBase - 4;
                    this.Tourelle3.Arme.NiveauCadence = Global.CadenceTirBase - 3;
                    this.Tourelle4.Arme.NiveauCadence = Global.CadenceTirBase - 5;
                    this.Tourelle5.Arme.NiveauCadence = Global.CadenceTirBase + 2;
                    break;

                // Every turret gets the base plus 22, and the support wave restarts from its first
                // group and is switched on.
                case "Action2":
                    this.Tourelle1.Arme.NiveauCadence = Global.CadenceTirBase + nbSalvesAction;
                    this.Tourelle2.Arme.NiveauCadence = Global.CadenceTirBase + nbSalvesAction;
                    this.Tourelle3.Arme.NiveauCadence = Global.CadenceTirBase + nbSalvesAction;
                    this.Tourelle4.Arme.NiveauCadence = Global.CadenceTirBase + nbSalvesAction;
                    this.Tourelle5.Arme.NiveauCadence = Global.CadenceTirBase + nbSalvesAction;
                    this.Soutiens["Default"].Reset();
                    this.Soutiens["Default"].IsActive = true;
                    break;

                // Same fire rate as Action2 but with supports off. InitialiseActions builds no
                // Action3 script, so this name only works if one is added elsewhere.
                case "Action3":
                    this.Tourelle1.Arme.NiveauCadence = Global.CadenceTirBase + nbSalvesAction;
                    this.Tourelle2.Arme.NiveauCadence = Global.CadenceTirBase + nbSalvesAction;
                    this.Tourelle3.Arme.NiveauCadence = Global.CadenceTirBase + nbSalvesAction;
                    this.Tourelle4.Arme.NiveauCadence = Global.CadenceTirBase + nbSalvesAction;
                    this.Tourelle5.Arme.NiveauCadence = Global.CadenceTirBase + nbSalvesAction;
                    this.Soutiens["Default"].IsActive = false;
                    break;

                case "ActionMort":
                    this.Soutiens["Default"].IsActive = false;
                    break;
            }
            ((TriggerManuelSwitch)this.Actions[this.ActionCourante].Triggers[0]).Declenche();

            // Dead turrets, and turrets with no action under the current name (none have
            // ActionMort), are skipped.
            foreach (EnnemiTourelle tourelle in this.GetComposants<EnnemiTourelle>().Values)
            {
                if (tourelle.Vie > 0 && tourelle.Actions.ContainsKey(this.ActionCourante))
                {
                    ((TriggerManuelSwitch)tourelle.Actions[this.ActionCourante].Triggers[0]).Declenche();
                }
            }
        }

        /// <summary>
        /// Shows all nine lightning sprites, then switches to the exit script, which also turns off
        /// the support wave.
        /// </summary>
        public override void ActionMort()
        {
            List <Element2DGraphique> collections = this.GetComposantsLike<Element2DGraphique>("Eclair*").Values.ToList();
            foreach (Element2DGraphique element in collections)
            {
                element.IsActive = true;
            }
            this.SetActionCourante("ActionMort");

        }
    }
}
