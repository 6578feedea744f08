// Stand-in for XNA 4.0's Microsoft.Xna.Framework.Storage.StorageDevice, which MonoGame does not have.
// A small working replacement over a folder on disk: the selector completes at once and hands back a device
// rooted at $XNA_STORAGE_PATH (default: the user's local application data folder, "SavedGames"), with one
// sub-folder for the data of all players and one per player. Only the members the game calls are here.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// A storage device: a folder that holds one sub-folder per container.
    /// </summary>
    public sealed class StorageDevice
    {
        /// <summary>
        /// Raised when a device is connected or removed; a folder device never is.
        /// </summary>
        public static event EventHandler<EventArgs> DeviceChanged;

        private readonly string dossier;

        private StorageDevice(string dossier)
        {
            this.dossier = dossier;
        }

        /// <summary>
        /// True while the device's folder can be used.
        /// </summary>
        public bool IsConnected
        {
            get { return Directory.CreateDirectory(dossier).Exists; }
        }

        /// <summary>
        /// Chooses the device of the data shared by all players.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return Demarre(() => new StorageDevice(Path.Combine(DossierRacine(), "AllPlayers")), callback, state);
        }

        /// <summary>
        /// Chooses the device of one player's data.
        /// </summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return Demarre(() => new StorageDevice(Path.Combine(DossierRacine(), "Player" + ((int)player + 1))), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        /// <summary>
        /// Opens (and creates when missing) the container of that name on this device.
        /// </summary>
        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return Demarre(() => new StorageContainer(this, Directory.CreateDirectory(Path.Combine(dossier, displayName)).FullName), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }

        private static string DossierRacine()
        {
            string dossier = Environment.GetEnvironmentVariable("XNA_STORAGE_PATH");
            return string.IsNullOrEmpty(dossier)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SavedGames")
                : dossier;
        }

        /// <summary>
        /// Runs the operation on the thread pool and calls back once it is done, as the asynchronous
        /// XNA pattern does.
        /// </summary>
        private static Task<T> Demarre<T>(Func<T> operation, AsyncCallback callback, object state)
        {
            Task<T> tache = Task.Factory.StartNew(s => operation(), state);
            if (callback != null)
            {
                tache.ContinueWith(t => callback(t));
            }
            return tache;
        }
    }
}
