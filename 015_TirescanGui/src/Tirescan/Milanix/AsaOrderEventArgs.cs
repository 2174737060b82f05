/*
 * Event data carrying one order object, which may be null.
 */
using CyneRa.PelleRio.Interfaces;

namespace Tirescan.Milanix;

public class AsaOrderEventArgs : EventArgs
{
    public IAwnSend? Order { get; }

    public AsaOrderEventArgs(IAwnSend? order)
    {
        Order = order;
    }
}
