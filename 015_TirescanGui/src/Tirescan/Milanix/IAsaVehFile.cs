namespace Tirescan.Milanix
{
    /// <summary>
    /// A file that belongs to a vehicle of the order system (see <see cref="AsaVehSendFile"/>).
    /// </summary>
    public interface IAsaVehFile
    {
    }
}
