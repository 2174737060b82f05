namespace CyneRa.PelleRio
{
    /// <summary>
    /// The command-line form that AwnSend.ToString writes, and the ending that marks a DId as
    /// naming a record (order or vehicle) rather than plain data.
    /// </summary>
    internal static class Const
    {
        /// <summary>
        /// The delivery does not say which ending it is; empty, every DId names a record, so an
        /// Order payload is read as AwnOrder and a LicensePlate payload as AwnVehicle.
        /// </summary>
        internal const string FILE_EXTENSION = "";

        internal static class CommandLine
        {
            internal static class Marks
            {
                internal const string OPERATION = " ";
            }

            internal static class Switches
            {
                internal const string DELETE = "-d";
                internal const string INSERT = "-i";
                internal const string QUERY = "-q";
                internal const string UPDATE = "-u";
                internal const string UPDATE_END = "-e";
            }

            internal static class Parameters
            {
                internal const string DATA_FILE = " -f";
            }
        }
    }
}
