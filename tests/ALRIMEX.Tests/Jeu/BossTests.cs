/*
 * Plays each boss level of the story in turn on the shared game. For each one it sets a Partie
 * placed on that level, starts the level, and kills the ordinary enemies until the boss appears.
 * It then kills the boss's turrets and runs the game until the current level moves on. Each boss
 * must unlock the achievement of its own name and mark its décor as finished. After the last boss,
 * MadProfessor on décor 6, the end animation runs, and Ok leads to the main menu only once the
 * animation has played through.
 */
using System.Linq;
using ALRIMEX.Library.GamePlay.Success;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.SteamShooter.Objets.Ennemis;
using ALRIMEX.SteamShooter.Process;
using Xunit;

namespace ALRIMEX.Tests.Jeu
{
    /// <summary>
    /// The boss levels: each boss dies once its turrets are destroyed, the story moves on, and the last
    /// one ends the story with the end animation.
    /// </summary>
    [Collection("Jeu")]
    public class BossTests
    {
        private readonly JeuFixture fixture;

        public BossTests(JeuFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Boss_MeurtAvecSesTourellesPuisLHistoireSeTermineParLAnimationDeFin()
        {
            JeuTest jeu = fixture.Jeu;
            EnnemisProcessor ennemis = jeu.GameComponentManager.GetComponent<EnnemisProcessor>();
            SuccessProcessor succes = jeu.GetService<SuccessProcessor>();
            using (new JeuComplet())
            {
                foreach ((int decor, string nom) in new[] { (1, "SlidingTank"), (2, "BallTank"), (3, "ExoSkeleton"), (4, "FlyingTank"), (6, "MadProfessor") })
                {
                    // Décor 6 is level 6, sub-level 1; every other décor is its own level at
                    // sub-level 3. For example, décor 2 gives level 2, sub-level 3.
                    int niveau = decor == 6 ? 6 : decor;
                    int sousNiveau = decor == 6 ? 1 : 3;
                    Partie partie = new Partie(Difficulte.Hard) { NiveauxCourant = niveau, SousNiveauxCourant = sousNiveau };
                    jeu.SetObjet(partie);
                    jeu.Commande("ContinueHistoire");
                    jeu.Commande("StartLevelHistoire", decor);

                    // The regular waves are cleared until the boss comes.
                    EnnemiBoss boss = null;
                    // This allows at most 200 steps of 100 ms, or 20 s of game time. If no boss
                    // comes, boss stays null and the assertion below fails.
                    for (int t = 0; t < 200 && boss == null; t++)
                    {
                        ennemis.Ennemis.Where(e => !(e is EnnemiBoss)).ToList().ForEach(e => e.Vie = 0);
                        jeu.Avance(100);
                        boss = ennemis.Ennemis.OfType<EnnemiBoss>().FirstOrDefault();
                    }
                    Assert.Equal(nom, boss.Nom);

                    foreach (EnnemiTourelle tourelle in boss.GetComposants<EnnemiTourelle>().Values)
                    {
                        tourelle.Vie = 0;
                    }
                    // The boss fight counts as over when either index changes, within at most 30 s
                    // of game time.
                    for (int t = 0; t < 300 && partie.NiveauxCourant == niveau && partie.SousNiveauxCourant == sousNiveau; t++)
                    {
                        jeu.Avance(100);
                    }
                    Assert.True(succes.Success[nom].EstUnlock, nom);
                    // Décor 6 records décor 5 as finished and stays on level 6. Décor 4, by
                    // contrast, records 4 and moves on to level 5.
                    Assert.Contains(decor == 6 ? 5 : decor, partie.DecorsFinis);
                    Assert.Equal(decor == 6 ? 6 : decor + 1, partie.NiveauxCourant);
                }

                Assert.Equal("AnimationFin", jeu.GameComponentManager.ActiveState);
                Assert.True(jeu.GetObjet<Partie>().IsStoryAlreadyEnded);
                // Start or Ok only counts once the animation has played to its last step.
                fixture.Manette.Presse("Ok");
                // Pressed before the animation has finished, Ok leaves the state unchanged.
                Assert.Equal("AnimationFin", jeu.GameComponentManager.ActiveState);
                // Ok is pressed once per second of game time, for up to 120 s, until the animation
                // lets it through.
                for (int t = 0; t < 120 && jeu.GameComponentManager.ActiveState == "AnimationFin"; t++)
                {
                    jeu.Avance(1000);
                    fixture.Manette.Presse("Ok");
                }
                Assert.Equal("MenuPrincipal", jeu.GameComponentManager.ActiveState);
            }
        }
    }
}
