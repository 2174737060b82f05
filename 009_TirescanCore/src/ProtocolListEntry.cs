using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using LANNELIO;
using Microsoft.Win32;
using Tirescan.Core.Properties;
using Tirescan.Data;

namespace Tirescan.Core
{
    /// <summary>
    /// Represents a single entry in the user's protocol print list.
    /// </summary>
    public class ProtocolListEntry
    {
        /// <summary>
        /// Gets or sets the print key associated with this entry.
        /// </summary>
        public EPrintKeys PrintKey { get; set; }

        /// <summary>
        /// Gets or sets the internal name used by the user.
        /// </summary>
        public string UserKeyName { get; set; }

        /// <summary>
        /// Gets or sets the display name (alias) of the entry.
        /// </summary>
        public string AliasName { get; set; }

        /// <summary>
        /// Gets the display-friendly name for this protocol entry.
        /// </summary>
        /// <returns>The alias name if set; otherwise, the translated print key name.</returns>
        public string GetName()
        {
            // An empty alias counts as unset, so clearing the alias to "" falls back to the
            // translated print key rather than showing a blank name.
            if (!string.IsNullOrEmpty(AliasName))
                return AliasName;
            return Translator.TranslatePrintKey(PrintKey);
        }
    }
}
