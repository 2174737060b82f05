/*
 * Holds an AwnService together with a DownloadKind value and exposes both read-only. It follows
 * the dispose pattern: an explicit Dispose releases the service once, and a finalizer covers
 * clients that are never disposed.
 */
using CyneRa.PelleRio;
using System;
using System.Runtime.CompilerServices;
namespace CyneRa.AwnClient
{
    internal class InternalReferenceClient
    {
        /// <summary>
        /// Set on the first Dispose, so later calls, including the finalizer's, do nothing.
        /// </summary>
        private bool disposed;
        private readonly AwnService service;
        private readonly CyneRa.JlMan.DownloadKind MDbClient;

        public AwnService Service
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.service;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]public CyneRa.JlMan.DownloadKind GetMDbClient()
        {
            return this.MDbClient;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]public void Dispose()
        {
            this.Dispose(true);
            // After explicit disposal the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // The service is disposed only on the explicit path, because from the finalizer it
                // may already have been finalized itself.
                if (disposing)
                {
                    Service.Dispose();
                }

                disposed = true;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]~InternalReferenceClient()
        {
            Dispose(false);
        }
    }
}
