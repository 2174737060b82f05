/*
 * Wraps either a map project or a single map as the source of custom properties, exposing its
 * CustomProperties collection and deciding which fields are mandatory.
 */
using Tirescan.Data;

namespace Tirescan.Gui
{
    public class CustomPropertyProvider
    {
        public CustomPropertyCollection CustomPropertyCollection { get; }
        public IMapProject ProviderProject { get; }
        public IBaseMap ProviderMap { get; }
        /// <summary>
        /// A null provider leaves CustomPropertyCollection null, which the list control treats as
        /// having no properties.
        /// </summary>
        public CustomPropertyProvider(IMapProject provider)
        { 
            ProviderProject = provider;
            CustomPropertyCollection = provider?.CustomProperties;
        }
        public CustomPropertyProvider(IBaseMap provider)
        { 
            ProviderMap = provider;
            CustomPropertyCollection = provider?.CustomProperties;
        }

        /// <summary>
        /// The constructor that was used picks the rule set: project rules for a project and tire
        /// rules for a map. With neither set, no field is mandatory.
        /// </summary>
        public bool IsMandatoryField(string customPropertyName)
        {
            if (ProviderProject != null)
            {
                return GuiController.Instance.IsProjectCustomFieldMandatory(customPropertyName);                
            }
            if (ProviderMap != null)
            {
                return GuiController.Instance.IsTireCustomFieldMandatory(customPropertyName);                
            }

            return false;
        }
    }
}
