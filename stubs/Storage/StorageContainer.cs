// Stand-in for XNA 4.0's Microsoft.Xna.Framework.Storage.StorageContainer, which MonoGame does not have.
// A container is a folder of its StorageDevice; its files are real files. Only the members the game calls are here.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// An opened container: reads, writes, checks and deletes the files of one folder.
    /// </summary>
    public sealed class StorageContainer : IDisposable
    {
        private readonly string dossier;

        internal StorageContainer(StorageDevice storageDevice, string dossier)
        {
            this.StorageDevice = storageDevice;
            this.dossier = dossier;
        }

        public StorageDevice StorageDevice { get; private set; }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(dossier, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(dossier, file));
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(dossier, file));
        }

        public Stream OpenFile(string file, FileMode fileMode, FileAccess fileAccess)
        {
            return File.Open(Path.Combine(dossier, file), fileMode, fileAccess);
        }

        public void Dispose()
        {
        }
    }
}
