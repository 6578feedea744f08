/*
 * Drives the intro, main-menu and options screens with the fixture's test pad, where each press is
 * one frame down and one frame up. The checks look at the active state, at the commands recorded
 * in jeu.Commandes and at the saves queued in jeu.Sauvegardes. Each test sets its starting point
 * with commands or SetState, because the game is shared with the other test classes. JeuComplet
 * turns trial mode off where a menu depends on it.
 */
using System.Linq;
using ALRIMEX.Library.GamePlay.Storage;
using ALRIMEX.Library.Graphisme2D.Elements;
using ALRIMEX.Library.Graphisme2D.Menus;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.SteamShooter.Process;
using Microsoft.Xna.Framework;
using Xunit;

namespace ALRIMEX.Tests.Jeu
{
    /// <summary>
    /// The screens before a level: the intro and its title, the main menu pages and the options.
    /// </summary>
    [Collection("Jeu")]
    public class EcransTests
    {
        /// <summary>
        /// Kept for its test pad, Manette.
        /// </summary>
        private readonly JeuFixture fixture;
        private readonly JeuTest jeu;

        public EcransTests(JeuFixture fixture)
        {
            this.fixture = fixture;
            jeu = fixture.Jeu;
        }

        [Fact]
        public void Intro_UnBoutonApresLeLogoInitialiseLeJoueurEtOuvreLesMenus()
        {
            // As at the start: no player's storage yet, and every pad listens.
            jeu.Services.RemoveService(typeof(StorageManager));
            jeu.InputManagers.ForEach(i => i.IsActive = true);
            jeu.GameComponentManager.SetState("Intro");

            // A press before the logo has run leaves the intro in place and creates no storage.
            fixture.Manette.Presse("Ok");
            Assert.Equal("Intro", jeu.GameComponentManager.ActiveState);
            Assert.Null(jeu.StorageManager);

            // After 10 s of frames the press is taken: the menus open, storage exists, pad one
            // becomes the player, and only that pad's input manager stays active.
            jeu.Avance(10000);
            fixture.Manette.Presse("Ok");

            Assert.Equal("MenuPrincipal", jeu.GameComponentManager.ActiveState);
            Assert.NotNull(jeu.StorageManager);
            Assert.Equal(PlayerIndex.One, Global.PlayerIndex);
            Assert.All(jeu.InputManagers, i => Assert.Equal(i.PlayerIndex == PlayerIndex.One, i.IsActive));
        }

        [Fact]
        public void Menus_HistoireDifficulteContinuerEtPageDEssai()
        {
            MenusProcessor menus = jeu.GameComponentManager.GetComponent<MenusProcessor>();
            Partie partie = new Partie(Difficulte.Easy);
            partie.DecorsFinis.Add(1);
            jeu.SetObjet(partie);
            jeu.Commande("ShowMenus");
            jeu.Avance(33);
            // Extras: never in trial, even after a finished area.
            ElementMenu extras = menus.MenuPrincipal.GetElementAt(new Point(0, 1));
            Assert.False(extras.IsEnabled);
            // The enabled state is refreshed by frames: one frame with trial off enables Extras,
            // and the next frame after the block runs under trial again.
            using (new JeuComplet())
            {
                jeu.Avance(33);
                Assert.True(extras.IsEnabled);
            }
            jeu.Avance(33);

            // Story opens on Continue when there is a game.
            fixture.Manette.Presse("UpDownMenu", -1, 6);
            fixture.Manette.Presse("Ok");
            Assert.Equal("Continue", menus.MenuStory.SelectedElement.Command);
            fixture.Manette.Presse("Ok");
            // ShowCarte commands are skipped when looking for the last command.
            Assert.Equal("ContinueHistoire", jeu.Commandes.Last(c => c.Command != "ShowCarte").Command);
            Assert.Equal("Carte", jeu.GameComponentManager.ActiveState);

            // Without a game, Continue is disabled: New game, then a difficulty.
            jeu.SetObjet<Partie>(null);
            jeu.Commande("ShowMenus");
            jeu.Avance(33);
            fixture.Manette.Presse("Ok");
            // Continue, at row 1, is disabled, so the page opens on NewGame.
            Assert.False(menus.MenuStory.GetElementAt(new Point(0, 1)).IsEnabled);
            Assert.Equal("NewGame", menus.MenuStory.SelectedElement.Command);
            fixture.Manette.Presse("Ok");
            // Ok on NewGame, one step down, then Ok sends BeginHistoire with 1, which is Normal.
            fixture.Manette.Presse("UpDownMenu");
            fixture.Manette.Presse("Ok");
            Assert.Equal(("BeginHistoire", 1f), (jeu.Commandes.Last().Command, jeu.Commandes.Last().Value));
            Assert.Equal(Difficulte.Normal, jeu.GetObjet<Partie>().Difficulte);
            Assert.Equal("Story", jeu.GameComponentManager.ActiveState);

            // In trial, Quit opens the trial page, whose Ok quits.
            jeu.Commande("ShowMenus");
            // Six down presses reach Quit. In trial, the first Ok opens the trial page and records
            // no Quit, and the second Ok records it; JeuTest only records Quit, so the game keeps
            // running.
            fixture.Manette.Presse("UpDownMenu", 1, 6);
            fixture.Manette.Presse("Ok");
            Assert.NotEqual("Quit", jeu.Commandes.Last().Command);
            fixture.Manette.Presse("Ok");
            Assert.Equal("Quit", jeu.Commandes.Last().Command);
        }

