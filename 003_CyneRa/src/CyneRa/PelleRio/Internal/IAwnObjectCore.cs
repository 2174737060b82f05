/*
 * Internal contract exposing, all settable, an object's action, qualities, license, priority,
 * repeat settings, name and header, including Header, which IAwnService only reads.
 */
#pragma warning disable 1591

using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.PelleRio.Internal
{
    internal interface IAwnObjectCore
    {
        AwnAction Action { get; set; }
        AwnDIQuality DIQuality { get; set; }
        AwnDOQuality DOQuality { get; set; }
        string License { get; set; }
        int Priority { get; set; }
        AwnRepeat Repeat { get; set; }
        System.DateTime RepeatSince { get; set; }
        string Name { get; set; }
        IAwnHeader Header { get; set; }
    }
}
