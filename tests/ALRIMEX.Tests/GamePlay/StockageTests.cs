/*
 * Drives the game's storage manager against a folder of real files. Each test points
 * XNA_STORAGE_PATH at its own folder under the fixture's save folder and uses its own player
 * index, so their per-player sub-folders never collide. Requests are queued with AddToSave and
 * AddToLoad. Attend then calls the manager's Update until the expected number of completion or
 * error events has arrived. The tests cover a full save and reload, a save that takes the place of
 * a queued load of the same file, and a container folder that cannot be created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ALRIMEX.Library.GamePlay.Storage;
using ALRIMEX.Library.GamePlay.Success;
using ALRIMEX.SteamShooter.Objets;
using ALRIMEX.Tests.Jeu;
using Microsoft.Xna.Framework;
using Xunit;
using static ALRIMEX.Tests.Libraries.IATests;

namespace ALRIMEX.Tests.GamePlay
{
    /// <summary>
    /// Saving and loading through the storage-device manager, in a folder of its own.
    /// </summary>
    [Collection("Jeu")]
    public class StockageTests
    {
        private readonly JeuFixture fixture;

        public StockageTests(JeuFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Runs the manager until the expected number of results came back on its worker threads.
        /// </summary>
        private static List<StorageEventArgs> Attend(StorageManager stockage, List<StorageEventArgs> resultats, int nombre, int secondes = 20)
        {
            // The clock bounds the wait: if a result never comes, Attend returns what did arrive
            // after the given seconds, and the caller's count assertion fails instead of the test
            // hanging.
            Stopwatch chrono = Stopwatch.StartNew();
            while (true)
            {
                // The event handlers add to this list under the same lock, and the device and
                // container steps run on the thread pool (see StorageDevice.Demarre), so the count
                // is read and the list copied and cleared as one step.
                lock (resultats)
                {
                    if (resultats.Count >= nombre || chrono.Elapsed > TimeSpan.FromSeconds(secondes))
                    {
                        // Copying and then clearing means the next call counts only results that
                        // arrive after this one.
                        List<StorageEventArgs> recus = resultats.ToList();
                        resultats.Clear();
                        return recus;
                    }
                }
                // Between checks the manager gets a 33 ms frame through Update, as it would in the
                // game.
                stockage.Update(Temps(33));
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void SauvegardeEtChargement_DeChaqueDonneeSauvable()
        {
            string dossier = Path.Combine(fixture.Sauvegardes, "Stockage");
            // The device reads this variable each time a selector is begun, so it must be set
            // before any request is made. Tests in the Jeu collection run one at a time, which
            // keeps this process-wide setting from reaching another test.
            Environment.SetEnvironmentVariable("XNA_STORAGE_PATH", dossier);
            StorageManagerStorageDevices stockage = new StorageManagerStorageDevices(fixture.Jeu, PlayerIndex.Two);
            List<StorageEventArgs> erreurs = new List<StorageEventArgs>();
            List<StorageEventArgs> resultats = new List<StorageEventArgs>();
            stockage.LoadError += (s, e) => { lock (resultats) { erreurs.Add(e); resultats.Add(e); } };
            stockage.LoadComplete += (s, e) => { lock (resultats) { resultats.Add(e); } };
            stockage.SaveComplete += (s, e) => { lock (resultats) { resultats.Add(e); } };
            stockage.SaveError += (s, e) => { lock (resultats) { resultats.Add(e); } };

            // Nothing was saved yet.
            stockage.AddToLoad(typeof(Partie));
            // With an empty folder the load ends as an error, and that result still carries the
            // requested file name.
            Assert.Equal("Partie", Assert.Single(Attend(stockage, resultats, 1)).StorageRequest.FileName);
            Assert.Single(erreurs);

            Partie partie = new Partie(Difficulte.Hard) { NiveauxCourant = 3, Pollens = 42 };
            partie.DecorsFinis.Add(2);
            ScoresNiveaux scores = new ScoresNiveaux();
            scores.AddScoreSurvival(1, Difficulte.Hard, "Player2", 17);
            ValeursSuccess valeurs = new ValeursSuccess();
            valeurs.ValeursInteger.Add("GarbageCollector", 12);
            // Four distinct files are saved, so Attend waits for four results, and each must have
            // no exception.
            foreach (object objet in new object[] { partie, new Options(0.5f, 0.25f), scores, valeurs })
            {
                stockage.AddToSave(objet);
            }
            Assert.All(Attend(stockage, resultats, 4), e => Assert.Null(e.Exception));

            foreach (Type type in new[] { typeof(Partie), typeof(Options), typeof(ScoresNiveaux), typeof(ValeursSuccess) })
            {
                stockage.AddToLoad(type);
            }
            // Results are keyed by file name, which is not always the type name: ScoresNiveaux is
            // stored as Scores and ValeursSuccess as Success. ToDictionary would throw if one file
            // came back twice.
            Dictionary<string, object> charges = Attend(stockage, resultats, 4).ToDictionary(e => e.StorageRequest.FileName, e => e.Objet);
            // This is still the single error from the first load, so every reload succeeded.
            Assert.Single(erreurs);

            Partie partieChargee = Assert.IsType<Partie>(charges["Partie"]);
            Assert.Equal(Difficulte.Hard, partieChargee.Difficulte);
            Assert.Equal(3, partieChargee.NiveauxCourant);
            Assert.Equal(42, partieChargee.Pollens);
            Assert.Equal(new[] { 2 }, partieChargee.DecorsFinis);
            // Options(0.5f, 0.25f) reads back a music volume of 0.25, so the second argument is
            // the music volume.
            Assert.Equal(0.25f, Assert.IsType<Options>(charges["Options"]).VolumeMusique);
            // The first entry of level 1's Hard survival table holds the name passed to
            // AddScoreSurvival.
            Assert.Equal("Player2", Assert.IsType<ScoresNiveaux>(charges["Scores"]).HiScoresSurvival[Difficulte.Hard][1][0].NomJoueur);
            Assert.Equal(12, Assert.IsType<ValeursSuccess>(charges["Success"]).ValeursInteger["GarbageCollector"]);
            // Scores goes to the shared AllPlayers device and Partie to PlayerIndex.Two's device,
            // which the stub names Player2 (index 1 plus one).
            Assert.True(File.Exists(Path.Combine(dossier, "AllPlayers", "MilieAndTelly", "Scores")));
            Assert.True(File.Exists(Path.Combine(dossier, "Player2", "MilieAndTelly", "Partie")));
        }

        [Fact]
        public void AddToSave_RemplaceUnChargementEnAttenteDuMemeFichier()
        {
            Environment.SetEnvironmentVariable("XNA_STORAGE_PATH", Path.Combine(fixture.Sauvegardes, "Attente"));
            StorageManagerStorageDevices stockage = new StorageManagerStorageDevices(fixture.Jeu, PlayerIndex.Three);
            List<StorageEventArgs> resultats = new List<StorageEventArgs>();
            stockage.LoadError += (s, e) => { lock (resultats) { resultats.Add(e); } };
            stockage.LoadComplete += (s, e) => { lock (resultats) { resultats.Add(e); } };
            stockage.SaveComplete += (s, e) => { lock (resultats) { resultats.Add(e); } };

            // The load is still queued when a save of the same file is added. Only one result
            // comes back, a SaveRequest, so the save took the load's place.
            stockage.AddToLoad(typeof(Options));
            stockage.AddToSave(new Options(0.1f, 0.2f));
            // A second save of the same file while the first is queued is ignored.
            stockage.AddToSave(new Options(0.9f, 0.9f));

            StorageEventArgs resultat = Assert.Single(Attend(stockage, resultats, 1));
            Assert.IsType<SaveRequest>(resultat.StorageRequest);
            // 0.2 is the first save's music volume, which shows the later 0.9 save was dropped.
            Assert.Equal(0.2f, ((Options)resultat.Objet).VolumeMusique);
            // A one-second wait that gets nothing shows that no load and no second save ran
            // afterwards.
            Assert.Empty(Attend(stockage, resultats, 1, 1));
            // Two requests of one file are one in a set too.
            Assert.Single(new HashSet<StorageRequest> { new LoadRequest(typeof(Options)), new LoadRequest(typeof(Options)) });
        }

        [Fact]
        public void ConteneurQuiNeSOuvrePas_ErreurSignaleePuisAppareilLibere()
        {
            string dossier = Path.Combine(fixture.Sauvegardes, "Erreur");
            Environment.SetEnvironmentVariable("XNA_STORAGE_PATH", dossier);
            // A file stands where the player's container folder should be.
            Directory.CreateDirectory(Path.Combine(dossier, "Player4"));
            // Directory.CreateDirectory throws when a file already has the path it must create, so
            // opening player four's MilieAndTelly container fails.
            File.WriteAllText(Path.Combine(dossier, "Player4", "MilieAndTelly"), "");
            StorageManagerStorageDevices stockage = new StorageManagerStorageDevices(fixture.Jeu, PlayerIndex.Four);
            List<StorageEventArgs> resultats = new List<StorageEventArgs>();
            stockage.LoadError += (s, e) => { lock (resultats) { resultats.Add(e); } };
            stockage.SaveComplete += (s, e) => { lock (resultats) { resultats.Add(e); } };

            stockage.AddToLoad(typeof(Partie));
            // The failed open comes back as a LoadError with its exception set.
            Assert.NotNull(Assert.Single(Attend(stockage, resultats, 1)).Exception);

            // Once the file is removed the folder can be created, and a save on the same manager
            // succeeds, so the earlier failure does not block later requests.
            File.Delete(Path.Combine(dossier, "Player4", "MilieAndTelly"));
            stockage.AddToSave(new Partie(Difficulte.Easy));
            Assert.True(Assert.Single(Attend(stockage, resultats, 1)).IsSuccessful);
        }
    }
}
