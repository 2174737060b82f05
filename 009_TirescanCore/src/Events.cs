/*
 * Event argument types for project, map, device and custom-property events. The changing and
 * changed pairs carry the project or map on both sides of a switch. Two types expose a flag a
 * handler can set during the event, Abort and AbortConnecting, and both start false. Apart from
 * the Project and Map targets of the custom-property arguments, every property here has a setter,
 * so a handler may replace the values in place.
 */
using Tirescan.Data;
using LANNELIO.Devices;
using System;

namespace Tirescan.Core;

public class ProjectChangingEventArgs : EventArgs
{
    public IMapProject NewProject { get; set; }

    public IMapProject CurrentProject { get; set; }

    /// <summary>
    /// Arguments come in (new, current) order, the reverse of ProjectChangedEventArgs, whose
    /// constructor takes (old, new).
    /// </summary>
    public ProjectChangingEventArgs(IMapProject newProject, IMapProject currentProject)
    {
        NewProject = newProject;
        CurrentProject = currentProject;
    }
}

public class ProjectChangedEventArgs : EventArgs
{
    public IMapProject OldProject { get; set; }
    
    public IMapProject NewProject { get; set; }

    public ProjectChangedEventArgs(IMapProject oldProject, IMapProject newProject)
    {
        OldProject = oldProject;
        NewProject = newProject;
    }
}

public class ProjectOpeningEventArgs : EventArgs
{
    public IMapProject OpeningProject { get; set; }

    /// <summary>
    /// Starts false; only a handler that sets it during the event changes what the raiser sees.
    /// </summary>
    public bool Abort { get; set; }

    public ProjectOpeningEventArgs(IMapProject openingProject)
    {
        OpeningProject = openingProject;
    }
}

public class SelectedMapChangedEventArgs : EventArgs
{
    public IBaseMap ChangedMap { get; set; }

    public SelectedMapChangedEventArgs(IBaseMap changedMap)
    {
        ChangedMap = changedMap;
    }
}

public class SelectedMapChangingEventArgs : EventArgs
{
    public IBaseMap NewMap { get; set; }

    public IBaseMap CurrentMap { get; set; }

    /// <summary>
    /// The oldMap parameter fills CurrentMap, keeping the same (new, current) order as
    /// ProjectChangingEventArgs.
    /// </summary>
    public SelectedMapChangingEventArgs(IBaseMap newMap, IBaseMap oldMap)
    {
        NewMap = newMap;
        CurrentMap = oldMap;
    }
}

public class DeviceDescriptorEventArgs : EventArgs
{
    public DeviceDescriptor Descriptor { get; set; }

    public DeviceDescriptorEventArgs(DeviceDescriptor descriptor)
    {
        Descriptor = descriptor;
    }
}

public class CustomProjectPropertyEventArgs : EventArgs
{
    public IMapProject Project { get; }
    
    /// <summary>
    /// Nullable, so handlers must allow for events that carry no property; unlike Project, a
    /// handler can replace it.
    /// </summary>
    public ICustomProperty? CustomProperty { get; set; }

    public CustomProjectPropertyEventArgs(IMapProject project, ICustomProperty? customProperty)
    {
        Project = project;
        CustomProperty = customProperty;
    }
}

public class CustomMapPropertyEventArgs : EventArgs
{
    public IBaseMap Map { get; }
    
    public ICustomProperty? CustomProperty { get; set; }

    public CustomMapPropertyEventArgs(IBaseMap map, ICustomProperty? customProperty)
    {
        Map = map;
        CustomProperty = customProperty;
    }
}

/// <summary>
/// Provides data for the <see cref="MultiDeviceManager.DeviceConnecting"/> event.
/// </summary>
public class DeviceConnectingEventArgs : DeviceEventArgs
{
    /// <summary>
    /// Gets or sets a bool indicating whether to abort connection to the device.
    /// </summary>
    public bool AbortConnecting { get; set; }
    
    /// <summary>
    /// Only forwards the device to DeviceEventArgs; AbortConnecting keeps its default of false.
    /// </summary>
    public DeviceConnectingEventArgs(Device device) 
        : base(device)
    {
    }
}
