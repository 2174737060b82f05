namespace Tirescan.Extension
{
    /// <summary>
    /// A custom project or tire field as handed to an extension.
    /// </summary>
    public class ExtCustomProperty
    {
        public string Name { get; set; }
        public EExtCustomFieldType FieldType { get; set; }
        public string DisplayName { get; set; }
        public string StringValue { get; set; }
    }
}
