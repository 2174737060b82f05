namespace Tirescan.Milanix
{
    /// <summary>
    /// Why an order of the order system is aborted.
    /// </summary>
    public enum EAsaAbortReason
    {
        ByUser,
        ByProgram
    }
}
