namespace Tirescan.Gui
{
    /// <summary>
    /// Source of the tire autocomplete list, in the order of the settings combo box.
    /// </summary>
    public enum AutocompleteListSource
    {
        Own,
        CaltaZo,
        Radius,
        Lorlenia
    }
}
