/*
 * Binds a drop-down property field to a CustomSynchronizedDropDownProperty so that the field's
 * autocomplete list follows the property's list. The CustomProperty setter moves the
 * DropDownListChanged subscription from the old property to the new one. Each raised event then
 * copies the new list into the drop-down field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Tirescan.Data;

namespace Tirescan.Gui
{
    /// <summary>
    /// Control for custom dropdown properties. Reacts to changes to the list of available
    /// items.
    /// </summary>
    public class CustomSynchronizedDropDownPropertyFieldCtl : CustomDropDownPropertyFieldCtl
    {
        public CustomSynchronizedDropDownPropertyFieldCtl() : base()
        {
            // This goes through the overriding setter, so the control is subscribed to this
            // initial property's list changes from the start.
            CustomProperty = new CustomSynchronizedDropDownProperty();
        }

        #region Properties
        
        [DefaultValue(null)]
        public override CustomPropertyBase CustomProperty
        {
            get => base.CustomProperty;
            set
            {
                // Any CustomDropDownProperty passes this check, but only a
                // CustomSynchronizedDropDownProperty gets the list subscription below; null clears
                // the property.
                if (value is not null && value is not CustomDropDownProperty) { throw new InvalidOperationException("Wrong type at CustomProperty. Type has to be CustomSynchronizedDropDownProperty."); }

                // Unregister from possible previous custom property
                if (CustomProperty is CustomSynchronizedDropDownProperty oldProp)
                {
                    oldProp.DropDownListChanged -= this.OnCustomProperty_DropDownListChanged;
                }

                // Set property
                base.CustomProperty = value;

                // Register for property events
                if (value is CustomSynchronizedDropDownProperty newProp)
                {
                    newProp.DropDownListChanged += this.OnCustomProperty_DropDownListChanged;
                }
            }
        }

        #endregion

        private void OnCustomProperty_DropDownListChanged(object sender, DropDownListChangedEventArgs e)
        {
            try
            {
                // Exceptions are logged here rather than passed back to whatever raised the event.
                dropDownField.AutocompleteList = e.NewList;
            }
            catch (Exception ex)
            {
                LANNELIO.Logger.Log(ex, LANNELIO.ELogType.Error);
            }
        }
    }
}
