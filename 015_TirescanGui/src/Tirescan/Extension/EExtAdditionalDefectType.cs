namespace Tirescan.Extension
{
    public enum EExtAdditionalDefectType
    {
        Comment,
        VisualInspection
    }
}
