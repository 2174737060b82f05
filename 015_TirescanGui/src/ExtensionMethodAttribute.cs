using System;
namespace Tirescan.Gui
{
    /// <summary>
    /// Attribute class indicating that a class method is in compliance with the TireScan Extension API.
    /// It is only applicable if the customer extension instance is loaded in its own CustomerExtensionContext.
    /// </summary>
    /// <remarks>
    /// The CustomerExtensionExecuter uses this attribute to indirectly invoke methods by name rather than calling them directly.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    internal class ExtensionMethodAttribute : Attribute
    {
    }
}
