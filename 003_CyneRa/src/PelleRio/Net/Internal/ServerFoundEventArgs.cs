/*
 * Carries the address a server answered from and the version text it reported, handed to handlers
 * when a server is found.
 */
using System;
using System.Net;

namespace PelleRio.Net.Internal {
    internal sealed class ServerFoundEventArgs : EventArgs {
        private readonly IPAddress address;
        private readonly string version;
        /// <param name="version">What the network manager answered about itself.</param>
        internal ServerFoundEventArgs(string version, IPAddress address) {
            this.version = version;
            this.address = address;
        }
        internal IPAddress Address {
            get {
                return address;
            }
        }
        internal string Version {
            get {
                return version;
            }
        }
    }
}
