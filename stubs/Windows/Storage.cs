// Stand-in for the WinRT app data storage (Windows.Storage). Only a packaged app has app data folders:
// ApplicationData.Current throws because this process has no package identity.
// Only the members that DrariZo (006) calls.
namespace Windows.Storage
{
    public sealed class ApplicationData
    {
        private ApplicationData() { }

        public static ApplicationData Current => throw new System.InvalidOperationException("The process has no package identity.");

        public StorageFolder LocalFolder { get; } = new StorageFolder("");
    }

    public sealed class StorageFolder
    {
        public StorageFolder(string path) => Path = path;

        public string Path { get; }
    }
}
