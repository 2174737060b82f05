// Stand-in for the WinRT packaging APIs (Windows.ApplicationModel): package identity, startup task and
// activation. This process runs without package identity, as an unpackaged desktop app does: reading the
// current package or its startup task throws InvalidOperationException, and there are no activation arguments.
// Only the members that DrariZo (006) calls.
using System;
using System.Threading.Tasks;
using Windows.ApplicationModel.Activation;
using Windows.Storage;

namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        private Package(PackageId id, StorageFolder installedLocation)
        {
            Id = id;
            InstalledLocation = installedLocation;
        }

        /// <summary>The package of this process; throws because the process has no package identity.</summary>
        public static Package Current => throw NoPackageIdentity();

        public PackageId Id { get; }

        public StorageFolder InstalledLocation { get; }

        internal static InvalidOperationException NoPackageIdentity() =>
            new InvalidOperationException("The process has no package identity.");
    }

    public sealed class PackageId
    {
        public string Name { get; set; } = "";
        public string FullName { get; set; } = "";
        public string FamilyName { get; set; } = "";
        public PackageVersion Version { get; set; }
    }

    public struct PackageVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;
    }

    public enum StartupTaskState
    {
        Disabled = 0,
        DisabledByUser = 1,
        Enabled = 2,
        DisabledByPolicy = 3,
        EnabledByPolicy = 4,
    }

    /// <summary>Startup task of a packaged app; only a packaged app has one.</summary>
    public sealed class StartupTask
    {
        private StartupTask() { }

        public StartupTaskState State { get; private set; }

        public static Task<StartupTask> GetAsync(string taskId) =>
            Task.FromException<StartupTask>(Package.NoPackageIdentity());

        public Task<StartupTaskState> RequestEnableAsync() => Task.FromResult(State);

        public void Disable() => State = StartupTaskState.Disabled;
    }

    public static class AppInstance
    {
        /// <summary>Activation arguments of a packaged start; none for an unpackaged process.</summary>
        public static IActivatedEventArgs? GetActivatedEventArgs() => null;
    }
}

namespace Windows.ApplicationModel.Activation
{
    public enum ActivationKind
    {
        Launch = 0,
        StartupTask = 1020,
    }

    public interface IActivatedEventArgs
    {
        ActivationKind Kind { get; }
    }
}
