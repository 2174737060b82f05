/*
 * Maps a custom property to the editor control for its kind, handing it the property and, except
 * for check properties, the input font.
 */
using Tirescan.Data;

namespace Tirescan.Gui
{
    internal static class CustomPropertyFieldCtlFactory
    {
        public static CustomPropertyFieldBaseCtl CreateFieldControlFromCustomProperty(
            CustomPropertyBase customProperty, System.Drawing.Font inputFieldFont = null)
        {
            // The type tests run from top to bottom and the first match wins, so the synchronized
            // drop-down test comes ahead of the plain drop-down one.
            if (customProperty is CustomTextProperty)
                return new CustomTextPropertyFieldCtl { CustomProperty = customProperty, InputFieldFont = inputFieldFont };
            if (customProperty is CustomNumberProperty)
                return new CustomNumberPropertyFieldCtl { CustomProperty = customProperty, InputFieldFont = inputFieldFont };
            if (customProperty is CustomCheckProperty)
                return new CustomCheckPropertyFieldCtl { CustomProperty = customProperty};
            if (customProperty is CustomSynchronizedDropDownProperty)
                return new CustomSynchronizedDropDownPropertyFieldCtl { CustomProperty = customProperty, InputFieldFont = inputFieldFont };
            if (customProperty is CustomDropDownProperty)
                return new CustomDropDownPropertyFieldCtl { CustomProperty = customProperty, InputFieldFont = inputFieldFont };
            // An unknown property type yields null, which AddCustomField treats as nothing to add.
            return null;
        }
    }
}
