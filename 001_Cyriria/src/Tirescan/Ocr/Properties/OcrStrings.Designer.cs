namespace Tirescan.Ocr.Properties
{
    /// <summary>Texts of OcrStrings.resx.</summary>
    public class OcrStrings
    {
        public static global::System.Resources.ResourceManager ResourceManager { get; } = new("Tirescan.Ocr.Properties.OcrStrings", typeof(OcrStrings).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Dot => ResourceManager.GetString("Dot", Culture)!;
        public static string EceTestMark => ResourceManager.GetString("EceTestMark", Culture)!;
        public static string ExtraLoad => ResourceManager.GetString("ExtraLoad", Culture)!;
        public static string Inside => ResourceManager.GetString("Inside", Culture)!;
        public static string LoadIndex => ResourceManager.GetString("LoadIndex", Culture)!;
        public static string Manufacturer => ResourceManager.GetString("Manufacturer", Culture)!;
        public static string Model => ResourceManager.GetString("Model", Culture)!;
        public static string NoiseCancelling => ResourceManager.GetString("NoiseCancelling", Culture)!;
        public static string OemTire => ResourceManager.GetString("OemTire", Culture)!;
        public static string Outside => ResourceManager.GetString("Outside", Culture)!;
        public static string Rotation => ResourceManager.GetString("Rotation", Culture)!;
        public static string RunFlat => ResourceManager.GetString("RunFlat", Culture)!;
        public static string SealInside => ResourceManager.GetString("SealInside", Culture)!;
        public static string Season => ResourceManager.GetString("Season", Culture)!;
        public static string SpeedIndex => ResourceManager.GetString("SpeedIndex", Culture)!;
        public static string TireSize => ResourceManager.GetString("TireSize", Culture)!;
    }
}
