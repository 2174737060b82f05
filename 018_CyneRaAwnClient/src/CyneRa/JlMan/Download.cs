using System;
using System.Threading;
using CyneRa.PelleRio;

namespace CyneRa.JlMan
{
    /// <summary>
    /// Kind of a service entry of the configuration: the main (order) service, a single service or
    /// a group of services.
    /// </summary>
    internal enum DownloadKind
    {
        None,
        Main,
        Item,
        Group
    }

    /// <summary>
    /// A service entry read from the configuration, with the AwnService that talks to it.
    /// </summary>
    internal sealed class Download : IDisposable
    {
        private readonly AwnService service;
        private readonly DownloadKind kind;

        public Download(string info, DownloadKind kind, SynchronizationContext context)
        {
            this.kind = kind;
            service = new AwnService();
            service.Info = info;
            service.SynchronizationContext = context;
        }

        public AwnService Service
        {
            get { return service; }
        }

        public DownloadKind Kind
        {
            get { return kind; }
        }

        public void Dispose()
        {
            service.Dispose();
        }
    }
}
