using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.Input;
using ALRIMEX.SteamShooter.Game;
using Microsoft.Xna.Framework;
using Xunit;
using static ALRIMEX.Tests.Libraries.IATests;

// One game at a time: the tests that start it share it and run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALRIMEX.Tests.Jeu
{
    /// <summary>
    /// A command whose value the test sets, as a pad would.
    /// </summary>
    public class CommandeTest : InputCommand
    {
        public float Valeur { get; set; }

        public CommandeTest(string command) : this(command, TimeSpan.Zero) { }

        public CommandeTest(string command, TimeSpan delaiRepetition) : base(command, delaiRepetition) { }

        public override float GetValue(PlayerIndex? playerIndex) { return Valeur; }
    }

    /// <summary>
    /// The player's pad in the tests: presses one command for one frame.
    /// </summary>
    public class ManetteTest : InputManager
    {
        public ManetteTest() : base(Microsoft.Xna.Framework.PlayerIndex.One, 0.35f) { }

        public void Presse(string commande, float valeur = 1, int fois = 1)
        {
            for (int i = 0; i < fois; i++)
            {
                CommandeTest bouton = new CommandeTest(commande) { Valeur = valeur };
                InputCommands.Add(bouton);
                Update(Temps(33));
                bouton.Valeur = 0;
                Update(Temps(33));
                InputCommands.Remove(bouton);
            }
        }

        /// <summary>
        /// Holds the right stick in one direction, as the aim and fire stick does.
        /// </summary>
        public void Vise(Vector2 direction)
        {
            OnVectorCommand(new VectorCommandEventArgs("RightThumbSticks", direction));
        }
    }

    /// <summary>
    /// The game, with its command handler reachable from the tests.
    /// </summary>
    public class JeuTest : SteamShooter.Game.SteamShooter
    {
        /// <summary>
        /// Every command that reached the game, in order.
        /// </summary>
        public List<GameElementEventArgs> Commandes { get; } = new List<GameElementEventArgs>();

        /// <summary>
        /// Reads a protected property of one of the game's objects.
        /// </summary>
        public static T Lire<T>(object objet, string propriete)
        {
            return (T)objet.GetType().GetProperty(propriete, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objet);
        }

        /// <summary>
        /// The saves that the game queued and has not written yet.
        /// </summary>
        public List<ALRIMEX.Library.GamePlay.Storage.SaveRequest> Sauvegardes
        {
            get { return Lire<List<ALRIMEX.Library.GamePlay.Storage.SaveRequest>>(StorageManager, "SaveRequests"); }
        }

        /// <summary>
        /// MonoGame's loop does not run this game, so Quit is only recorded.
        /// </summary>
        protected override void GameElementManager_Command(object sender, GameElementEventArgs e)
        {
            Commandes.Add(e);
            if (e.Command != "Quit")
            {
                base.GameElementManager_Command(sender, e);
            }
        }

        public void Commande(string commande, float valeur = 0)
        {
            GameElementManager_Command(this, new GameElementEventArgs(commande, valeur));
        }

        /// <summary>
        /// Runs the active components for the given time, in steps of one frame.
        /// </summary>
        public void Avance(double millisecondes)
        {
            for (double t = 0; t < millisecondes; t += 33)
            {
                GameComponentManager.Update(Temps(33));
                NotificationManager.Update(Temps(33));
            }
        }
    }

    /// <summary>
    /// The game started once (a window under Xvfb and its content), a player signed in on pad one
    /// with the test pad, and its saves in a folder of their own.
    /// </summary>
    public class JeuFixture : IDisposable
    {
        public JeuTest Jeu { get; private set; }

        public ManetteTest Manette { get; private set; }

        public string Sauvegardes { get; private set; }

        public JeuFixture()
        {
            Sauvegardes = Path.Combine(Path.GetTempPath(), "alrimex-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XNA_STORAGE_PATH", Sauvegardes);
            Jeu = new JeuTest();
            Jeu.RunOneFrame();
            Manette = new ManetteTest();
            Jeu.InputManagers.Add(Manette);
            Jeu.Commande("InitPlayer", (float)PlayerIndex.One);
        }

        public void Dispose()
        {
            Jeu.Dispose();
            if (Directory.Exists(Sauvegardes))
            {
                Directory.Delete(Sauvegardes, true);
            }
        }
    }

    /// <summary>
    /// The full game for the length of a test: the test's own call turns the trial off, and back on
    /// at the end.
    /// </summary>
    public sealed class JeuComplet : IDisposable
    {
        public JeuComplet()
        {
            Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = false;
        }

        public void Dispose()
        {
            Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = true;
        }
    }

    [CollectionDefinition("Jeu")]
    public class JeuCollection : ICollectionFixture<JeuFixture>
    {
    }
}
