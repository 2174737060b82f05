using System;

namespace LANNELIO;

/// <summary>
/// Attribute for preserving renamed X/Y settings for backwards compatibility when loading settings from file
/// </summary>
[AttributeUsage(AttributeTargets.All, Inherited = false)]
public class LoadSaveNameAttribute : Attribute
{
    /// <summary>
    /// Former name to look up when reading older settings files.
    /// </summary>
    public string Name { get; protected set; }

    public LoadSaveNameAttribute (string name)
    {
        Name = name;
    }
}
