/*
 * Options for hiding parts of a tire position label; the default value shows every part.
 */
namespace LANNELIO
{
    public struct TireTranslateProperties
    {
        public bool HideAxle { get; set; }
        public bool HideAxlePos { get; set; }
        public bool HideTwinType { get; set; }

        public static TireTranslateProperties Default => new TireTranslateProperties();
    }
}
