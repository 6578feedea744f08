/*
 * xUnit checks of the IA library covering action scripts and triggers, circle collisions and a
 * particle generator. They also cover moving actions that steer an element toward a position, a
 * parent offset, a target or a direction, or away from a pursuer. Each test advances its objects
 * with Temps, which Graphisme2DTests and InputTests also import with using static. Movement tests
 * pair SetPotentielMouvement with enough 100 ms updates for the element to reach and hold its
 * goal, then check the result within a tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.Library.IA.Collisions;
using ALRIMEX.Library.IA.GenerateursParticules;
using ALRIMEX.Library.IA.Triggers;
using Microsoft.Xna.Framework;
using Xunit;

namespace ALRIMEX.Tests.Libraries
{
    /// <summary>
    /// Actions, triggers, moving actions, collisions and the particle generator of the IA library.
    /// </summary>
    public class IATests
    {
        /// <summary>
        /// Only ElapsedGameTime carries the value; TotalGameTime is zero on every call.
        /// </summary>
        public static GameTime Temps(double millisecondes)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(millisecondes));
        }

        [Fact]
        public void ActionScript_EnchaineSesActionsPuisRecommence()
        {
            var executees = new List<string>();
            var a = new EventAction("A", new TriggerDuree(TimeSpan.FromMilliseconds(100)));
            var b = new EventAction("B", new TriggerDuree(TimeSpan.FromMilliseconds(100)));
            a.Triggered += (s, e) => executees.Add(e.Name);
            b.Triggered += (s, e) => executees.Add(e.Name);
            // Five 60 ms frames cover 300 ms against two 100 ms durations, and the script runs A,
            // then B, then starts again with A.
            var script = new ActionScript(a, b);

            for (int i = 0; i < 5; i++)
            {
                script.Update(Temps(60));
            }

            Assert.Equal(new[] { "A", "B", "A" }, executees);
            // CurrentAction reads the class name EventAction, not the A or B event names.
            Assert.Equal("EventAction", script.CurrentAction);
        }

        [Fact]
        public void Triggers_CompteARebourManuelEtNegation()
        {
            var compteARebour = new TriggerCompteARebour(TimeSpan.FromMilliseconds(100));
            Assert.False(compteARebour.IsTriggered);
            // 60 ms falls short of 100 and 120 ms passes it, so the countdown turns on at the
            // second update; Reinitialise turns it off again.
            compteARebour.Update(Temps(60));
            Assert.False(compteARebour.IsTriggered);
            compteARebour.Update(Temps(60));
            Assert.True(compteARebour.IsTriggered);
            compteARebour.Reinitialise();
            Assert.False(compteARebour.IsTriggered);

            // A manual trigger is consumed by the read that sees it.
            var manuel = new TriggerManuel();
            manuel.Declenche();
            Assert.True(manuel.IsTriggered);
            Assert.False(manuel.IsTriggered);

            var element = new ElementPhysique();
            // TriggerLimiteX is on while the element's X lies between 0 and 100: true at the
            // origin, false at 150, where its negation is true.
            var limite = new TriggerLimiteX(element, 0, 100);
            Assert.True(limite.IsTriggered);
            element.SetPosition(new Vector2(150, 0));
            Assert.False(limite.IsTriggered);
            Assert.True(new TriggerNegation(limite).IsTriggered);

            // Delays that are a whole number of frames still run out.
            var exact = new TriggerCompteARebour(TimeSpan.FromMilliseconds(100));
            var duree = new TriggerDuree(TimeSpan.FromMilliseconds(100));
            // Five 20 ms frames reach 100 ms exactly and the sixth passes it. The countdown is
            // then on, while TriggerDuree, which holds only within its span, is off.
            for (int i = 0; i < 6; i++)
            {
                exact.Update(Temps(20));
                duree.Update(Temps(20));
            }
            Assert.True(exact.IsTriggered);
            Assert.False(duree.IsTriggered);

            // A negation of nothing is always on, and updates as well.
            var rien = new TriggerNegation(null);
            rien.Update(Temps(20));
            rien.Reinitialise();
            Assert.True(rien.IsTriggered);

            // Facing a target means within 5 degrees of it, on either side.
            var cible = new Element2D(new Vector2(0, -10), 0);
            // The new element faces along positive X. A target at (0,-10) is 90 degrees off, while
            // one moved to (10,0) lies straight ahead.
            var face = new TriggerPositionElement(new ElementPhysique(), 50, true, new List<Element2D> { cible });
            Assert.False(face.IsTriggered);
            cible.SetPosition(new Vector2(10, 0));
            Assert.True(face.IsTriggered);
        }

        [Fact]
        public void Actions_ChangerDeParentFuirSuivreSonParentEtUneCible()
        {
            var parent = new ElementIA();
            parent.SetPosition(new Vector2(100, 0));
            var enfant = new ElementIA();
            parent.AddOrUpdateComposant("Enfant", enfant);
            // Changing to a null parent detaches the child and keeps its world position, the
            // parent's (100,0).
            var changement = new ChangeParentAction(enfant, null, new TriggerManuel());
            changement.Execute(Temps(20));
            Assert.Null(enfant.Parent);
            Assert.Equal(new Vector2(100, 0), enfant.Position);

            // Fleeing a pursuer that comes straight on leads away from it.
            var fuyard = new ElementIA();
            fuyard.SetPotentielMouvement(100);
            // The pursuer at (10,10) heads along (-1,-1), straight at the fleeing element at the
            // origin. After one 100 ms update the fleeing element has negative X and negative Y.
            var poursuivant = new Element2D(new Vector2(10, 10), 0) { Direction = new Vector2(-1, -1) };
            fuyard.Actions.Add("Fuite", new MovingActionFuiteElement(poursuivant, null, fuyard.MovingBehavior, null));
            fuyard.Update(Temps(100));
            Assert.True(fuyard.Position.X < 0 && fuyard.Position.Y < 0);

            // Following the parent at an offset, until close to it.
            var suiveur = new ElementIA();
            suiveur.SetPotentielMouvement(100);
            // Only the parent is updated in the loop, yet the follower moves, so children are
            // updated through their parent.
            parent.AddOrUpdateComposant("Suiveur", suiveur);
            // The goal is the parent's (100,0) plus (50,0), so X must settle within 5 of 150; ten
            // 100 ms frames at potential 100 give enough travel.
            suiveur.Actions.Add("Suit", new MovingActionPositionParent(new Vector2(50, 0), false, 5f, suiveur.MovingBehavior, null));
            for (int i = 0; i < 10; i++)
            {
                parent.Update(Temps(100));
            }
            Assert.InRange(suiveur.Position.X, 145, 155);

            // Following a target stops at the auto-stop distance.
            var chasseur = new ElementIA();
            chasseur.SetPotentielMouvement(100);
            // With the target at (100,0) and an auto-stop of 20, the chaser halts about 20 short,
            // near X = 80, hence the 75..85 range.
            chasseur.Actions.Add("Chasse", new MovingActionPositionElement(new Element2D(new Vector2(100, 0), 0), false, 20f, chasseur.MovingBehavior, null));
            for (int i = 0; i < 20; i++)
            {
                chasseur.Update(Temps(100));
            }
            Assert.InRange(chasseur.Position.X, 75, 85);
        }

        [Fact]
        public void MovingActionPosition_AmeneLElementPuisSArrete()
        {
            var element = new ElementIA();
            element.SetPotentielMouvement(100);
            // With target (100,0) and tolerance 5, two seconds at potential 100 cover the
            // distance. The element stops within 95..105 on the X axis, and IsInAction is false
            // once it arrives.
            element.Actions.Add("Aller", new MovingActionPosition(new Vector2(100, 0), false, 5, element.MovingBehavior, null));

            for (int i = 0; i < 20; i++)
            {
                element.Update(Temps(100));
            }

            Assert.InRange(element.Position.X, 95, 105);
            Assert.Equal(0, element.Position.Y, 3);
            Assert.False(element.IsInAction);
        }

        [Fact]
        public void MovingActionDirection_TourneAuPlusCourtSelonLaVitesseAngulaire()
        {
            var element = new ElementIA();
            element.Direction = new Vector2(1, 0);
            // Speed 10 and angular speed 90 give 45 degrees of turn in 500 ms. Going from (1,0)
            // toward (0,-1), at -90 degrees, the shorter way is negative, so the angle ends at
            // -45, while Vitesse stays 10.
            element.SetPotentielMouvement(null, 10, 90);
            element.Actions.Add("Monter", new MovingActionDirection(new Vector2(0, -1), element.MovingBehavior, null));

            element.Update(Temps(500));

            Assert.Equal(-45, element.Angle, 1);
            Assert.Equal(10, element.Vitesse);
        }

        [Fact]
        public void Collisions_CerclesSeulementEntreFormesSupportees()
        {
            var a = new ElementPhysique();
            a.AddOrUpdateCollisionShape("Corps", new CollisionCircle(Vector2.Zero, 10, true));
            var b = new ElementPhysique();
            b.AddOrUpdateCollisionShape("Default", new CollisionCircle(Vector2.Zero, 10, true));

            // Both shapes are radius-10 circles. Centres 15 apart overlap (15 < 20), and
            // GetCollisions returns the names of a's touching shapes; at 20 apart there is no
            // collision.
            b.SetPosition(new Vector2(15, 0));
            Assert.Equal(new[] { "Corps" }, a.GetCollisions(b));
            b.SetPosition(new Vector2(20, 0));
            Assert.False(a.IsInCollision(b));
            var touche = new ElementPhysique();
            touche.AddOrUpdateCollisionShape("Default", new CollisionCircle(Vector2.Zero, 10, true));
            // The list overload returns one result per element: b at 20 is clear, and touche at
            // the origin overlaps a.
            Dictionary<ElementPhysique, bool> resultats = a.IsInCollision(new List<ElementPhysique> { b, touche });
            Assert.False(resultats[b]);
            Assert.True(resultats[touche]);

            var carre = new ElementPhysique();
            carre.AddOrUpdateCollisionShape("Default", new CollisionSquare(Vector2.Zero, 10));
            // A square shape makes the collision check throw NotSupportedException.
            Assert.Throws<NotSupportedException>(() => a.GetCollisions(carre));
        }

        [Fact]
        public void GenerateurParticules_EmetSurTousSesTriggersPuisRetireParDistance()
        {
            // The arguments 90 and 3 give three particles spread across 90 degrees, at -45, 0 and
            // 45.
            var generateur = new GenerateurParticules(90, 3);
            var manuel = new TriggerManuel();
            generateur.Triggers.Add("Manuel", manuel);
            var texture = new Texture2DSprites(null, new Vector2(8, 8), new Sprite("Default"));
            generateur.InitialiseParticules(new List<Texture2DSprites> { texture }, null, new ProprietesParticuleBasic(50, null), new PotentielMouvement(100), 0.01f);
            int creees = 0;
            generateur.ParticulesCreated += (s, e) => creees += e.Particules.Count;

            // Its only trigger has not fired, so this update emits nothing.
            generateur.Update(Temps(100));
            Assert.Empty(generateur.Particules);

            // Firing the manual trigger emits the three particles on the next update.
            manuel.Declenche();
            generateur.Update(Temps(100));
            Assert.Equal(3, creees);
            Assert.Equal(new[] { -45f, 0f, 45f }, generateur.Particules.Select(p => (float)Math.Round(p.Angle)));

            // Eight more 100 ms frames at potential 100 take the particles far enough to be
            // removed by distance, leaving none.
            for (int i = 0; i < 8; i++)
            {
                generateur.Update(Temps(100));
            }
            Assert.Empty(generateur.Particules);
        }
    }
}
