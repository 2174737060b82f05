namespace LANNELIO.Database.Properties
{
    /// <summary>Texts of ErrorStrings.resx.</summary>
    public class ErrorStrings
    {
        public static global::System.Resources.ResourceManager ResourceManager { get; } = new("LANNELIO.Database.Properties.ErrorStrings", typeof(ErrorStrings).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string ACTIVATION_KEY_INVALID => ResourceManager.GetString("ACTIVATION_KEY_INVALID", Culture)!;
        public static string ACTIVATION_KEY_INVALID_FORMAT => ResourceManager.GetString("ACTIVATION_KEY_INVALID_FORMAT", Culture)!;
        public static string AUTHORIZATION_FAILED => ResourceManager.GetString("AUTHORIZATION_FAILED", Culture)!;
        public static string ERROR_X => ResourceManager.GetString("ERROR_X", Culture)!;
        public static string FAILED_TO_CREATE_FTP_DIRECTORY => ResourceManager.GetString("FAILED_TO_CREATE_FTP_DIRECTORY", Culture)!;
        public static string FAILED_TO_CREATE_LICENSE => ResourceManager.GetString("FAILED_TO_CREATE_LICENSE", Culture)!;
        public static string FAILED_TO_READ_LICENSES => ResourceManager.GetString("FAILED_TO_READ_LICENSES", Culture)!;
        public static string FTP_AUTHENTIFICATION_FAILED => ResourceManager.GetString("FTP_AUTHENTIFICATION_FAILED", Culture)!;
        public static string FTP_CONNECTION_FAILED => ResourceManager.GetString("FTP_CONNECTION_FAILED", Culture)!;
        public static string FTP_DIRECTORY_NOT_EXISTS => ResourceManager.GetString("FTP_DIRECTORY_NOT_EXISTS", Culture)!;
        public static string FTP_NOT_REACHABLE => ResourceManager.GetString("FTP_NOT_REACHABLE", Culture)!;
        public static string GENERAL_REQUEST_ERROR => ResourceManager.GetString("GENERAL_REQUEST_ERROR", Culture)!;
        public static string HARDWARE_ID_NOT_MATCH => ResourceManager.GetString("HARDWARE_ID_NOT_MATCH", Culture)!;
        public static string INVALID_RESPONSE => ResourceManager.GetString("INVALID_RESPONSE", Culture)!;
        public static string KEY_EXPIRED => ResourceManager.GetString("KEY_EXPIRED", Culture)!;
        public static string KEY_INVALID => ResourceManager.GetString("KEY_INVALID", Culture)!;
        public static string KEY_MAX_REGS_REACHED => ResourceManager.GetString("KEY_MAX_REGS_REACHED", Culture)!;
        public static string LICENSE_COULDNT_CHECKED => ResourceManager.GetString("LICENSE_COULDNT_CHECKED", Culture)!;
        public static string LICENSE_DEACTIVATION_FAILED => ResourceManager.GetString("LICENSE_DEACTIVATION_FAILED", Culture)!;
        public static string LICENSE_KEY_DIFFERENT => ResourceManager.GetString("LICENSE_KEY_DIFFERENT", Culture)!;
        public static string LICENSE_STATE_VALID_NOT_ALLOWED => ResourceManager.GetString("LICENSE_STATE_VALID_NOT_ALLOWED", Culture)!;
        public static string NOT_AUTHORIZED_FOR_AUTO_UPDATES => ResourceManager.GetString("NOT_AUTHORIZED_FOR_AUTO_UPDATES", Culture)!;
        public static string SERVER_ERROR_WITH_CODE => ResourceManager.GetString("SERVER_ERROR_WITH_CODE", Culture)!;
        public static string SERVER_NOT_REACHABLE => ResourceManager.GetString("SERVER_NOT_REACHABLE", Culture)!;
        public static string SERVER_SOCKET_BLOCKED => ResourceManager.GetString("SERVER_SOCKET_BLOCKED", Culture)!;
        public static string SERVER_TIMEOUT => ResourceManager.GetString("SERVER_TIMEOUT", Culture)!;
        public static string TIMEOUT_UPLOAD => ResourceManager.GetString("TIMEOUT_UPLOAD", Culture)!;
        public static string UNKNOWN_SERVER_ERROR => ResourceManager.GetString("UNKNOWN_SERVER_ERROR", Culture)!;
        public static string UPDATE_CHECK_FAILED => ResourceManager.GetString("UPDATE_CHECK_FAILED", Culture)!;
    }
}
