// Stand-in for the Xbox storage device (Microsoft.Xna.Framework.Storage), which MonoGame does not
// have. It keeps each container as a folder on this machine's disk:
// <LocalApplicationData>/SavedGames/<the game's assembly name>/<container name>.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        // Set by the GamerServicesComponent from the game's assembly.
        internal static string gameName = "Game";

        private readonly string root = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "SavedGames", gameName);

        public bool IsConnected
        {
            get
            {
                try
                {
                    Directory.CreateDirectory(root);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string path = System.IO.Path.Combine(root, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; }

        // The device commits a container's writes here. This folder takes each write at once, so
        // there is nothing left to commit.
        public void Dispose()
        {
        }
    }
}
