/*
 * Declares the delegate for handlers that receive a ServerFoundEventArgs.
 */
#pragma warning disable 1591

using PelleRio.Net.Internal;

namespace CyneRa.PelleRio.Internal
{
    internal delegate void AwnFilterEventHandler(
        object sender, 
        ServerFoundEventArgs e);
}
