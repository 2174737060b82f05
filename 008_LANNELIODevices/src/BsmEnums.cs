namespace LANNELIO.Devices
{
    /// <summary>
    /// Status field of a packet header (UInt16 on the wire).
    /// </summary>
    public enum EPacketStatus : ushort
    {
        OK = 0,
        ERROR = 1,
        IN_PROGRESS = 2,
        ABORT = 3,
    }

    /// <summary>
    /// State of a Request; DONE, ERROR, TIMEOUT and ABORTED are final.
    /// </summary>
    public enum ERequestStatus
    {
        NEW,
        IN_PROGRESS,
        DONE,
        ERROR,
        TIMEOUT,
        ABORTED,
    }

    /// <summary>
    /// How one axis is stored in a DataFormatPacket: a value per point, one step for the raster,
    /// or a value per column.
    /// </summary>
    public enum EDataFormat
    {
        None,
        Absolute,
        Rastered,
        Linewise,
    }
}
