namespace Tirescan.Extension
{
    /// <summary>
    /// The tread depth of one sector: -1 without a result; Manually when it was entered by hand.
    /// </summary>
    public class ExtTreadDepth
    {
        public float Value { get; set; }
        public bool Disabled { get; set; }
        public bool Manually { get; set; }
    }
}
