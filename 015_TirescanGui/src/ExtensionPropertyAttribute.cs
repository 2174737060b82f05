using System;

namespace Tirescan.Gui
{
    /// <summary>
    /// Attribute class indicating that a class property is in compliance with the TireScan Extension API.
    /// It is only applicable if the customer extension instance is loaded in its own CustomerExtensionContext.
    /// </summary>
    /// <remarks>
    /// The CustomerExtensionExecuter uses this attribute to indirectly invoke properties by name rather than using them directly.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    internal class ExtensionPropertyAttribute : Attribute
    {
    }
}
