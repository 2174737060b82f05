/*
 * Describes one order-list column: its ID, the data property it binds to, its caption and whether
 * it is a custom field.
 */
namespace Tirescan.Gui
{
    internal class OrderListColumn
    {
        private string displayName;

        public string ColumnID { get; }

        public string DataPropertyName { get; }

        /// <summary>
        /// A null display name falls back to the property, so ("c1", "Customer", null) displays
        /// "Customer".
        /// </summary>
        public string DisplayName => displayName ?? DataPropertyName;

        public bool IsCustomField { get; set; } = false;

        public OrderListColumn(string columnId, string dataPropertyName, string displayName)
        {
            ColumnID = columnId;
            DataPropertyName = dataPropertyName;
            this.displayName = displayName;
        }

        public OrderListColumn(string columnId, string name, string displayName, bool isCustomField) : this(columnId, name, displayName)
        {
            IsCustomField = isCustomField;
        }
    }
}
