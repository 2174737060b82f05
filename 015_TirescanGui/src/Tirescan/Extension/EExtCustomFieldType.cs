namespace Tirescan.Extension
{
    public enum EExtCustomFieldType
    {
        Unknown,
        Text,
        Number,
        Check,
        DropDown
    }
}
