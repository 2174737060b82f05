using Tirescan.Data;

namespace Tirescan.Gui
{
    /// <summary>
    /// One row of the custom field tables in the settings (name, type, mandatory).
    /// </summary>
    public class CustomPropertyTableViewModel
    {
        public CustomPropertyTableViewModel(CustomPropertyBase customProperty, bool isMandatoryField)
        {
            CustomProperty = customProperty;
            IsMandatoryField = isMandatoryField;
        }

        public CustomPropertyBase CustomProperty { get; }

        public string PropertyName => CustomProperty?.Name;

        public string DisplayNameForTable => string.IsNullOrEmpty(CustomProperty?.DisplayName) ? CustomProperty?.Name : CustomProperty.DisplayName;

        public string PropertyType => CustomProperty == null ? string.Empty : CustomerExtensionController.GetCustomPropertyType(CustomProperty).ToString();

        public bool IsMandatoryField { get; set; }
    }
}
