namespace Tirescan.Gui
{
    /// <summary>
    /// What the device start button does when all tires are measured.
    /// </summary>
    public enum StartButtonBehavior
    {
        None,
        FinishProject,
        FinishCreateProject,
        FinishCreateProjectMeasure
    }
}
