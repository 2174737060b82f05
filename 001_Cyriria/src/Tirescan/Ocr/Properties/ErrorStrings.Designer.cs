namespace Tirescan.Ocr.Properties
{
    /// <summary>Texts of ErrorStrings.resx.</summary>
    public class ErrorStrings
    {
        public static global::System.Resources.ResourceManager ResourceManager { get; } = new("Tirescan.Ocr.Properties.ErrorStrings", typeof(ErrorStrings).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string ERROR_X => ResourceManager.GetString("ERROR_X", Culture)!;
        public static string FAILED_RECEIVE_TIRE_RESULT => ResourceManager.GetString("FAILED_RECEIVE_TIRE_RESULT", Culture)!;
        public static string FAILED_RECEIVE_UNROLLED_IMAGE => ResourceManager.GetString("FAILED_RECEIVE_UNROLLED_IMAGE", Culture)!;
        public static string FAILED_TEXT_RECOGNITION => ResourceManager.GetString("FAILED_TEXT_RECOGNITION", Culture)!;
        public static string INTERN_SERVER_ERROR => ResourceManager.GetString("INTERN_SERVER_ERROR", Culture)!;
        public static string NO_TIRE_FOUND => ResourceManager.GetString("NO_TIRE_FOUND", Culture)!;
        public static string RETURN_VALUE_WRONG_FORMAT => ResourceManager.GetString("RETURN_VALUE_WRONG_FORMAT", Culture)!;
        public static string SERVER_CONNECTION_LOST => ResourceManager.GetString("SERVER_CONNECTION_LOST", Culture)!;
        public static string SERVER_ERROR_WITH_CODE => ResourceManager.GetString("SERVER_ERROR_WITH_CODE", Culture)!;
        public static string SERVER_NOT_REACHABLE => ResourceManager.GetString("SERVER_NOT_REACHABLE", Culture)!;
        public static string SERVER_TIMEOUT => ResourceManager.GetString("SERVER_TIMEOUT", Culture)!;
        public static string TOKEN_DISABLED_OR_END_OF_USES => ResourceManager.GetString("TOKEN_DISABLED_OR_END_OF_USES", Culture)!;
        public static string UNKNOWN_SERVER_ERROR => ResourceManager.GetString("UNKNOWN_SERVER_ERROR", Culture)!;
    }
}
