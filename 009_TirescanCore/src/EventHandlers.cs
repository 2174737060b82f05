using System;

namespace Tirescan.Core
{
    public delegate void ProjectChangingEventHandler(object sender, ProjectChangingEventArgs e);
    public delegate void ProjectChangedEventHandler(object sender, ProjectChangedEventArgs e);
    public delegate void ProjectOpeningEventHandler(object sender, ProjectOpeningEventArgs e);
    public delegate void SelectedMapChangingEventHandler(object sender, SelectedMapChangingEventArgs e);
    public delegate void SelectedMapChangedEventHandler(object sender, SelectedMapChangedEventArgs e);
    public delegate void DeviceConnectingEventHandler(object sender, DeviceConnectingEventArgs e);
    public delegate void MeasurementEventHandler(object sender, MeasurementEventArgs e);
    public delegate void MapMeasuredEventHandler(object sender, MapMeasuredEventArgs e);
    public delegate void PhotoAddedEventHandler(object sender, PhotoAddedEventArgs e);
    public delegate void UserDecisionEventHandler(object sender, UserDecisionEventArgs e);
    public delegate void CustomProjectPropertyEventHandler(object sender, CustomProjectPropertyEventArgs e);
    public delegate void CustomMapPropertyEventHandler(object sender, CustomMapPropertyEventArgs e);
    public delegate void StatusChangedEventHandler(object sender, StatusChangedEventArgs e);
    public delegate void CleanedEventHandler(object sender, CleanedEventArgs e);
    public delegate void ProjectEventHandler(object sender, Data.ProjectEventArgs e);
}
