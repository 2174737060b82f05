namespace Tirescan.Ocr
{
    /// <summary>
    /// What a label read from the tire means. Callers spell some types in other ways; those
    /// spellings are aliases.
    /// </summary>
    public enum EOcrLabelType
    {
        NotSpecified,
        Manufacturer,
        Model,
        TireSize,
        LoadIndex,
        SpeedIndex,
        Dot,
        EceTestMark,
        RunFlat,
        SealInside,
        InTire = SealInside,
        NoiseCancelling,
        Inside,
        Outside,
        Rotation,
        OemTire,
        OriginalEquipment = OemTire,
        Season,
        /// <summary>The season set by this program, not read from the tire.</summary>
        TireScanSeason,
        ExtraLoad,
        License,
        TireLabelCodeSpeedIndex,
        QualityGrading,
        VISUAL_INSPECTION_NOT_UNIFORMITY,
        VISUAL_INSPECTION_RIM_DAMAGED,
    }
}
