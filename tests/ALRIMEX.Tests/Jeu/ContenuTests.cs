/*
 * Checks the built content. Asset names are found by listing the .xnb files under Content, and
 * every level, decor, boss wave, success list and sprite sheet is then loaded through the game's
 * content manager into an "Essai" group, which a finally block unloads. A second test starts, in
 * non-trial mode, every story level and the first sub-level of each survival and time-attack
 * decor, runs each for 3 s, and checks for enemies or the bonus timer. A third test checks the
 * first decor's scrolling plan after a story start.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALRIMEX.Library.GamePlay.Content;
using ALRIMEX.Library.GamePlay.Success;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.Graphisme2D.ScrollingBackgrounds;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.SteamShooter.Process;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ALRIMEX.Tests.Jeu
{
    /// <summary>
    /// The built content: every data asset loads through the game's own content manager, and every
    /// level of every mode starts.
    /// </summary>
    [Collection("Jeu")]
    public class ContenuTests
    {
        /// <summary>
        /// The shared game from the collection fixture; its content manager holds the assets these
        /// tests load.
        /// </summary>
        private readonly JeuTest jeu;

        public ContenuTests(JeuFixture fixture)
        {
            jeu = fixture.Jeu;
        }

        /// <summary>
        /// Builds asset names the way the content manager takes them: the path relative to Content,
        /// with the four-character .xnb cut off by [..^4] and forward slashes turned into
        /// backslashes. For example, Content/Niveaux/101.Elements.xnb gives Niveaux\101.Elements.
        /// </summary>
        private static IEnumerable<string> Assets(string dossier, string motif)
        {
            return Directory.GetFiles(Path.Combine("Content", dossier), motif + ".xnb", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath("Content", f)[..^4].Replace('/', '\\'));
        }

        [Fact]
        public void ToutesLesDonnees_SeChargentAvecLeursTexturesEtLeursSprites()
        {
            ContentManager contenu = jeu.ContentManager;
            try
            {
                List<string> niveaux = Assets("Niveaux", "*.Elements").ToList();
                // 26 level files are expected, and every wave of each enemy level must be active.
                Assert.Equal(26, niveaux.Count);
                foreach (string asset in niveaux)
                {
                    Niveau niveau = contenu.Get<Niveau>("Essai", asset);
                    if (niveau is NiveauEnnemis ennemis)
                    {
                        Assert.All(ennemis.VaguesEnnemis, v => Assert.True(v.Active));
                    }
                }
                // Each of the 26 decor assets must load with a background.
                Assert.Equal(26, Assets("Niveaux", "*.Decor").Count(a => contenu.Get<Decor>("Essai", a).Background != null));
                // The boss asset numbers map in order to the boss types. Each boss asset holds one
                // group with one boss template.
                Assert.Equal(new[] { "SlidingTank", "BallTank", "ExoSkeleton", "FlyingTank", "MadProfessor" },
                    new[] { 103, 203, 303, 403, 601 }.Select(n => contenu.Get<VagueEnnemis>("Essai", $@"Niveaux\{n}.Boss").GroupesEnnemis.Single().TemplatesBoss.Single().Type));

                List<Succes> succes = contenu.Get<List<Succes>>("Essai", @"Success\Success");
                // At least 15 successes are expected, and no two may share a name.
                Assert.True(succes.Count >= 15);
                Assert.Equal(succes.Count, succes.Select(s => s.Nom).Distinct().Count());

                List<string> feuilles = Assets("", "*.t2ds").ToList();
                Assert.True(feuilles.Count > 100);
                foreach (string asset in feuilles)
                {
                    Texture2DSprites feuille = contenu.Get<Texture2DSprites>("Essai", asset);
                    // Each sheet's texture must hold at least one cell in each direction, and each
                    // sprite is keyed by its own name. The asset name is the failure message.
                    Assert.True(feuille.Texture.Width >= feuille.TaileSprite.X && feuille.Texture.Height >= feuille.TaileSprite.Y, asset);
                    Assert.All(feuille.Sprites, s => Assert.Equal(s.Key, s.Value.Nom));
                }
                // A sheet cut in cells that don't fill it holds only its whole cells.
                using (Texture2D texture = new Texture2D(jeu.GraphicsDevice, 100, 100))
                {
                    // A 100 by 100 texture cut into 30 by 30 cells has 3 whole cells per side (100
                    // / 30 = 3, 10 px left over), so 9 sprites.
                    Assert.Equal(9, new Texture2DSprites(texture, new Vector2(30, 30)).Sprites.Count);
                }
            }
            finally
            {
                // Runs even when an assert fails, so the assets loaded under Essai are released.
                contenu.Unload("Essai");
            }
        }

        [Fact]
        public void ChaqueNiveau_DemarreEtLanceSaPremiereVague()
        {
            using (new JeuComplet())
            {
                Partie partie = new Partie(Difficulte.Easy);
                jeu.SetObjet(partie);
                EnnemisProcessor ennemis = jeu.GameComponentManager.GetComponent<EnnemisProcessor>();
                NiveauProcessor niveaux = jeu.GameComponentManager.GetComponent<NiveauProcessor>();
                // The runs are story decors 1 to 5 with sub-levels 1 to 3, the single level 6,
                // then survival and time attack for decors 1 to 5 at sub-level 1: 15 + 1 + 10 = 26
                // starts.
                List<(string, int, int)> lancements = new List<(string, int, int)>();
                for (int decor = 1; decor <= 5; decor++)
                {
                    for (int sousNiveau = 1; sousNiveau <= 3; sousNiveau++)
                    {
                        lancements.Add(("StartLevelHistoire", decor, sousNiveau));
                    }
                }
                lancements.Add(("StartLevelHistoire", 6, 1));
                for (int decor = 1; decor <= 5; decor++)
                {
                    lancements.Add(("StartLevelSurvival", decor, 1));
                    lancements.Add(("StartLevelTimeAttack", decor, 1));
                }

                foreach ((string commande, int decor, int sousNiveau) in lancements)
                {
                    partie.NiveauxCourant = decor;
                    partie.SousNiveauxCourant = sousNiveau;
                    // Each run first issues its mode's opening command: ContinueHistoire for the
                    // story, otherwise the name with StartLevel replaced by Begin
                    // (StartLevelSurvival gives BeginSurvival). Easy goes with it as the value.
                    jeu.Commande(commande == "StartLevelHistoire" ? "ContinueHistoire" : commande.Replace("StartLevel", "Begin"), (float)Difficulte.Easy);
                    jeu.Commande(commande, decor);
                    // After 3 s, sub-level 2 must be in the bonus state with under 18 s left, and
                    // any other start must have at least one enemy. The command, decor and
                    // sub-level form the failure message.
                    jeu.Avance(3000);
                    if (sousNiveau == 2)
                    {
                        Assert.Equal("NiveauBonus", jeu.GameComponentManager.ActiveState);
                        Assert.True(niveaux.TempsRestant.TotalSeconds < 18, commande + decor);
                    }
                    else
                    {
                        Assert.True(ennemis.Ennemis.Count > 0, commande + decor + sousNiveau);
                    }
                }
            }
        }

        [Fact]
        public void StartLevelHistoire_LePlanDuDecorASaTextureSonFondEtDefile()
        {
            jeu.SetObjet(new Partie(Difficulte.Easy));
            jeu.Commande("ContinueHistoire");
            jeu.Commande("StartLevelHistoire", 1);
            // The decor is read from the "Niveau" group, where the level start loaded it, and has
            // exactly one scrolling plan.
            ScrollingBackground fond = jeu.ContentManager.Get<Decor>("Niveau", @"Niveaux\101.Decor").Background;
            ScrollingPlan plan = fond.Plans.Values.Single();

            // The same-instance checks show that the plan draws the texture already loaded and
            // hangs under its background.
            Assert.Same(jeu.ContentManager.Get<Microsoft.Xna.Framework.Graphics.Texture2D>(@"Images\Backgrounds\100\Bg100.t2d"), plan.Texture.Texture);
            Assert.Same(fond, ((Element2D)plan).Parent);
            // ZoneDessin and Start are read through JeuTest.Lire's reflection. Start grows over
            // 500 ms of frames, which shows the plan scrolls.
            Assert.Equal(new Rectangle(0, 0, 1280, 720), JeuTest.Lire<Rectangle>(plan, "ZoneDessin"));
            float avant = JeuTest.Lire<float>(plan, "Start");
            jeu.Avance(500);
            Assert.True(JeuTest.Lire<float>(plan, "Start") > avant);
        }
    }
}
