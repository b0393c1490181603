// Stand-in for the OS storage (Tizen.System.Storage): a storage's root folder.
namespace Tizen.System
{
    public class Storage
    {
        internal Storage(string rootDirectory)
        {
            RootDirectory = rootDirectory;
        }

        public string RootDirectory { get; }
    }
}
