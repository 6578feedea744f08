using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.GamePlay.Content;
using ALRIMEX.Library.GamePlay.Notifications;
using ALRIMEX.Library.GamePlay.Success;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.SteamShooter.Process;
using ALRIMEX.Tests.Jeu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ALRIMEX.Tests.GamePlay
{
    /// <summary>
    /// Content loading, component states, achievements and notifications, through the game's own managers.
    /// </summary>
    [Collection("Jeu")]
    public class GamePlayTests
    {
        private readonly JeuFixture fixture;

        public GamePlayTests(JeuFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ContentManager_FeuilleDeSpritesAvecSaTextureEtSesNomsPuisRechercheParNom()
        {
            var contenu = fixture.Jeu.ContentManager;
            try
            {
                Texture2DSprites feuille = contenu.Get<Texture2DSprites>("Essai", @"Images\Carte\Label01.t2ds");

                Assert.NotNull(feuille.Texture);
                Assert.Equal(new[] { "Grotte", "Tuyau", "Temple", "Hangar", "Base" }, feuille.Sprites.Keys);
                Assert.All(feuille.Sprites, s => Assert.Equal(s.Key, s.Value.Nom));
                // The sheet's texture is registered in the same loader under its own name.
                Assert.Same(feuille.Texture, contenu.Get<Texture2D>("Essai", @"Images\Carte\Label01"));
                Assert.Equal(12, contenu.GetDirectory<Texture2D>("Essai", @"Images\Story", "*.t2d").Count);
                // A loader that the manager did not create reads the folder too, and keeps no library.
                Assert.Equal(12, contenu.GetDirectory<Texture2D>(new ContentLoader(fixture.Jeu.Services), @"Images\Story", new[] { "*.t2d" }).Count);
                // An element named apart from its asset is found by that name, whatever its case.
                Assert.True(new ContentElement<int>(@"Dossier\Fichier", "Essai", 1).IsNameEquals("Essai"));

                // The same name in two libraries can't be looked up by name alone.
                contenu.Get<Texture2DSprites>("Essai2", @"Images\Carte\Label01.t2ds");
                Assert.Throws<Exception>(() => contenu.Get<Texture2DSprites>("Label01"));
                Assert.Throws<Exception>(() => contenu.Get<Texture2D>("Inconnue"));
            }
            finally
            {
                contenu.Unload("Essai");
                contenu.Unload("Essai2");
            }
        }

        [Fact]
        public void GameComponentManager_EtatsEtCommandesRelayeesJusquAuJeu()
        {
            JeuTest jeu = fixture.Jeu;
            jeu.Commande("BeginHistoire", 0);
            Assert.Equal("Story", jeu.GameComponentManager.ActiveState);
            Assert.IsType<StoryProcessor>(Assert.Single(jeu.GameComponentManager.GetActiveDrawableComponents()));

            // The page turns, then Cancel makes the story processor send ShowCarte to the game.
            jeu.Avance(600);
            fixture.Manette.Presse("Cancel");

            Assert.Equal("Carte", jeu.GameComponentManager.ActiveState);
            Assert.True(jeu.GameComponentManager.GetComponent<CarteProcessor>().Enabled);
            Assert.False(jeu.GameComponentManager.GetComponent<StoryProcessor>().Enabled);
        }

        [Fact]
        public void Succes_SeDebloqueAuSeuilEtSaNotificationDescendPuisRemonte()
        {
            JeuTest jeu = fixture.Jeu;
            SuccessProcessor succes = jeu.GetService<SuccessProcessor>();
            succes.UpdateFromValeurs(null);
            // Notifications already queued by other tests run out first.
            jeu.Avance(10000);
            List<string> debloques = new List<string>();
            List<Notification> debuts = new List<Notification>();
            List<Notification> fins = new List<Notification>();
            succes.SuccesUnlocked += (s, e) => debloques.Add(e.Succes.Nom);
            jeu.NotificationManager.Start += (s, e) => debuts.Add(e.Notification);
            jeu.NotificationManager.End += (s, e) => fins.Add(e.Notification);

            succes.UpdateSuccessInteger("GarbageCollector", 99);
            Assert.Empty(debloques);
            succes.UpdateSuccessInteger("GarbageCollector", 1);
            succes.UpdateSuccessInteger("GarbageCollector", 1);
            Assert.Equal(new[] { "GarbageCollector" }, debloques);
            Assert.Equal(100, succes.GetValeurs().ValeursInteger["GarbageCollector"]);

            jeu.Avance(1500);
            Notification notification = Assert.Single(debuts);
            // It came down by the background's height (within a frame), from above the screen to its top.
            Assert.InRange(notification.Position.Y, 0, 6);
            Assert.Empty(fins);
            jeu.Avance(3000);
            Assert.Same(notification, Assert.Single(fins));

            succes.UpdateFromValeurs(null);
            Assert.Equal(0, succes.GetValeurs().ValeursInteger["GarbageCollector"]);

            // Two notifications, without a background, queued at one position: each one ends.
            fins.Clear();
            Notification premiere = new Notification(TimeSpan.FromMilliseconds(100), new Vector2(0, 1), 1000, Vector2.Zero, null, null);
            Notification seconde = new Notification(TimeSpan.FromMilliseconds(100), new Vector2(0, 1), 1000, Vector2.Zero, null, null);
            jeu.NotificationManager.AddNotification("Essai", premiere);
            jeu.NotificationManager.AddNotification("Essai", seconde);
            jeu.Avance(2000);
            Assert.Equal(new[] { premiere, seconde }, fins);
        }
    }
}
