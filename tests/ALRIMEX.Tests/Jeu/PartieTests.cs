/*
 * Plays levels to their end with the shared game. Commence sets a Partie, continues the story and
 * starts a level, then clears the pending saves so that each test sees only the saves its own play
 * queues. DetruitJusqua kills every enemy every 100 ms until a condition holds, and Bandeau reads
 * the end banner's texture by reflection to tell victory from game over. The tests then check the
 * Partie's level, pollen and upgrades, the active state, the queued saves and the score lists,
 * using JeuComplet where trial mode must be off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.IA;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.SteamShooter.Objets.Ennemis;
using ALRIMEX.SteamShooter.Process;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ALRIMEX.Tests.Jeu
{
    /// <summary>
    /// What follows a level: winning, the bonus level's pollen, game over, the pause menu, the
    /// upgrade shop and the high scores.
    /// </summary>
    [Collection("Jeu")]
    public class PartieTests
    {
        private readonly JeuFixture fixture;
        private readonly JeuTest jeu;
        /// <summary>
        /// Processors looked up once in the constructor and used across every level a test starts.
        /// </summary>
        private readonly NiveauProcessor niveaux;
        private readonly EnnemisProcessor ennemis;
        private readonly JoueurProcessor joueur;

        public PartieTests(JeuFixture fixture)
        {
            this.fixture = fixture;
            jeu = fixture.Jeu;
            niveaux = jeu.GameComponentManager.GetComponent<NiveauProcessor>();
            ennemis = jeu.GameComponentManager.GetComponent<EnnemisProcessor>();
            joueur = jeu.GameComponentManager.GetComponent<JoueurProcessor>();
        }

        private Partie Commence(Partie partie, int decor)
        {
            jeu.SetObjet(partie);
            jeu.Commande("ContinueHistoire");
            jeu.Commande("StartLevelHistoire", decor);
            // Clearing after the start drops the saves queued by the setup, so the later Single
            // checks see only the saves from play.
            jeu.Sauvegardes.Clear();
            return partie;
        }

        /// <summary>
        /// Destroys the enemies as they come until the condition holds.
        /// </summary>
        private void DetruitJusqua(Func<bool> condition)
        {
            // Stops after 300 rounds of 100 ms, about 30 s of game time, so a condition that never
            // holds ends the loop; the test's own asserts then fail.
            for (int t = 0; t < 300 && !condition(); t++)
            {
                ennemis.Ennemis.ForEach(e => e.Vie = 0);
                jeu.Avance(100);
            }
        }

        private Texture2D Bandeau()
        {
            // ElementFin is read by reflection, and its first ElementGraphique component holds the
            // banner texture.
            return JeuTest.Lire<ElementIA>(niveaux, "ElementFin").GetFirstOrDefaultComposant<Element2DGraphique>("ElementGraphique").Texture.Texture;
        }

        [Fact]
        public void Victoire_PasseAuSousNiveauSuivantSauvePuisOkRevientALaCarte()
        {
            Partie partie = Commence(new Partie(Difficulte.Easy), 1);

            // Clearing level 1-1 moves the Partie to sub-level 2, queues the Partie save and shows
            // the LevelCompleted01 banner. Ok then goes to the map.
            DetruitJusqua(() => partie.SousNiveauxCourant != 1);

            Assert.Equal((1, 2), (partie.NiveauxCourant, partie.SousNiveauxCourant));
            Assert.Same(partie, jeu.Sauvegardes.Single(s => s.FileName == "Partie").Objet);
            Assert.Same(jeu.ContentManager.Get<Texture2D>("LevelCompleted01"), Bandeau());
            fixture.Manette.Presse("Ok");
            Assert.Equal("Carte", jeu.GameComponentManager.ActiveState);
        }

        [Fact]
        public void NiveauBonus_LePollenAttireParLArmeOuverteEstCompteEtLeNiveauFinitAuTemps()
        {
            // Starts at sub-level 2, the bonus level, with 5 pollens already owned.
            Partie partie = Commence(new Partie(Difficulte.Easy) { SousNiveauxCourant = 2, Pollens = 5 }, 1);
            ObjetsBonusProcessor bonus = jeu.GameComponentManager.GetComponent<ObjetsBonusProcessor>();
            // One second of frames lets a first pollen appear.
            jeu.Avance(1000);
            ObjetPollen pollen = bonus.Pollens.First();

            // The pollen at the gun is not caught while the gun is shut.
            pollen.SetPosition(joueur.Joueur.Arme1.Position - new Vector2(23, 24));
            jeu.Avance(100);
            Assert.Contains(pollen, bonus.Pollens);
            // Aiming right with the right stick opens the gun, and the pollen, placed again at the
            // same offset, is caught and its energy counted.
            fixture.Manette.Vise(new Vector2(1, 0));
            pollen.SetPosition(joueur.Joueur.Arme1.Position - new Vector2(23, 24));
            jeu.Avance(100);
            Assert.DoesNotContain(pollen, bonus.Pollens);
            Assert.Equal(pollen.Energie, bonus.Energie);

            // 25 s of frames runs out the bonus timer: the Partie moves to sub-level 3 and gains
            // the caught energy on top of the 5 pollens before the save.
            jeu.Avance(25000);
            Assert.Equal((1, 3), (partie.NiveauxCourant, partie.SousNiveauxCourant));
            Assert.Equal(5 + bonus.Energie, partie.Pollens);
            Assert.Same(partie, jeu.Sauvegardes.Single(s => s.FileName == "Partie").Objet);
        }

        [Fact]
        public void GameOver_OkRelanceLaMemeZoneCancelRevientALaCarte()
        {
            using (new JeuComplet())
            {
                Partie partie = Commence(new Partie(Difficulte.Easy) { NiveauxCourant = 3 }, 3);
                // Zero energy ends the level on the GameOver01 banner, and the sub-level stays at
                // 1.
                joueur.EnergieRestante = 0;
                jeu.Avance(100);
                Assert.Same(jeu.ContentManager.Get<Texture2D>("GameOver01"), Bandeau());
                Assert.Equal(1, partie.SousNiveauxCourant);

                // Ok restarts decor 3 with energy refilled. A second game over followed by Cancel
                // returns to the map.
                fixture.Manette.Presse("Ok");
                Assert.Equal(("StartLevelHistoire", 3f), (jeu.Commandes.Last().Command, jeu.Commandes.Last().Value));
                Assert.Equal("NiveauEnnemis", jeu.GameComponentManager.ActiveState);
                Assert.True(joueur.EnergieRestante > 0);

                joueur.EnergieRestante = 0;
                jeu.Avance(100);
                fixture.Manette.Presse("Cancel");
                Assert.Equal("Carte", jeu.GameComponentManager.ActiveState);
            }
        }

        [Fact]
        public void Bouclier_PleinEstOpaque()
        {
            Commence(new Partie(Difficulte.Easy), 1);
            jeu.Avance(100);
            Assert.Equal(joueur.Joueur.BouclierBalle.EnergyMax, joueur.Joueur.BouclierBalle.EnergyLeft);
            // A full shield is drawn with alpha 255.
            Assert.Equal(255, joueur.Joueur.BouclierBalle.ElementGraphique.Couleur.A);
        }

        [Fact]
        public void Pause_ArreteToutContinuerRepartQuitterRevientALaCarteEtCompteLesEnnemisEnSurvie()
        {
            Commence(new Partie(Difficulte.Easy), 1);
            // 3 s of frames lets at least one enemy appear, so its position can be watched.
            jeu.Avance(3000);
            Ennemi ennemi = ennemis.Ennemis.First();
            Vector2 position = ennemi.Position;

            fixture.Manette.Presse("Start");
            // While paused, the component manager is off and the enemy does not move.
            jeu.Avance(500);
            Assert.False(jeu.GameComponentManager.Enabled);
            Assert.Equal(position, ennemi.Position);
            // The time spent paused is not level time.
            System.Threading.Thread.Sleep(2000);
            fixture.Manette.Presse("Ok");
            jeu.Avance(500);
            Assert.True(jeu.GameComponentManager.Enabled);
            Assert.NotEqual(position, ennemi.Position);
            Assert.True(JeuTest.Lire<TimeSpan>(niveaux, "TempsNiveau") < TimeSpan.FromSeconds(2));

            // From the pause menu, one step up then Ok quits to the map and turns the components
            // back on.
            fixture.Manette.Presse("Start");
            fixture.Manette.Presse("UpDownMenu", -1);
            fixture.Manette.Presse("Ok");
            Assert.Equal("Carte", jeu.GameComponentManager.ActiveState);
            Assert.True(jeu.GameComponentManager.Enabled);

            // In survival, quitting records the kills.
            ScoresNiveaux scores = new ScoresNiveaux();
            jeu.SetObjet(scores);
            jeu.Commande("BeginSurvival", (float)Difficulte.Hard);
            jeu.Commande("StartLevelSurvival", 1);
            jeu.Avance(3000);
            // The enemies present after 3 s are counted and all killed, and quitting must record
            // that count as the survival score for decor 1 at Hard.
            int tues = ennemis.Ennemis.Count;
            ennemis.Ennemis.ForEach(e => e.Vie = 0);
            jeu.Avance(100);
            fixture.Manette.Presse("Start");
            fixture.Manette.Presse("UpDownMenu", -1);
            fixture.Manette.Presse("Ok");
            Assert.Equal("Carte", jeu.GameComponentManager.ActiveState);
            Assert.Equal(tues, ((ScoreInt)scores.GetScores(1, new ModeJeux(TypePartie.Survival, Difficulte.Hard)).Single()).Valeur);
        }

        [Fact]
        public void Boutique_AchatSelonLePollenJusquAuNiveau5ReventeDeLaVisiteOkSauveCancelAnnule()
        {
            // Starts with 300 pollens and energy at level 4.
            Partie partie = new Partie(Difficulte.Easy) { Pollens = 300, NiveauEnergie = 4 };
            jeu.SetObjet(partie);
            jeu.Commande("ContinueHistoire");
            jeu.Sauvegardes.Clear();

            // Energy (the last entry) 4 to 5 for 98, then no further; shields 0 to 2 for 80 and 88,
            // then not for 96 with 34 left.
            fixture.Manette.Presse("Y");
            fixture.Manette.Presse("UpDownMenu", -1);
            fixture.Manette.Presse("LeftRightMenu");
            fixture.Manette.Presse("LeftRightMenu");
            fixture.Manette.Presse("UpDownMenu", -1);
            // Trace: 300 - 98 = 202 after the energy step, and the second energy step is refused
            // at level 5. Shields then go 202 - 80 = 122, then 122 - 88 = 34, and the third step,
            // at 96, is refused.
            fixture.Manette.Presse("LeftRightMenu", 1, 3);
            fixture.Manette.Presse("Ok");
            Assert.Equal("Carte", jeu.GameComponentManager.ActiveState);
            Assert.Equal((5, 2, 34), (partie.NiveauEnergie, partie.NiveauBoucliers, partie.Pollens));
            Assert.Same(partie, jeu.Sauvegardes.Single(s => s.FileName == "Partie").Objet);

            // Only what this visit bought sells back, and Cancel keeps nothing.
            partie.Pollens = 200;
            jeu.Sauvegardes.Clear();
            fixture.Manette.Presse("Y");
            fixture.Manette.Presse("LeftRightMenu");
            Assert.Equal(104, JeuTest.Lire<int>(jeu.GameComponentManager.GetComponent<UpgradeProcessor>(), "PollenDispo"));
            fixture.Manette.Presse("LeftRightMenu", -1);
            fixture.Manette.Presse("LeftRightMenu", -1);
            Assert.Equal(200, JeuTest.Lire<int>(jeu.GameComponentManager.GetComponent<UpgradeProcessor>(), "PollenDispo"));
            fixture.Manette.Presse("LeftRightMenu");
            // Cancel after buying again leaves the Partie as it was and queues no save.
            fixture.Manette.Presse("Cancel");
            Assert.Equal("Carte", jeu.GameComponentManager.ActiveState);
            Assert.Equal((5, 2, 200), (partie.NiveauEnergie, partie.NiveauBoucliers, partie.Pollens));
            Assert.Empty(jeu.Sauvegardes);
        }

        [Fact]
        public void Scores_TimeAttackGagneEtSurvieMorteSontRangesDuMeilleurAuMoinsBon()
        {
            using (new JeuComplet())
            {
                // The signed-in gamer's tag is the name expected on the scores the game adds.
                string joueurCourant = Gamer.SignedInGamers[PlayerIndex.One].Gamertag;
                ScoresNiveaux scores = new ScoresNiveaux();
                // A ten-hour time ranks below any real clear, and survival scores of 1000 and 0
                // kills bracket the player's count.
                scores.AddScoreTimeAttack(2, Difficulte.Hard, "Lent", TimeSpan.FromHours(10));
                scores.AddScoreSurvival(2, Difficulte.Hard, "Fort", 1000);
                scores.AddScoreSurvival(2, Difficulte.Hard, "Faible", 0);
                jeu.SetObjet(new Partie(Difficulte.Easy));
                jeu.SetObjet(scores);
                jeu.Sauvegardes.Clear();

                jeu.Commande("BeginTimeAttack", (float)Difficulte.Hard);
                jeu.Commande("StartLevelTimeAttack", 2);
                List<Score> temps = null;
                // Loops until a second time-attack score exists, the player's own, once the level
                // is won. The assignment inside the lambda keeps the list for the assert.
                DetruitJusqua(() => (temps = scores.GetScores(2, new ModeJeux(TypePartie.TimeAttack, Difficulte.Hard))).Count > 1);
                Assert.Equal(new[] { joueurCourant, "Lent" }, temps.Select(s => ((ScoreTimeSpan)s).NomJoueur));

                jeu.Commande("BeginSurvival", (float)Difficulte.Hard);
                jeu.Commande("StartLevelSurvival", 2);
                jeu.Avance(3000);
                ennemis.Ennemis.ForEach(e => e.Vie = 0);
                jeu.Avance(100);
                // Killing every enemy and then dying ends survival: the player's count ranks
                // between 1000 and 0, and the Scores save is queued.
                joueur.EnergieRestante = 0;
                jeu.Avance(100);
                List<Score> survie = scores.GetScores(2, new ModeJeux(TypePartie.Survival, Difficulte.Hard));
                Assert.Equal(new[] { "Fort", joueurCourant, "Faible" }, survie.Select(s => ((ScoreInt)s).NomJoueur));
                Assert.Same(scores, jeu.Sauvegardes.Single(s => s.FileName == "Scores").Objet);
            }
        }
    }
}
