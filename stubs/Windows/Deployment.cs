// Stand-in for the WinRT package manager (Windows.Management.Deployment). No app package is installed for
// this process: the manager finds none, and removing one fails with the "not found" result.
// Only the members that DrariZo (006) calls.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Windows.ApplicationModel;

namespace Windows.Management.Deployment
{
    public enum RemovalOptions
    {
        None = 0,
    }

    public sealed class PackageManager
    {
        public IEnumerable<Package> FindPackagesForUser(string userSecurityId) => new Package[0];

        public DeploymentOperation RemovePackageAsync(string packageFullName, RemovalOptions removalOptions) =>
            new DeploymentOperation(new DeploymentResult(
                new InvalidOperationException($"Package '{packageFullName}' is not installed."),
                $"Package '{packageFullName}' is not installed."));
    }

    /// <summary>The asynchronous deployment operation; <see cref="AsTask"/> awaits it.</summary>
    public sealed class DeploymentOperation
    {
        private readonly DeploymentResult result;

        internal DeploymentOperation(DeploymentResult result) => this.result = result;

        public Task<DeploymentResult> AsTask(CancellationToken cancellationToken) =>
            cancellationToken.IsCancellationRequested ? Task.FromCanceled<DeploymentResult>(cancellationToken) : Task.FromResult(result);
    }

    public sealed class DeploymentResult
    {
        internal DeploymentResult(Exception? extendedErrorCode, string errorText)
        {
            ExtendedErrorCode = extendedErrorCode;
            ErrorText = errorText;
        }

        public Exception? ExtendedErrorCode { get; }

        public string ErrorText { get; }
    }
}