        [Fact]
        public void Options_DuMenuEtDeLaPause_ReglentParDixiemesEntreZeroEtUnPuisSauvent()
        {
            // Music up past the top then one step down, effects down past the bottom, then Cancel.
            Options Regle(string etat)
            {
                // Clears the pending saves, so the Options save found afterwards comes from this
                // adjustment. From 0.5, eleven steps of a tenth clamp at 1 and one step back gives
                // 0.9; effects, from 0.5, clamp at 0.
                jeu.Sauvegardes.Clear();
                fixture.Manette.Presse("LeftRightMenu", 1, 11);
                fixture.Manette.Presse("LeftRightMenu", -1);
                fixture.Manette.Presse("UpDownMenu");
                fixture.Manette.Presse("LeftRightMenu", -1, 11);
                fixture.Manette.Presse("Cancel");
                Assert.Equal(etat, jeu.GameComponentManager.ActiveState);
                return (Options)jeu.Sauvegardes.Single(s => s.FileName == "Options").Objet;
            }

            jeu.SetObjet(new Options(0.5f, 0.5f));
            jeu.Commande("ShowMenus");
            // Six up, then three down, reach Options in the main menu.
            fixture.Manette.Presse("UpDownMenu", -1, 6);
            fixture.Manette.Presse("UpDownMenu", 1, 3);
            fixture.Manette.Presse("Ok");
            // The music slider is selected first, and its cursor is the active one.
            Element2D menuOptions = JeuTest.Lire<Element2D>(jeu.GameComponentManager.GetComponent<MenusProcessor>(), "MenuOptions");
            // 53 is the offset of the active element from the options menu's top.
            Assert.Equal(53, JeuTest.Lire<Element2D>(menuOptions, "ElementActif").Position.Y - menuOptions.Position.Y);
            Options options = Regle("MenuPrincipal");
            // The saved object is the game's own Options instance.
            Assert.Same(jeu.GetObjet<Options>(), options);
            // A precision of 4 digits absorbs float rounding from repeated tenth steps.
            Assert.Equal(0.9f, options.VolumeMusique, 4);
            Assert.Equal(0f, options.VolumeEffets);

            jeu.SetObjet(new Partie(Difficulte.Easy));
            jeu.Commande("ContinueHistoire");
            jeu.Commande("StartLevelHistoire", 1);
            // Start pauses the level. One step down and Ok open the options from the pause menu,
            // and Cancel returns to the level's state.
            fixture.Manette.Presse("Start");
            fixture.Manette.Presse("UpDownMenu");
            fixture.Manette.Presse("Ok");
            options = Regle("NiveauEnnemis");
            Assert.Equal(0.9f, options.VolumeMusique, 4);
            Assert.Equal(0f, options.VolumeEffets);
            // Start again leaves the pause, and the component manager runs again.
            fixture.Manette.Presse("Start");
            Assert.True(jeu.GameComponentManager.Enabled);
        }
    }
}
