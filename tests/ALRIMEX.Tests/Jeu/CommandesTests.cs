/*
 * Drives the shared test game through its command handler, JeuTest.Commande, and checks what
 * follows: the Partie and ModeJeux objects, the component manager's active state, the
 * per-difficulty globals and the level assets loaded. The game instance is shared by the whole
 * "Jeu" collection and keeps what earlier tests left, so each test first sets the objects it reads
 * with SetObjet. Levels run frame by frame through Avance, in 33 ms steps. JeuComplet wraps the
 * parts that need trial mode off. The nested EnnemisProcessorTest exposes the protected
 * GetActionScript so that each moving-script value can be called directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.GamePlay.Success;
using ALRIMEX.Library.IA.Actions;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.SteamShooter.Objets.Ennemis;
using ALRIMEX.SteamShooter.Process;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ALRIMEX.Tests.Jeu
{
    /// <summary>
    /// The game's command handler: new and continued stories, modes, levels, and the enemies'
    /// weapons and movement scripts drawn from the enums.
    /// </summary>
    [Collection("Jeu")]
    public class CommandesTests
    {
        /// <summary>
        /// The one game held by the collection fixture; objects and state set by other tests in the
        /// collection are still there when a test starts.
        /// </summary>
        private readonly JeuTest jeu;

        public CommandesTests(JeuFixture fixture)
        {
            jeu = fixture.Jeu;
        }

        /// <summary>
        /// Gives the scripts of the enemies processor to the tests.
        /// </summary>
        private class EnnemisProcessorTest : EnnemisProcessor
        {
            public EnnemisProcessorTest(JeuTest jeu) : base(jeu) { }

            /// <summary>
            /// Passes straight through to the processor's GetActionScript with the given enemy, so
            /// the script factory can be called from outside the class.
            /// </summary>
            public ActionScript Script(TypeMovingScript type, Ennemi ennemi) { return GetActionScript(type, ennemi); }
        }

        [Fact]
        public void BeginHistoire_NouvellePartieALaDifficulteChoisieQuiGardeLaFinDeLHistoire()
        {
            // The ended flag and level 4 are preset so the asserts can show that BeginHistoire
            // resets the level to 1 but keeps the story's ended flag.
            jeu.SetObjet(new Partie { IsStoryAlreadyEnded = true, NiveauxCourant = 4 });

            // The difficulty travels as the command's float value, cast from the enum.
            jeu.Commande("BeginHistoire", (float)Difficulte.Hard);

            Partie partie = jeu.GetObjet<Partie>();
            Assert.Equal(Difficulte.Hard, partie.Difficulte);
            Assert.Equal(1, partie.NiveauxCourant);
            Assert.True(partie.IsStoryAlreadyEnded);
            Assert.Equal(TypePartie.Histoire, jeu.GetObjet<ModeJeux>().TypePartie);
            // IsNewGame and the "Story" state show that a new game goes to the story screen, where
            // ContinueHistoire goes to the map.
            Assert.True(jeu.GameComponentManager.GetComponent<StoryProcessor>().IsNewGame);
            Assert.Equal("Story", jeu.GameComponentManager.ActiveState);
        }

        [Fact]
        public void ContinueEtModes_OuvrentLaCarteALaDifficulteDuModeSeulementAvecUnePartie()
        {
            // From the main menu with no Partie set, both ContinueHistoire and BeginSurvival must
            // leave the state at MenuPrincipal.
            jeu.Commande("ShowMenus");
            jeu.SetObjet<Partie>(null);
            jeu.Commande("ContinueHistoire");
            jeu.Commande("BeginSurvival", (float)Difficulte.Hard);
            Assert.Equal("MenuPrincipal", jeu.GameComponentManager.ActiveState);

            // Once a game exists, ContinueHistoire opens the map and copies the Partie's
            // difficulty into ModeJeux.
            jeu.SetObjet(new Partie(Difficulte.Easy));
            jeu.Commande("ContinueHistoire");
            Assert.Equal("Carte", jeu.GameComponentManager.ActiveState);
            Assert.Equal(Difficulte.Easy, jeu.GetObjet<ModeJeux>().Difficulte);
            // The three globals are compared as one array, so a single assert checks the values
            // expected for Easy.
            Assert.Equal(new[] { -40, 200, 33 }, new[] { Global.CadenceTirBase, Global.VitesseBaseEnnemis, Global.VieBaseEnnemis });

            jeu.Commande("BeginTimeAttack", (float)Difficulte.Hard);
            Assert.Equal(TypePartie.TimeAttack, jeu.GetObjet<ModeJeux>().TypePartie);
            // BeginTimeAttack at Hard switches the mode and rewrites the same globals with other
            // values, so they follow the mode's difficulty and not the Partie's Easy.
            Assert.Equal(new[] { -12, 250, 65 }, new[] { Global.CadenceTirBase, Global.VitesseBaseEnnemis, Global.VieBaseEnnemis });
        }

        [Fact]
        public void StartLevelHistoire_EtatSelonLeSousNiveauEtLeDecor()
        {
            // The using block restores trial mode through Dispose even when an assert inside it
            // fails.
            using (new JeuComplet())
            {
                Partie partie = new Partie(Difficulte.Normal);
                jeu.SetObjet(partie);
                jeu.SetObjet(new ModeJeux(TypePartie.Histoire, Difficulte.Normal));

                // The command's value goes to DecorCourant. At sub-level 1 the enemy state starts
                // and the 101 level asset is loaded.
                jeu.Commande("StartLevelHistoire", 3);
                Assert.Equal(3, partie.DecorCourant);
                Assert.Equal("NiveauEnnemis", jeu.GameComponentManager.ActiveState);
                Assert.NotNull(jeu.ContentManager.Get<Niveau>(@"Niveaux\101.Elements"));

                // Sub-level 2 is the bonus level: the state is NiveauBonus, and the 102 asset
                // loads as a NiveauBonus.
                partie.SousNiveauxCourant = 2;
                jeu.Commande("StartLevelHistoire", 3);
                Assert.Equal("NiveauBonus", jeu.GameComponentManager.ActiveState);
                Assert.IsType<NiveauBonus>(jeu.ContentManager.Get<Niveau>(@"Niveaux\102.Elements"));

                // Level 6 has its own state name and a single boss wave whose one group holds one
                // boss template, MadProfessor. The end animation processor starts disabled.
                partie.NiveauxCourant = 6;
                partie.SousNiveauxCourant = 1;
                jeu.Commande("StartLevelHistoire", 6);
                Assert.Equal("NiveauEnnemis6", jeu.GameComponentManager.ActiveState);
                Assert.False(jeu.GameComponentManager.GetComponent<AnimationFinProcessor>().Enabled);
                VagueEnnemis vagueBoss = jeu.GameComponentManager.GetComponent<EnnemisProcessor>().VaguesEnnemis.Single();
                Assert.Equal("MadProfessor", vagueBoss.GroupesEnnemis.Single().TemplatesBoss.Single().Type);
            }
        }

        [Fact]
        public void StartLevelSurvivalEtTimeAttack_NiveauxDuMode_SaufEnEssaiOuToutEstNiveau1()
        {
            // Outside JeuComplet, survival level 2 still loads the 101 asset.
            jeu.SetObjet(new Partie(Difficulte.Normal));
            jeu.Commande("BeginSurvival", (float)Difficulte.Normal);
            jeu.Commande("StartLevelSurvival", 2);
            Assert.Equal("NiveauEnnemis", jeu.GameComponentManager.ActiveState);
            Assert.NotNull(jeu.ContentManager.Get<Niveau>(@"Niveaux\101.Elements"));

            using (new JeuComplet())
            {
                // With trial off, the same survival command loads the 801 asset, and time attack
                // level 5 loads 1601.
                jeu.Commande("StartLevelSurvival", 2);
                Assert.NotNull(jeu.ContentManager.Get<Niveau>(@"Niveaux\801.Elements"));
                jeu.Commande("BeginTimeAttack", (float)Difficulte.Normal);
                jeu.Commande("StartLevelTimeAttack", 5);
                Assert.Equal("NiveauEnnemis", jeu.GameComponentManager.ActiveState);
                Assert.NotNull(jeu.ContentManager.Get<Niveau>(@"Niveaux\1601.Elements"));
            }
        }

        [Fact]
        public void VagueDeMissiles_LanceUnMissileParCycle()
        {
            jeu.SetObjet(new Partie(Difficulte.Normal));
            jeu.Commande("ContinueHistoire");
            jeu.Commande("StartLevelHistoire", 1);
            EnnemisProcessor ennemis = jeu.GameComponentManager.GetComponent<EnnemisProcessor>();
            // Level 1-1: a wave of two enemies, then a wave of four missiles.
            GroupeEnnemis groupe = ennemis.VaguesEnnemis.Last().GroupesEnnemis.Single();
            // The last wave's single group is set for four cycles.
            Assert.Equal(4, groupe.NombreCycleEnnemis);

            HashSet<ObjetPercutableMissile> missiles = new HashSet<ObjetPercutableMissile>();
            // 300 frames of 33 ms is about 9.9 s. Enemies are killed each frame, and the set
            // counts each missile object once, however many frames it stays in the list.
            for (int t = 0; t < 300; t++)
            {
                ennemis.Ennemis.ForEach(e => e.Vie = 0);
                jeu.Avance(33);
                missiles.UnionWith(ennemis.Missiles);
            }
            Assert.Equal(4, missiles.Count);

            // A group with no enemy template uses a cycle for each spawn.
            GroupeEnnemisVague boss = new GroupeEnnemisVague { NombreCycleEnnemis = 2 };
            // A spawn reported with null takes one cycle, so 2 becomes 1.
            boss.EnnemiGenerated(null);
            Assert.Equal(1, boss.NombreCycleEnnemis);
        }

        [Fact]
        public void TempsDuNiveau_RepartDeZeroAChaqueNiveau()
        {
            // The success processor is a game service, so the same instance spans both level
            // starts.
            SuccessProcessor succes = jeu.GetService<SuccessProcessor>();
            jeu.SetObjet(new Partie(Difficulte.Normal));
            jeu.Commande("ContinueHistoire");
            jeu.Commande("StartLevelHistoire", 1);
            jeu.Avance(100);
            // Time spent out of the level (menus, map) is not level time.
            System.Threading.Thread.Sleep(1500);
            // MilieAddict must read 0 after the second start, so neither the first run's frames
            // nor the 1.5 s sleep carry into it.
            succes.UpdateFromValeurs(null);
            jeu.Commande("StartLevelHistoire", 1);
            jeu.Avance(100);

            Assert.Equal(0, succes.GetValeurs().ValeursTimeSpan["MilieAddict"]);
        }

        [Fact]
        public void ArmesEtScripts_AucunMembreTirableNeLeve()
        {
            jeu.SetObjet(new Partie(Difficulte.Normal));
            jeu.Commande("ContinueHistoire");
            jeu.Commande("StartLevelHistoire", 1);
            EnnemisProcessor ennemis = jeu.GameComponentManager.GetComponent<EnnemisProcessor>();
            // A separate processor over the same game, built to reach the protected script
            // factory. Weapons come from the game's own processor.
            EnnemisProcessorTest scripts = new EnnemisProcessorTest(jeu);
            Texture2DSprites droid = jeu.ContentManager.Get<Texture2DSprites>("Droid01-1");
            Texture2D barre = jeu.ContentManager.Get<Texture2D>("BarreDeVie");

            // Every weapon type at levels 0 to 6 is drawn 20 times with a random damage type. Each
            // draw must resolve to Balle or Energie.
            foreach (TypeArme type in Enum.GetValues<TypeArme>())
            {
                for (int niveau = 0; niveau <= 6; niveau++)
                {
                    for (int tirage = 0; tirage < 20; tirage++)
                    {
                        Arme arme = ennemis.GetArme(type, TypeDegat.Random, niveau);
                        Assert.Contains(arme.TypeDegat, new[] { TypeDegat.Balle, TypeDegat.Energie });
                    }
                }
            }
            // MultiFusil with Balle at level 1 emits 3 particles per generation.
            Assert.Equal(3, ennemis.GetArme(TypeArme.MultiFusil, TypeDegat.Balle, 1).ParticuleParGeneration);

            foreach (TypeMovingScript type in Enum.GetValues<TypeMovingScript>())
            {
                // The Random script type is drawn 200 times to reach its different results, while
                // fixed types need one call. Each call gets a fresh EnnemiDroid01, and the script
                // must have a current action.
                for (int tirage = 0; tirage < (type == TypeMovingScript.Random ? 200 : 1); tirage++)
                {
                    Assert.NotNull(scripts.Script(type, new EnnemiDroid01(droid, barre, 10)).CurrentAction);
                }
            }
        }
    }
}
