/*
 * Plays a scripted closing cutscene as a numbered step machine. InitializeElements builds every
 * sprite and AI element, sets the timers and resets the step to 0, and it must run before Update
 * or Draw because both use those elements. Update advances only the elements that are active in
 * the current EtapeAnimation. It moves to the next step when a fade, a movement, a door animation
 * or a countdown finishes. Draw always paints the background and Milie, then the set of elements
 * for the current step. Steps run from 0 to 12 with no way back, and at step 12 a Start or Ok
 * command raises "ShowMenus".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.GamePlay.Templates;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.IA.GenerateursParticules;
using ALRIMEX.Library.IA.Triggers;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.Input;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.SteamShooter.Objets.Ennemis;

namespace ALRIMEX.SteamShooter.Process
{
    /// <summary>
    /// All cutscene state lives in the protected properties below. The constructor creates nothing,
    /// so every element property stays null until InitializeElements runs.
    /// </summary>
    public class AnimationFinProcessor : DrawableGameElementComponent
    {
        #region Propriétés

        /// <summary>
        /// Nom des parametres de dessins associés au composant.
        /// </summary>
        public override string DrawingParametersName
        {
            get { return ("Transparent"); }
        }

        /// <summary>
        /// Background drawn first in every step, including any step value without a case.
        /// </summary>
        protected Element2DGraphique ElementFond { get; set; }

        protected Element2DGraphique ElementVaisseau { get; set; }

        protected Element2DGraphique ElementOmbreVaisseau { get; set; }

        /// <summary>
        /// Updated and drawn only during step 7, where it replaces the separate Telly element used
        /// in steps 3 to 6.
        /// </summary>
        protected Element2DGraphique ElementTelly2 { get; set; }

        /// <summary>
        /// Step 7 ends when its alpha reaches 255. It is updated in steps 7 to 9 and drawn in steps
        /// 7 to 12, so it is the one effect that stays on screen into the ending.
        /// </summary>
        protected Element2DGraphique ElementLumiere { get; set; }

        /// <summary>
        /// Overlay fading during step 1. It is updated and drawn only in that step, and its alpha
        /// reaching 0 ends the step.
        /// </summary>
        protected Element2DGraphique ElementFondFx { get; set; }

        /// <summary>
        /// Effect updated and drawn only in step 9, while the second ship climbs.
        /// </summary>
        protected Element2DGraphique ElementVaisseauFx { get; set; }

        /// <summary>
        /// Fades in during step 10 until its alpha is 255, then stays drawn through step 12.
        /// </summary>
        protected Element2DGraphique ElementEnd { get; set; }

        /// <summary>
        /// Drawn in steps 11 and 12 but updated only in step 12, and only until its alpha reaches
        /// 255.
        /// </summary>
        protected Element2DGraphique ElementEndBouton { get; set; }

        /// <summary>
        /// Drawn from step 11. Its alpha reaching 255 ends step 11.
        /// </summary>
        protected Element2DGraphique ElementFondNoir { get; set; }

        /// <summary>
        /// Drawn in every step but updated only in steps 0 to 2. Sprite changes made later, such as
        /// "Bye" in step 6, still show because the drawing continues.
        /// </summary>
        protected ElementIA ElementMilie { get; set; }

        protected ElementIA ElementTelly { get; set; }

        /// <summary>
        /// Supplied by the caller of InitializeElements, which replaces its actions. This class
        /// never updates or draws it and only reads IsInAction in step 0.
        /// </summary>
        protected ElementIA ElementMadProfessor { get; set; }

        /// <summary>
        /// Second ship that takes off. It is updated in steps 7 to 9 and drawn in steps 7 to 9.
        /// </summary>
        protected ElementIA ElementVaisseau2 { get; set; }

        /// <summary>
        /// Door whose animation is switched off at creation, turned on when step 3 ends, and turned
        /// on again with the "Inverse" sprite when step 5 ends. Step 6 waits for the flag to clear.
        /// </summary>
        protected Element2DGraphique ElementPorte { get; set; }

        /// <summary>
        /// Current step, from 0 to 12. Update only ever raises it by one, and InitializeElements is
        /// the only place that resets it to 0.
        /// </summary>
        protected int EtapeAnimation { get; set; }

        protected TimeSpan TempsInit { get; set; }

        /// <summary>
        /// Countdown for step 8, set to 1200 ms only in InitializeElements. A replay therefore
        /// needs InitializeElements to be called again.
        /// </summary>
        protected TimeSpan Tempo89 { get; set; }

        /// <summary>
        /// Countdown for step 5, set to 2000 ms only in InitializeElements.
        /// </summary>
        protected TimeSpan Tempo56 { get; set; }

        #endregion

        #region Méthodes

        public AnimationFinProcessor(NNGame game)
            : base(game)
        {
        }

        /// <summary>
        /// Registers every texture and sprite sheet file in the folder under the "AnimationFin"
        /// group, selected by extension. InitializeElements later fetches the individual assets by
        /// name with ContentManager.Get, so this loading has to come first.
        /// </summary>
        protected override void LoadContent()
        {
            ContentManager.GetDirectory<Texture2D>("AnimationFin", @"Images\AnimationFin", new[] { "*.t2d" });
            ContentManager.GetDirectory<Texture2DSprites>("AnimationFin", @"Images\AnimationFin", new[] { "*.t2ds" });
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // Nothing happens until InitializeElements sets Enabled. The base update is skipped
            // too while the component is disabled.
            if (Enabled)
            {
                base.Update(gameTime);

                TempsInit -= gameTime.ElapsedGameTime;

                // Each case updates only the elements that animate in that step and checks one
                // exit condition. An element that is not updated in a step stays frozen there, so
                // the door, for example, moves only in steps 3 to 6.
                switch (EtapeAnimation)
                {
                    case 0:
                        {
                            ElementMilie.Update(gameTime);

                            // Only reads the professor's state. Its Update is not called from this
                            // class, so the step ends whenever that element reports no action in
                            // progress.
                            if (!ElementMadProfessor.IsInAction)
                                EtapeAnimation = 1;
                        }
                        break;

                    case 1:
                        {
                            ElementMilie.Update(gameTime);
                            ElementFondFx.Update(gameTime);

                            // Couleur.A is a byte, so this test only matches an overlay that is
                            // fully transparent.
                            if (ElementFondFx.Couleur.A <= 0)
                            {
                                // The casts hold because InitializeElements built each of Milie's
                                // two actions with a single TriggerManuelSwitch. The switch of
                                // "Monte" (target 150,150) is reset, and the switch of "Descente"
                                // (target 570,630) is fired.
                                EtapeAnimation = 2;
                                ((TriggerManuelSwitch)ElementMilie.Actions["Monte"].Triggers.First()).Reinitialise();
                                ((TriggerManuelSwitch)ElementMilie.Actions["Descente"].Triggers.First()).Declenche();
                            }
                        }
                        break;

                    case 2:
                        {
                            ElementMilie.Update(gameTime);

                            // Both checks are needed: no action may still be running, and the
                            // reported speed must be exactly 0, so Milie has stopped at the
                            // "Descente" target.
                            if (!ElementMilie.IsInAction && ElementMilie.Vitesse == 0)
                            {
                                EtapeAnimation = 3;
                                // Milie's main sprite becomes "SansTelly" and her jetpack
                                // component is hidden. From step 3 on, Telly is shown as its own
                                // element.
                                ElementMilie.GetFirstOrDefaultComposant<Element2DGraphique>().SetSpriteCourant("SansTelly");
                                ElementMilie.GetFirstOrDefaultComposant<Element2DGraphique>("Reacteurs").IsActive = false;
                            }
                        }
                        break;

                    case 3:
                        {
                            ElementTelly.Update(gameTime);
                            ElementPorte.Update(gameTime);

                            // Telly starts at x 530 and its "VersPorte" target is x 1110. Crossing
                            // 800 therefore happens partway along, so the door starts animating
                            // while Telly is still moving.
                            if (ElementTelly.Position.X >= 800f)
                            {
                                EtapeAnimation = 4;
                                ElementPorte.IsAnimationEnabled = true;
                            }
                        }
                        break;

                    case 4:
                        {
                            ElementTelly.Update(gameTime);
                            ElementPorte.Update(gameTime);

                            // Uses the same stop test as step 2: no running action and a speed of
                            // exactly 0.
                            if (!ElementTelly.IsInAction && ElementTelly.Vitesse == 0)
                            {
                                EtapeAnimation = 5;
                                // Once Telly arrives it takes the "Vaisseau" sprite, drops the
                                // horizontal flip and gets depth 0.81 in place of the 0.35 set at
                                // creation.
                                ElementTelly.GetFirstOrDefaultComposant<Element2DGraphique>().SetSpriteCourant("Vaisseau");
                                ElementTelly.GetFirstOrDefaultComposant<Element2DGraphique>().SpriteEffects = SpriteEffects.None;
                                ElementTelly.Profondeur = 0.81f;
                            }
                        }
                        break;

                    case 5:
                        {
                            ElementTelly.Update(gameTime);
                            ElementPorte.Update(gameTime);

                            // Counts down from 2000 ms. The step ends on the first frame where the
                            // remaining time is zero or below, so an overshoot is tolerated.
                            Tempo56 -= gameTime.ElapsedGameTime;

                            if (Tempo56 <= TimeSpan.Zero)
                            {
                                EtapeAnimation = 6;
                                // Replays the door with its "Inverse" sprite.
                                ElementPorte.SetSpriteCourant("Inverse");
                                ElementPorte.IsAnimationEnabled = true;
                            }
                        }
                        break;

                    case 6:
                        {
                            ElementPorte.Update(gameTime);

                            // This class only ever sets the flag to true, so the step ends only
                            // when the door element clears it after its animation.
                            if (!ElementPorte.IsAnimationEnabled)
                            {
                                // Milie is no longer updated, but she is still drawn, so the "Bye"
                                // sprite shows through to the end.
                                ElementMilie.GetFirstOrDefaultComposant<Element2DGraphique>().SetSpriteCourant("Bye");
                                EtapeAnimation = 7;
                            }
                        }
                        break;

                    case 7:
                        {
                            // Telly is neither updated nor drawn from here. The first ship, its
                            // shadow and the door are updated only in this step.
                            ElementTelly2.Update(gameTime);
                            ElementLumiere.Update(gameTime);
                            ElementVaisseau.Update(gameTime);
                            ElementOmbreVaisseau.Update(gameTime);
                            ElementVaisseau2.Update(gameTime);

                            // Byte alpha, so this matches only when the light is fully opaque.
                            if (ElementLumiere.Couleur.A >= 255)
                            {
                                EtapeAnimation = 8;
                                // The four smoke generators were added switched off. Turning them
                                // on here starts the smoke during the 1200 ms wait of step 8,
                                // before the ship moves.
                                ElementVaisseau2.GetFirstOrDefaultComposant<GenerateurParticules>("GenerateurFumee1").IsActive = true;
                                ElementVaisseau2.GetFirstOrDefaultComposant<GenerateurParticules>("GenerateurFumee2").IsActive = true;
                                ElementVaisseau2.GetFirstOrDefaultComposant<GenerateurParticules>("GenerateurFumee3").IsActive = true;
                                ElementVaisseau2.GetFirstOrDefaultComposant<GenerateurParticules>("GenerateurFumee4").IsActive = true;
                            }
                        }
                        break;

                    case 8:
                        {
                            ElementLumiere.Update(gameTime);
                            ElementVaisseau2.Update(gameTime);

                            // 1200 ms pause between the smoke starting and the takeoff.
                            Tempo89 -= gameTime.ElapsedGameTime;

                            if (Tempo89 <= TimeSpan.Zero)
                            {
                                // ElementVaisseau2 has exactly one action, "Monte", whose first
                                // trigger is a TriggerManuelSwitch, so First() finds it. Firing
                                // that switch starts the move in direction (0, -1), and the
                                // reactors become visible at the same moment.
                                EtapeAnimation = 9;
                                ((TriggerManuelSwitch)ElementVaisseau2.Actions.First().Value.Triggers.First()).Declenche();
                                ElementVaisseau2.GetFirstOrDefaultComposant<Element2DGraphique>("Reacteurs").IsActive = true;
                            }
                        }
                        break;

                    case 9:
                        {
                            ElementLumiere.Update(gameTime);
                            ElementVaisseau2.Update(gameTime);

                            ElementVaisseauFx.Update(gameTime);

                            // "Monte" also carries a TriggerLimiteY at -1500. The step waits until
                            // the ship reports no action in progress.
                            if (!ElementVaisseau2.IsInAction)
                            {
                                EtapeAnimation = 10;
                            }
                        }
                        break;

                    case 10:
                        {
                            // Fades in the end image. The byte alpha test matches only at full
                            // opacity.
                            ElementEnd.Update(gameTime);

                            if (ElementEnd.Couleur.A >= 255)
                            {
                                EtapeAnimation = 11;
                            }
                        }
                        break;

                    case 11:
                        {
                            // Black layer created at screen centre with Taille 1280. It fades in
                            // over the end image.
                            ElementFondNoir.Update(gameTime);

                            if (ElementFondNoir.Couleur.A >= 255)
                            {
                                EtapeAnimation = 12;
                            }
                        }
                        break;

                    case 12:
                        {
                            // The button is updated only until it is opaque and then stays frozen.
                            // Input is accepted as soon as step 12 begins, whatever the button's
                            // alpha.
                            if (ElementEndBouton.Couleur.A < 255)
                            {
                                ElementEndBouton.Update(gameTime);
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Allows the game component to draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (Enabled)
            {
                // The background and Milie are drawn before the switch, so they appear in every
                // step, including unmatched values.
                ElementFond.Draw(spriteBatch);
                ElementMilie.Draw(spriteBatch);

                // The step decides which elements appear. The first ship, its shadow and the door
                // are drawn in steps 0 to 7 and vanish from step 8.
                switch (EtapeAnimation)
                {
                    case 0:
                        {
                            ElementVaisseau.Draw(spriteBatch);
                            ElementOmbreVaisseau.Draw(spriteBatch);
                            ElementPorte.Draw(spriteBatch);
                        }
                        break;

                    case 1:
                        {
                            // The fading overlay is drawn only while step 1 is fading it.
                            ElementFondFx.Draw(spriteBatch);
                            ElementVaisseau.Draw(spriteBatch);
                            ElementOmbreVaisseau.Draw(spriteBatch);
                            ElementPorte.Draw(spriteBatch);
                        }
                        break;

                    case 2:
                        {
                            ElementVaisseau.Draw(spriteBatch);
                            ElementOmbreVaisseau.Draw(spriteBatch);
                            ElementPorte.Draw(spriteBatch);
                        }
                        break;

                    case 3:
                        {
                            // Telly is drawn from step 3, when it becomes a separate element,
                            // through step 6.
                            ElementTelly.Draw(spriteBatch);
                            ElementVaisseau.Draw(spriteBatch);
                            ElementOmbreVaisseau.Draw(spriteBatch);
                            ElementPorte.Draw(spriteBatch);
                        }
                        break;

                    case 4:
                        {
                            ElementTelly.Draw(spriteBatch);
                            ElementVaisseau.Draw(spriteBatch);
                            ElementOmbreVaisseau.Draw(spriteBatch);
                            ElementPorte.Draw(spriteBatch);
                        }
                        break;

                    case 5:
                        {
                            ElementTelly.Draw(spriteBatch);
                            ElementVaisseau.Draw(spriteBatch);
                            ElementOmbreVaisseau.Draw(spriteBatch);
                            ElementPorte.Draw(spriteBatch);
                        }
                        break;


                    case 6:
                        {
                            ElementTelly.Draw(spriteBatch);
                            ElementVaisseau.Draw(spriteBatch);
                            ElementOmbreVaisseau.Draw(spriteBatch);
                            ElementPorte.Draw(spriteBatch);
                        }
                        break;

                    case 7:
                        {
                            // Step 7 is the only step where both ships and Telly2 are drawn
                            // together.
                            ElementTelly2.Draw(spriteBatch);
                            ElementLumiere.Draw(spriteBatch);
                            ElementVaisseau2.Draw(spriteBatch);
                            ElementVaisseau.Draw(spriteBatch);
                            ElementOmbreVaisseau.Draw(spriteBatch);
                            ElementPorte.Draw(spriteBatch);
                        }
                        break;

                    case 8:
                        {
                            // From step 8 only the second ship and the light remain, with the
                            // effect added in step 9.
                            ElementVaisseau2.Draw(spriteBatch);
                            ElementLumiere.Draw(spriteBatch);
                        }
                        break;

                    case 9:
                        {
                            ElementVaisseau2.Draw(spriteBatch);
                            ElementLumiere.Draw(spriteBatch);
                            ElementVaisseauFx.Draw(spriteBatch);
                        }
                        break;

                    case 10:
                        {
                            ElementLumiere.Draw(spriteBatch);
                            ElementEnd.Draw(spriteBatch);
                        }
                        break;

                    // Steps 11 and 12 share one drawing list. The button is already drawn in step
                    // 11 with the colour it was built with, although it is only updated from step
                    // 12.
                    case 11:
                    case 12:
                        {
                            ElementLumiere.Draw(spriteBatch);
                            ElementEnd.Draw(spriteBatch);
                            ElementFondNoir.Draw(spriteBatch);
                            ElementEndBouton.Draw(spriteBatch);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a fresh set of elements and restarts the sequence at step 0. Milie starts at
        /// positionMilie, and the caller's professor has all its actions replaced. Content must
        /// already be loaded by LoadContent.
        /// </summary>
        public void InitializeElements(Vector2 positionMilie, MadProfessor professor)
        {
            Enabled = true;

            EtapeAnimation = 0;

            // TempsInit is counted down in Update, but no step here reads it.
            TempsInit = TimeSpan.FromMilliseconds(2000);
            // Step 5 waits 2000 ms and step 8 waits 1200 ms. Each countdown is reset only here.
            Tempo56 = TimeSpan.FromMilliseconds(2000);
            Tempo89 = TimeSpan.FromMilliseconds(1200);

            // The third argument is the layer depth, from 0.9 for the background down to 0.008 for
            // the button.
            ElementFond = new Element2DGraphique(ContentManager.Get<Texture2D>("fond_endLevel"), Vector2.Zero, 0.9f);

            ElementVaisseauFx = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("FxSpaceShip"), new Vector2(790, 600), 0.88f);
            ElementVaisseau = new Element2DGraphique(ContentManager.Get<Texture2D>("SpaceShip01"), new Vector2(936f, 325), 0.85f);
            ElementOmbreVaisseau = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("OmbreSpaceShip"), new Vector2(936f, 325), 0.854f);
            ElementTelly2 = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("Telly2"), new Vector2(1020f, 450f), 0.84f);
            ElementPorte = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("Porte"), new Vector2(1087f, 543f), 0.80f);
            ElementFondFx = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("FondFx"), Vector2.Zero, 0.45f);
            ElementLumiere = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("FxLight01"), new Vector2(860, 0), 0.10f);
            ElementEnd = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("TheEnd"), Vector2.Zero, 0.01f);
            // Centred on the screen from Global.ScreenWidth and Global.ScreenHeight, then sized to
            // 1280 through Taille.
            ElementFondNoir = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("FondNoir"), new Vector2(Global.ScreenWidth / 2, Global.ScreenHeight / 2), 0.015f);
            ElementFondNoir.Taille = 1280f;
            ElementEndBouton = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("TheEndButton"), new Vector2((Global.ScreenWidth - 155) / 2, 500), 0.008f);

            // The door does not animate until the end of step 3 turns its animation on.
            ElementPorte.IsAnimationEnabled = false;

            ElementVaisseau2 = new ElementIA();
            // Positioned at the same point as the first ship (936, 325) but at depth 0.79, so the
            // takeoff starts from where the first ship sits.
            ElementVaisseau2.SetPotentielMouvement(200f, 600f);
            ElementVaisseau2.SetPosition(new Vector2(936f, 325), 0.79f);
            ElementVaisseau2.AddOrUpdateComposant("ElementGraphique", new Element2DGraphique(ContentManager.Get<Texture2DSprites>("SpaceShip02")));
            ElementVaisseau2.AddOrUpdateComposant("Reacteurs", new Element2DGraphique(ContentManager.Get<Texture2DSprites>("ReacteurSpaceShip")), null, -0.01f, false);
            // "Monte" moves the ship in direction (0, -1). It is gated by a manual switch that
            // step 8 fires, and it also holds a TriggerLimiteY at -1500, whose ending step 9 waits
            // for.
            ElementVaisseau2.Actions.Add("Monte", new MovingActionDirection(new Vector2(0f, -1f), ElementVaisseau2.MovingBehavior, null, false, new TriggerManuelSwitch(), new TriggerLimiteY(ElementVaisseau2, -1500f, null)));

            // The four smoke generators share the same texture, 3000 ms particle life, 50 to 100
            // movement range, a 200 ms "Temps" countdown trigger and the scaling handler. They
            // differ in direction, offset and depth, and each is added with a trailing false, then
            // turned on in step 7.
            GenerateurParticules generateurFumee1 = new GenerateurParticules(20f, 2)
                {
                    Direction = new Vector2(-1f, 1f)
                };
            generateurFumee1.InitialiseParticules(new List<Texture2DSprites> { ContentManager.Get<Texture2DSprites>("FxSmoke01") }, null, new ProprietesParticuleBasic(null, TimeSpan.FromMilliseconds(3000)), new PotentielMouvement(50f, 100f), -0.10f);
            generateurFumee1.Triggers.Add("Temps", new TriggerCompteARebour(TimeSpan.FromMilliseconds(200)));
            generateurFumee1.ParticulesCreated += GenerateurFumee_ParticuleCreated;
            // Offset (65, 360) relative to the ship. Generators 2 to 4 use the offsets (35, 350),
            // (205, 360) and (160, 360).
            ElementVaisseau2.AddOrUpdateComposant("GenerateurFumee1", generateurFumee1, new Vector2(65, 360), -0.01f, false);

            GenerateurParticules generateurFumee2 = new GenerateurParticules(20f, 2)
                {
                    Direction = new Vector2(-1f, 0.7f)
                };
            generateurFumee2.InitialiseParticules(new List<Texture2DSprites> { ContentManager.Get<Texture2DSprites>("FxSmoke01") }, null, new ProprietesParticuleBasic(null, TimeSpan.FromMilliseconds(3000)), new PotentielMouvement(50f, 100f), -0.01f);
            generateurFumee2.Triggers.Add("Temps", new TriggerCompteARebour(TimeSpan.FromMilliseconds(200)));
            generateurFumee2.ParticulesCreated += GenerateurFumee_ParticuleCreated;
            ElementVaisseau2.AddOrUpdateComposant("GenerateurFumee2", generateurFumee2, new Vector2(35, 350), 0.03f, false);

            GenerateurParticules generateurFumee3 = new GenerateurParticules(20f, 2)
                {
                    Direction = new Vector2(1f, 1f)
                };
            generateurFumee3.InitialiseParticules(new List<Texture2DSprites> { ContentManager.Get<Texture2DSprites>("FxSmoke01") }, null, new ProprietesParticuleBasic(null, TimeSpan.FromMilliseconds(3000)), new PotentielMouvement(50f, 100f), -0.01f);
            generateurFumee3.Triggers.Add("Temps", new TriggerCompteARebour(TimeSpan.FromMilliseconds(200)));
            generateurFumee3.ParticulesCreated += GenerateurFumee_ParticuleCreated;
            ElementVaisseau2.AddOrUpdateComposant("GenerateurFumee3", generateurFumee3, new Vector2(205, 360), -0.01f, false);

            GenerateurParticules generateurFumee4 = new GenerateurParticules(20f, 2)
                {
                    Direction = new Vector2(0.3f, 1f)
                };
            generateurFumee4.InitialiseParticules(new List<Texture2DSprites> { ContentManager.Get<Texture2DSprites>("FxSmoke01") }, null, new ProprietesParticuleBasic(null, TimeSpan.FromMilliseconds(3000)), new PotentielMouvement(50f, 100f), -0.01f);
            generateurFumee4.Triggers.Add("Temps", new TriggerCompteARebour(TimeSpan.FromMilliseconds(200)));
            generateurFumee4.ParticulesCreated += GenerateurFumee_ParticuleCreated;
            ElementVaisseau2.AddOrUpdateComposant("GenerateurFumee4", generateurFumee4, new Vector2(160, 360), 0.03f, false);

            // Milie starts at the caller's position with depth 0.4, in front of the 0.35 used for
            // Telly.
            ElementMilie = new ElementIA();
            ElementMilie.SetPotentielMouvement(300f, 600f);
            ElementMilie.SetPosition(positionMilie, 0.4f);
            ElementMilie.AddOrUpdateComposant("ElementGraphique", new Element2DGraphique(ContentManager.Get<Texture2DSprites>("MilieFin")));
            // The jetpack is flipped horizontally like the main sprite set below, and offset (-18,
            // -4) from Milie. Step 2 hides it.
            Element2DGraphique reacteursMilie = new Element2DGraphique(ContentManager.Get<Texture2DSprites>("JetPackMilie")) { SpriteEffects = SpriteEffects.FlipHorizontally };
            ElementMilie.AddOrUpdateComposant("Reacteurs", reacteursMilie, new Vector2(-18, -4), 0.01f);

            ElementMilie.GetFirstOrDefaultComposant<Element2DGraphique>().SpriteEffects = SpriteEffects.FlipHorizontally;

            // "Monte" gets a TriggerManuelSwitch built with true and "Descente" one built with no
            // argument. Step 1 resets the first and fires the second.
            ElementMilie.Actions.Add("Monte", new MovingActionPosition(new Vector2(150f, 150f), true, 15f, ElementMilie.MovingBehavior, null, new TriggerManuelSwitch(true)));
            ElementMilie.Actions.Add("Descente", new MovingActionPosition(new Vector2(570f, 630f), true, 15f, ElementMilie.MovingBehavior, null, new TriggerManuelSwitch()));

            ElementTelly = new ElementIA();
            ElementTelly.SetPotentielMouvement(100f, 180f);
            ElementTelly.SetPosition(new Vector2(530f, 600f), 0.35f);
            ElementTelly.AddOrUpdateComposant("ElementGraphique", new Element2DGraphique(ContentManager.Get<Texture2DSprites>("Telly")));
            ElementTelly.GetFirstOrDefaultComposant<Element2DGraphique>().SpriteEffects = SpriteEffects.FlipHorizontally;

            // "VersPorte" has no trigger argument. Telly stays in place until step 3, because
            // Telly's Update is not called before then.
            ElementTelly.Actions.Add("VersPorte", new MovingActionPosition(new Vector2(1110, 569), true, 5f, ElementTelly.MovingBehavior));

            ElementMadProfessor = professor;
            ElementMadProfessor.SetPotentielMouvement(400f, 400f, 180f);
            // The professor's script has eight waypoints that trace the square (550,550),
            // (300,550), (300,300), (550,300) twice, then one final waypoint at (2000, 700). A
            // TriggerLimiteX with 1600 is attached to the whole script.
            ActionScript bouclePrincipale = new ActionScript();
            bouclePrincipale.Triggers.Add(new TriggerLimiteX(ElementMadProfessor, null, 1600));
            bouclePrincipale.AddAction(new MovingActionPosition(new Vector2(550, 550), false, 10, ElementMadProfessor.MovingBehavior));
            bouclePrincipale.AddAction(new MovingActionPosition(new Vector2(300, 550), false, 10, ElementMadProfessor.MovingBehavior));
            bouclePrincipale.AddAction(new MovingActionPosition(new Vector2(300, 300), false, 10, ElementMadProfessor.MovingBehavior));
            bouclePrincipale.AddAction(new MovingActionPosition(new Vector2(550, 300), false, 10, ElementMadProfessor.MovingBehavior));
            bouclePrincipale.AddAction(new MovingActionPosition(new Vector2(550, 550), false, 10, ElementMadProfessor.MovingBehavior));
            bouclePrincipale.AddAction(new MovingActionPosition(new Vector2(300, 550), false, 10, ElementMadProfessor.MovingBehavior));
            bouclePrincipale.AddAction(new MovingActionPosition(new Vector2(300, 300), false, 10, ElementMadProfessor.MovingBehavior));
            bouclePrincipale.AddAction(new MovingActionPosition(new Vector2(550, 300), false, 10, ElementMadProfessor.MovingBehavior));
            bouclePrincipale.AddAction(new MovingActionPosition(new Vector2(2000, 700), false, 10, ElementMadProfessor.MovingBehavior));
            // Clearing first drops any actions the professor already had, so "Boucle" is its only
            // action and step 0 depends on that script alone.
            ElementMadProfessor.Actions.Clear();
            ElementMadProfessor.Actions.Add("Boucle", bouclePrincipale);
        }

        /// <summary>
        /// Gives each new smoke particle a random size. Random.Next(50, 100) returns 50 to 99, and
        /// the float division by 100 gives 0.50 to 0.99, so a draw of 73 sets Taille to 0.73.
        /// </summary>
        void GenerateurFumee_ParticuleCreated(object sender, ParticulesEventArgs e)
        {
            foreach (Particule particule in e.Particules)
            {
                particule.GetFirstOrDefaultComposant<Element2DGraphique>().Taille = (float)Random.Next(50, 100) / 100;
            }
        }

        /// <summary>
        /// Start and Ok do something only at step 12, where they raise "ShowMenus". Earlier presses
        /// are ignored, so the sequence cannot be skipped from here.
        /// </summary>
        protected override void InputManager_InputCommandDown(object sender, InputCommandEventArgs e)
        {
            switch (e.Command)
            {
                case "Start":
                case "Ok":
                    {
                        if (EtapeAnimation == 12)
                        {
                            OnCommand(new GameElementEventArgs("ShowMenus"));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Key releases have no effect on this sequence.
        /// </summary>
        protected override void InputManager_InputCommandUp(object sender, InputCommandEventArgs e)
        {
        }

        /// <summary>
        /// Vector input has no effect on this sequence.
        /// </summary>
        protected override void InputManager_VectorCommand(object sender, VectorCommandEventArgs e)
        {
        }

        #endregion
    }
}
